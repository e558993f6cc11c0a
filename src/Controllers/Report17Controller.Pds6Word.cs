/*
 * Builds a one-page Word document for one property assessment by mail-merging assessment, owner
 * and asset-count data into a DOCX template. The endpoint loads the assessment and its owner, then
 * formats a Thai date, the net tax as a number and as Thai text, and counts land, building and
 * condominium records linked to the assessment. It puts these values into a single DataTable row
 * whose column names are the template's merge fields. It merges that row, saves the result to
 * memory and returns it as a file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using GreatFriends.ThaiBahtText;
using System.Globalization;
using System.Linq;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        //รายงาน ภ.บ.6 รูปแบบ word เอ่ย
        [Authorize]
        [HttpGet("/api/report/pds6/doc/{pa_id}")]
        public ActionResult getPDS6Word(int pa_id)
        {
            // An unknown pa_id yields 404 before any owner, asset or template lookup happens.
            LTax4.Models.assesment.PropertyAssessment PA = dbContext.PA.Where(m => m.pa_id == pa_id).FirstOrDefault();
            if (PA == null)
            {
                return NotFound();
            }
            LTax4.Models.report.PDS6 data = new LTax4.Models.report.PDS6();
            string orgName = (new General()).getMunicipal();
            OwnerDetailsView owner = dbContext.OwnerDetailsView.Where(m => m.owner_id == PA.owner_id).Select(m => m).FirstOrDefault();
            CultureInfo thaiCulture = new CultureInfo("th-TH");
            DateTime date = DateTime.Now;
            DateTime.TryParse(PA.pa_date.ToString(), out date);
            data.rec_date = date.ToString("dd", thaiCulture) + " " + date.ToString("MMMM", thaiCulture) + " พ.ศ. " + date.ToString("yyyy", thaiCulture);
            data.org_name = orgName;
            data.tax = PA.net_tax;
            decimal amount = Convert.ToDecimal(PA.net_tax);
            // ThaiBahtText turns the net tax amount into Thai words for the tax_text merge field.
            data.tax_text = amount.ThaiBahtText();
            data.annual = PA.annual;
            data.name = owner.prefix + owner.fname + " " + owner.lname;
            data.rec_no = string.IsNullOrEmpty(PA.pa_no) ? string.Empty : PA.pa_no.ToString();
            data.pa_id = PA.pa_id;

            // PA_PDS_LIST links the assessment to declaration records: asset_type 3 ids point into
            // PDS3_NEW, and asset_type 4 ids point into PDS4_NEW.
            var landIds = dbContext.PA_PDS_LIST.Where(m => m.paid == pa_id && m.asset_type == 3).Select(m => m.pds_id).ToList();
            var condoIds = dbContext.PA_PDS_LIST.Where(m => m.paid == pa_id && m.asset_type == 4).Select(m => m.pds_id).ToList();

            // Lands and buildings both come from PDS3_NEW rows with flag 0, told apart by l_first
            // and b_first. A row with both set counts once in each total.
            var lands = dbContext.PDS3_NEW.Where(m => landIds.Contains(m.id) && m.l_first == 1 && m.flag == 0).Select(m => m).ToList();
            var buildings = dbContext.PDS3_NEW.Where(m => landIds.Contains(m.id) && m.b_first == 1 && m.flag == 0).Select(m => m).ToList();
            var condos = dbContext.PDS4_NEW.Where(m => condoIds.Contains(m.id) ).Select(m => m).ToList();

            data.no_land = lands.Count().ToString();
            data.no_building = buildings.Count().ToString();
            data.no_condo = condos.Count().ToString();

            List<PDS6> items = new List<PDS6>();
            items.Add(data);

            // The template is read from RES beside the parent of the working directory, so the
            // process's start folder decides whether it is found.
            FileStream templateStream = new FileStream(Directory.GetParent(Directory.GetCurrentDirectory()).FullName + @"/RES/PDS6.doc", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            WordDocument wordDocument = new WordDocument(templateStream, FormatType.Docx);
            string address = owner.address;
            if (null != owner.MooNumber && !owner.MooNumber.Equals(string.Empty))
            {
                address += " ม." + owner.MooNumber;
            }
            if (null != owner.SoiName && !owner.SoiName.Equals(string.Empty))
            {
                address += " ซ." + owner.SoiName;
            }
            if (null != owner.RoadName && !owner.RoadName.Equals(string.Empty))
            {
                address += " ถ." + owner.RoadName;
            }

            // Each column name must equal a merge field name in the template, or that field stays
            // unfilled.
            DataTable table = new DataTable();
            table.Columns.Add("own_name");
            table.Columns.Add("rec_date");
            table.Columns.Add("no_land");
            table.Columns.Add("no_building");
            table.Columns.Add("no_condo");
            table.Columns.Add("tax");
            table.Columns.Add("tax_text");
            table.Columns.Add("orgname");
            table.Columns.Add("own_address");
            table.Columns.Add("own_tambon");
            table.Columns.Add("own_amphoe");
            table.Columns.Add("own_province");
            table.Columns.Add("own_zip");
            table.Columns.Add("rec_no");
            table.Columns.Add("annual");
            table.Columns.Add("pa_id");
            DataRow row;
            row = table.NewRow();
            row["own_name"] = owner.prefix + owner.fname + " " + owner.lname;
            row["rec_date"] = data.rec_date;
            // For example, 12345.5 is written as "12,345.50".
            row["tax"] = string.Format("{0:#,0.00}", data.tax);
            row["tax_text"] = data.tax_text;
            // A zero count prints as "-" instead of "0", and the same applies to buildings and
            // condos.
            row["no_land"] = data.no_land == "0" ? "-" : data.no_land;
            row["no_building"] = data.no_building == "0" ? "-" : data.no_building;
            row["no_condo"] = data.no_condo == "0" ? "-" : data.no_condo;
            row["orgname"] = orgName;
            row["own_address"] = address;
            row["own_tambon"] = "ตำบล" + owner.tambon_name;
            row["own_amphoe"] = "อำเภอ" + owner.amphoe_name;
            row["own_province"] = "จังหวัด" + owner.province_name;
            row["own_zip"] = owner.zip_code;
            row["rec_no"] = data.rec_no;
            row["annual"] = data.annual;
            row["pa_id"] = data.pa_id;
            table.Rows.Add(row);

            #region TableExecution

            // The table has one row, so the template is filled once, producing a single notice.
            wordDocument.MailMerge.Execute(table);
            #endregion
            MemoryStream outputStream = new MemoryStream();
            wordDocument.Save(outputStream, FormatType.Docx);
            wordDocument.Close();

            // Rewinding is needed because Save leaves the position at the end, and File would
            // otherwise send an empty body.
            outputStream.Position = 0;
            templateStream.Close();
            return File(outputStream, "application/msword", "");
        }

    }
}
