/*
 * Produces Word reports by mail-merging property tax assessment figures into the r17.docx
 * template. One endpoint merges a single assessment chosen by id; the other merges a page of
 * assessments for one year, selected with skip and take. Both load the assessments, write
 * formatted amounts and an owner name into a DataTable of eleven text columns, run the template's
 * mail merge over it, save the result to memory and return it as a file download.
 */
using System.IO;
using System.Data;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using LTax4.Models;
using Microsoft.EntityFrameworkCore;
using LTax4.Models.assesment;
using Syncfusion.DocIO.DLS;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {

        /// <summary>
        /// Returns 404 when no assessment has the given pa_id; otherwise the merge gets exactly one
        /// data row.
        /// </summary>
        [Authorize]
        [HttpGet("api/report/extra/{pa_id}")]
        public ActionResult<Land> getExtrareport([FromRoute] int pa_id)
        {
            PropertyAssessment pa = dbContext.PA.Where(o => o.pa_id == pa_id).FirstOrDefault();
            if (pa == null)
            {
                return NotFound();
            }
            DataTable dt;
            // The template is read from a templates folder beside the parent of the process's
            // current working directory, not the application's base folder.
            FileStream templateDocumentStream = new FileStream(Directory.GetParent(Directory.GetCurrentDirectory()).FullName + "/templates/r17.docx", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            WordDocument document = new WordDocument(templateDocumentStream, Syncfusion.DocIO.FormatType.Word2013);
            dt = new DataTable();
            dt.Columns.Add("pa_tax");
            dt.Columns.Add("reduce_tax");
            dt.Columns.Add("reduce_re_tax");
            dt.Columns.Add("reduce_tax_as_old");
            dt.Columns.Add("old_tax");
            dt.Columns.Add("reduce_tax_law");
            dt.Columns.Add("net_tax");
            dt.Columns.Add("reduce_tax_as_old1");
            dt.Columns.Add("reduce_tax_law_txt");
            dt.Columns.Add("txt_condition");
            dt.Columns.Add("owner_name");
            DataRow dr = dt.NewRow();
            double tax = pa.pa_tax;
            double? t = pa.reduce_tax;
            // The reduction is tax minus reduce_tax and stays null when reduce_tax is null; for
            // example, pa_tax 1000 and reduce_tax 300 give 700.
            double? reduce = (t == null ? (double?)null : tax - (double)t);

            // With "#,##0.00", a value of 1234.5 is written as "1,234.50", using the current
            // culture's separators; a null argument is formatted as an empty string.
            dr["pa_tax"] = string.Format("{0:#,##0.00}", pa.pa_tax);
            dr["reduce_tax"] = string.Format("{0:#,##0.00}", pa.reduce_tax);
            dr["reduce_re_tax"] = string.Format("{0:#,##0.00}", pa.reduce_tax);
            dr["reduce_tax_as_old"] = string.Format("{0:#,##0.00}", reduce);
            dr["old_tax"] = pa.old_tax;
            double old_reduce = 0;
            if (pa.old_tax != null)
            {
                // old_tax is stored as text, so it is parsed; if parsing fails, TryParse sets
                // old_reduce to 0.
                double.TryParse(pa.old_tax, out old_reduce);
            }
            // If reduce is null, the lifted comparison is false, so both columns stay unset.
            // Example: a reduction of 700 against an old_tax of "500" writes "200.00" and copies
            // reduce_tax_law.
            if (reduce > old_reduce)
            {
                dr["reduce_tax_as_old1"] = string.Format("{0:#,##0.00}", reduce-old_reduce);
                dr["reduce_tax_law"] = pa.reduce_tax_law;

            }


            dr["net_tax"] = string.Format("{0:#,##0.00}", pa.net_tax);

            dr["reduce_tax_law_txt"] = "";
            dr["txt_condition"] = "";
            var ownerview = dbContext.OwnerDetailsView.Where(d => d.owner_id == pa.owner_id).Select(d => d).FirstOrDefault();
            if(ownerview != null) {
                // prefix and fname are joined with no space between them; only lname is separated
                // by a space. With no owner row, owner_name stays unset.
                dr["owner_name"] = ownerview.prefix + ownerview.fname + " " + ownerview.lname;
            }
            dt.Rows.Add(dr);
            // Each template merge field is filled from the column with the same name.
            document.MailMerge.Execute(dt);

            MemoryStream memoryStream = new MemoryStream();
            document.Save(memoryStream, Syncfusion.DocIO.FormatType.Word2013);

            document.Close();

            //Set the position as '0'.
            memoryStream.Position = 0;

            //Close the file stream.
            templateDocumentStream.Close();

            // The stream was rewound to position 0 so that the response is sent from the beginning
            // of the saved document.
            return File(memoryStream, "application/msword", "r17.docx");
        }



        /// <summary>
        /// year, skip and take choose a page of that year's assessments with no explicit ordering.
        /// An empty page still returns the template, merged with no rows.
        /// </summary>
        [Authorize]
        [HttpGet("api/report/extra/year/{year}/take/{take}/skip/{skip}")]
        public ActionResult getExtrareportFromID([FromRoute] int year,int take, int skip)
        {
            // AsNoTracking loads the rows read-only, because the rows are never saved.
            var pas = dbContext.PA.Where(o => o.annual == year).Skip(skip).Take(take).AsNoTracking().ToList();
            DataTable dt;
            FileStream templateDocumentStream = new FileStream(Directory.GetParent(Directory.GetCurrentDirectory()).FullName + "/templates/r17.docx", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            WordDocument document = new WordDocument(templateDocumentStream, Syncfusion.DocIO.FormatType.Word2013);
            dt = new DataTable();
            dt.Columns.Add("pa_tax");
            dt.Columns.Add("reduce_tax");
            dt.Columns.Add("reduce_re_tax");
            dt.Columns.Add("reduce_tax_as_old");
            dt.Columns.Add("old_tax");
            dt.Columns.Add("reduce_tax_law");
            dt.Columns.Add("net_tax");
            dt.Columns.Add("reduce_tax_as_old1");
            dt.Columns.Add("reduce_tax_law_txt");
            dt.Columns.Add("txt_condition");
            dt.Columns.Add("owner_name");
            foreach(var pa in pas){
            // The owner lookup is a separate query for each assessment in the page.
            var ownerview = dbContext.OwnerDetailsView.Where(d => d.owner_id == pa.owner_id).Select(d => d).FirstOrDefault();
            DataRow dr = dt.NewRow();
            double tax = pa.pa_tax;
            double? t = pa.reduce_tax;
            double? reduce = (t == null ? (double?)null : tax - (double)t);

            dr["pa_tax"] = string.Format("{0:#,##0.--}", pa.pa_tax);
            dr["reduce_tax"] = string.Format("{0:#,##0.--}", pa.reduce_tax);
            dr["reduce_re_tax"] = string.Format("{0:#,##0.--}", pa.reduce_tax);
            dr["reduce_tax_as_old"] = string.Format("{0:#,##0.--}", reduce);
            dr["old_tax"] = pa.old_tax;
            double old_reduce = 0;
            if (pa.old_tax != null)
            {
                double.TryParse(pa.old_tax, out old_reduce);
            }
            // The same rule as the single report: the excess over old_tax is written only when the
            // reduction is known and larger.
            if (reduce > old_reduce)
            {
                dr["reduce_tax_as_old1"] = string.Format("{0:#,##0.--}", reduce-old_reduce);
                dr["reduce_tax_law"] = pa.reduce_tax_law;

            }


            dr["net_tax"] = string.Format("{0:#,##0.--}", pa.net_tax);

            dr["reduce_tax_law_txt"] = "";
            dr["txt_condition"] = "";
                if(ownerview != null) {
                    dr["owner_name"] = ownerview.prefix + ownerview.fname + " " + ownerview.lname;
                }
                dt.Rows.Add(dr);
            }
            // All the rows are merged in one pass.
            document.MailMerge.Execute(dt);

            MemoryStream memoryStream = new MemoryStream();
            document.Save(memoryStream, Syncfusion.DocIO.FormatType.Word2013);

            document.Close();

            //Set the position as '0'.
            memoryStream.Position = 0;

            //Close the file stream.
            templateDocumentStream.Close();

            // Both endpoints return a file with the same name and content type, whichever endpoint
            // built it.
            return File(memoryStream, "application/msword", "r17.docx");
        }
    }
}
