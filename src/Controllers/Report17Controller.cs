/*
 * Serves authorized GET endpoints that turn tax-declaration data into downloadable reports. The
 * PDS1 and PDS7 actions fetch a row list for the requested year (and, for PDS7, an assessment and
 * owner), bind it to a DevExpress report, and stream it back as PDF or XLSX; PDS1 can also return
 * the rows as JSON. The PDS6 action loads one property assessment and its owner, counts the linked
 * land, building and condo declarations, and mail-merges those values into a Word template
 * returned as a .docx file. Each file action writes into a MemoryStream and rewinds it before
 * handing it to the response.
 */
using System.Collections.Generic;
using AutoMapper;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Hosting;
using Syncfusion.DocIO.DLS;
using DevExpress.XtraReports.UI;
using Syncfusion.DocIO;
using System.IO;
using LTax4.reports;
using LTax4.Models.report;
using LTax4.Models.assesment;
using System.Data;
using GreatFriends.ThaiBahtText;
using System.Linq;
using System;
using System.Globalization;
using MySqlX.XDevAPI.Relational;

namespace LTax4.Controllers
{
    [ApiController]
    public partial class Report17Controller : ControllerBase
    {
        private readonly IMapper mapper;
        private string contentRootPath;
        private readonly DatabaseContext dbContext;
        private Helper.ReportHelper reportHelper;
        private Helper.LandHelper landHelper;
        /// <summary>
        /// Dependencies come from ASP.NET Core injection; the land helper is created locally rather
        /// than injected.
        /// </summary>
        public Report17Controller(DatabaseContext context, IMapper mapper, IHostingEnvironment env)
        {
            this.dbContext = context;
            landHelper = new Helper.LandHelper();
            this.mapper = mapper;
            contentRootPath = env.ContentRootPath;
        }
        [Authorize]
        [HttpGet("/api/report/pds1/pdf/{annual}")]
        public ActionResult getPDF(int annual)
        {
            // The same BuildLandReport call feeds the PDF, JSON and XLSX actions, so all three
            // show identical rows for a given year.
            List<PropertyDeclaration> list = BuildLandReport(annual);
            var report = new PDS1Report();
            report.DataSource = list;
            MemoryStream stream = new MemoryStream();
            report.ExportToPdf(stream);
            // Export leaves the stream positioned at its end; without rewinding, the response body
            // would be empty. FileStreamResult disposes the stream after writing it.
            stream.Position = 0;
            return new FileStreamResult(stream, "application/pdf");
        }
        [Authorize]
        [HttpGet("/api/report/pds1/json/{annual}")]
        public ActionResult getJSON_PDS1(int annual)
        {
            List<PropertyDeclaration> list = BuildLandReport(annual);
            // Returns the rows serialized as JSON, with no report layout applied.
            return Ok(list);
        }
        [Authorize]
        [HttpGet("/api/report/pds1/xls/{annual}")]
        public ActionResult getXLS_1(int annual)
        {
            List<PropertyDeclaration> list = BuildLandReport(annual);
            var report = new PDS1Report();
            report.DataSource = list;
            MemoryStream stream = new MemoryStream();
            report.ExportToXlsx(stream);
            stream.Position = 0;
            return new FileStreamResult(stream, "application/xlsx");
        }
        /// <summary>
        /// Route values bind by name, so pa_id and owner_id reach the right parameters even though
        /// the method lists them in a different order than the route.
        /// </summary>
        [HttpGet("/api/report/pds7/pdf/{annual}/{pa_id}/{owner_id}")]
        [Authorize]
        public ActionResult getPDF_PDS7(int annual, int owner_id, int pa_id)
        {
            List<PropertyTaxLine> list = BuildReport(annual, owner_id, pa_id);
            var report = new PDS7Report();
            report.DataSource = list;
            MemoryStream stream = new MemoryStream();
            report.ExportToPdf(stream);
            stream.Position = 0;
            return new FileStreamResult(stream, "application/pdf");
        }
        [Authorize]
        [HttpGet("/api/report/pds7/xls/{annual}/{pa_id}/{owner_id}")]
        public ActionResult getXLS_PDS7(int annual, int owner_id, int pa_id)
        {
            List<PropertyTaxLine> list = BuildReport(annual, owner_id, pa_id);
            var report = new PDS7Report();
            report.DataSource = list;
            MemoryStream stream = new MemoryStream();
            report.ExportToXlsx(stream);
            stream.Position = 0;
            return new FileStreamResult(stream, "application/xlsx");
        }
        [HttpGet("/api/report/pds6/pdf/{pa_id}")]
        [Authorize]
        public ActionResult getPDS6(int pa_id)
        {
            // An unknown assessment id returns 404 before any counting or template work starts.
            PropertyAssessment pa = dbContext.PA.Where(e => e.pa_id == pa_id).FirstOrDefault();
            if (pa == null)
            {
                return NotFound();
            }
            PDS6 pds6 = new PDS6();
            String municipal_name = new Helper.General().getMunicipal();
            // The owner row is read from a view keyed by the assessment's owner_id; its name and
            // address parts feed both pds6 and the merge row.
            var owner = dbContext.OwnerDetailsView.Where(e => e.owner_id == pa.owner_id).Select(e => e).FirstOrDefault();
            // The th-TH culture formats dates with the Thai Buddhist calendar, so the printed year
            // is 543 above the Gregorian one (2024 prints as 2567) and MMMM yields the Thai month
            // name.
            CultureInfo dateInTHCulture = new CultureInfo("th-TH");

            DateTime d = DateTime.Now;
            // The date is round-tripped through its string form; if parsing fails, TryParse sets d
            // to DateTime.MinValue.
            DateTime.TryParse(pa.pa_date.ToString(), out d);
            pds6.rec_date="เมื่อวันที่ " + d.ToString("dd", dateInTHCulture) + " เดือน " + d.ToString("MMMM", dateInTHCulture) + " พ.ศ. " + d.ToString("yyyy", dateInTHCulture);
            pds6.org_name=municipal_name;
            pds6.tax=pa.net_tax;
            decimal tax = Convert.ToDecimal(pa.net_tax);
            // ThaiBahtText spells the amount out in Thai words for the receipt text.
            pds6.tax_text=ThaiBahtTextUtil.ThaiBahtText(tax);
            pds6.annual=pa.annual;
            pds6.name=owner.prefix+owner.fname+" "+owner.lname;
            pds6.rec_no="เลขที่รับแบบแสดงรายการภาษี. " + pa.pa_no.ToString();
            // PA_PDS_LIST maps the assessment to declaration ids, selected here by asset type.
            List<int> land_ids = dbContext.PA_PDS_LIST.Where(e=>e.paid==pa_id && e.asset_type==3).Select(e=>e.pds_id).ToList();
            // A PDS3_NEW row counts only when its l_first is 1 and its flag is 0.
            int count_land = dbContext.PDS3_NEW.Where(e=>land_ids.Contains(e.id) && e.l_first==1 && e.flag==0).Select(e=>e).Count();
            List<int> building_ids = dbContext.PA_PDS_LIST.Where(e=>e.paid==pa_id && e.asset_type==3).Select(e=>e.pds_id).ToList();

            // Buildings are counted from the same PDS3_NEW table, using b_first in place of
            // l_first.
            int count_building = dbContext.PDS3_NEW.Where(e=>building_ids.Contains(e.id) && e.b_first==1 && e.flag==0).Select(e=>e).Count();
            
            List<int> condo_ids = dbContext.PA_PDS_LIST.Where(e=>e.paid==pa_id && e.asset_type==4).Select(e=>e.pds_id).ToList();


            // Condo declarations are counted from PDS4_NEW with no first or flag filter.
            int count_condo = dbContext.PDS4_NEW.Where(e=>condo_ids.Contains(e.id)).Select(e=>e).Count();


            pds6.no_land= count_land.ToString();
            pds6.no_building=count_building.ToString();
            pds6.no_condo=count_condo.ToString();

            // The template is opened read-only with ReadWrite sharing, so concurrent requests can
            // open the same file at once.
            FileStream fs = new FileStream(Directory.GetParent(Directory.GetCurrentDirectory()).FullName + "/template/pds/ภ.บ.ท.7.docx", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            //Load an existing Word document into Word document instance
            WordDocument document = new WordDocument(fs, Syncfusion.DocIO.FormatType.Docx);
            // The document is read into memory on construction, so the file handle can be released
            // before the merge.
            fs.Close();
            String address = owner.address;
            // Each optional address part is appended with its Thai label only when non-null and
            // non-empty; for example, an address of 12/3 with moo 5 and an empty soi and road
            // gains only the moo suffix.
            if (owner.MooNumber != null && !owner.MooNumber.Equals(string.Empty))
                address = address + " หมู่ " + owner.MooNumber;
            if (owner.SoiName != null && !owner.SoiName.Equals(string.Empty))
                address = address + " ซอย " + owner.SoiName;
            if (owner.RoadName != null && !owner.RoadName.Equals(string.Empty))
                address = address + " ถนน " + owner.RoadName;

            // Column names are the merge field names that the template is filled from.
            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("rec_date");
            dt.Columns.Add("org_name");
            dt.Columns.Add("tax_text");
            dt.Columns.Add("no_land");
            dt.Columns.Add("no_building");
            dt.Columns.Add("no_condo");
            dt.Columns.Add("address");
            dt.Columns.Add("bookno");
            dt.Columns.Add("tambon");
            dt.Columns.Add("amphure");
            dt.Columns.Add("province");
            dt.Columns.Add("zipcode");
            dt.Columns.Add("paid_annual");
            dt.Columns.Add("register_no");
            dt.Columns.Add("tax");

            var dataRow = dt.NewRow();
            dataRow["name"] = owner.prefix+owner.fname+" "+owner.lname;
            dataRow["rec_date"] = pds6.rec_date;
            // The #,0 pattern groups thousands and rounds away decimals, so 12345.6 becomes 12,346
            // under a comma-grouping culture.
            dataRow["tax"]=string.Format("{0:#,0}", pds6.tax);
            dataRow["tax_text"] = pds6.tax_text;
            // A zero count prints as a dash instead of 0.
            dataRow["no_land"] = pds6.no_land == "0"? "-": pds6.no_land;
            dataRow["no_building"] = pds6.no_building == "0"? "-": pds6.no_building;
            dataRow["no_condo"] = pds6.no_condo == "0"? "-": pds6.no_condo;
            dataRow["org_name"] = municipal_name;
            dataRow["address"] = address;
            dataRow["tambon"] = "ต.(แขวง) "+owner.tambon_name;
            dataRow["amphure"] = "อ.(เขต) "+owner.amphoe_name;
            dataRow["province"] = "จ.(จังหวัด) "+owner.province_name;
            dataRow["zipcode"] = owner.zip_code;
            
            // Joins the receipt number and year; for example, pa_no 15 and annual 2567 give
            // 15/2567.
            dataRow["paid_annual"] = pa.pa_no.ToString() + "/" + pa.annual.ToString();
            dt.Rows.Add(dataRow);

            // The table's single row produces one merged copy of the template.
            document.MailMerge.Execute(dt);
            //Create a memory stream
            MemoryStream stream = new MemoryStream();
            //Save the Word document as stream in docx format
            document.Save(stream, Syncfusion.DocIO.FormatType.Docx);
            // Rewinds the stream so the file result sends the saved document from its start.
            stream.Position = 0;
            //Close the Word document instance 
            document.Close();
            //Return the generated file as result
            return File(stream, "application/msword", "pdok.docx");
        }
    }
}
