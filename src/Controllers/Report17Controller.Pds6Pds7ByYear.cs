/*
 * Builds two batch reports for one tax year, each covering a page of PA records chosen by skip and
 * take. The PDS6 endpoint fills a Word template by mail merge. Each PA adds one DataTable row with
 * the owner's name and address, a Thai-formatted date, the tax as digits and in words, and counts
 * of linked land, building and condo records. The PDS7 endpoint renders one report per PA from
 * BuildReport, exports each to PDF in memory, and joins them into a single PDF. Both endpoints
 * read through the class's shared dbContext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIO;
using System.Data;
using System.Globalization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Helper;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        [Authorize]
        [HttpGet("api/report/pds6/year/{year}/take/{take}/skip/{skip}")]
        public ActionResult getPDS6FromID([FromRoute] int year, int take, int skip)
        {
            // Skip runs before Take, so skip 20 with take 10 selects the 21st to 30th matching PA
            // rows.
            var pas = dbContext.PA.Where(x => x.annual == year).Skip(skip).Take(take).AsNoTracking().ToList();

            // The template path is resolved from the parent of the current working directory. This
            // stream stays open until after the merged document is saved.
            FileStream sourceDocStream = new FileStream(Directory.GetParent(Directory.GetCurrentDirectory()).FullName + "/AssestReport/PDS/PDS6.doc", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            WordDocument document = new WordDocument(sourceDocStream, Syncfusion.DocIO.FormatType.Docx);
            var general = new Helper.General();
            var municipal = general.getMunicipal();

            // Mail merge matches these column names to the template's merge fields, and each row
            // becomes one merged record.
            DataTable table = new DataTable();
            table.Columns.Add("name");
            table.Columns.Add("rec_date");
            table.Columns.Add("no_land");
            table.Columns.Add("no_building");
            table.Columns.Add("no_condo");
            table.Columns.Add("tax");
            table.Columns.Add("tax_text");
            table.Columns.Add("org_name");
            table.Columns.Add("address");
            table.Columns.Add("tambon_name");
            table.Columns.Add("amphoe_name");
            table.Columns.Add("province_name");
            table.Columns.Add("zip_code");
            table.Columns.Add("rec_no");
            table.Columns.Add("annual");

            foreach (var item in pas)
            {
                // The owner may be null, in which case the name, tambon, amphoe, province and zip
                // columns stay unset and the address stays empty.
                var owner = dbContext.OwnerDetailsView.Where(p => p.owner_id == item.owner_id).FirstOrDefault();

                // The th-TH culture formats dates in the Thai Buddhist calendar, so a 2024 date
                // prints year 2567 with a Thai month name.
                CultureInfo culture = new CultureInfo("th-TH");
                DateTime format_date = DateTime.Now;
                DateTime.TryParse(item.pa_date.ToString(), out format_date);

                // These are ids of PDS records linked to this PA: asset_type 3 feeds both the land
                // and building counts from PDS3_NEW, and asset_type 4 feeds the condo count from
                // PDS4_NEW.
                var landIds = dbContext.PA_PDS_LIST.Where(p => p.paid == item.pa_id && p.asset_type == 3).Select(p => p.pds_id).ToList();
                var condoIds = dbContext.PA_PDS_LIST.Where(p => p.paid == item.pa_id && p.asset_type == 4).Select(p => p.pds_id).ToList();

                //query by PA_PDS_LIST.asset_type == 3
                var no_land = dbContext.PDS3_NEW.Where(x => landIds.Contains(x.id)).Where(x => x.l_first == 1).Where(x => x.flag == 0).Select(x => x).Count();
                //query by PA_PDS_LIST.asset_type == 3
                var no_building = dbContext.PDS3_NEW.Where(x => landIds.Contains(x.id)).Where(x => x.b_first == 1).Where(x => x.flag == 0).Select(x => x).Count();
                // Condo records are counted with no first-flag or flag filter, unlike land and
                // buildings.
                var no_condo = dbContext.PDS4_NEW.Where(x => condoIds.Contains(x.id)).Select(x => x).Count();

                var PDS6 = new LTax4.Models.report.PDS6();
                PDS6.rec_date = format_date.ToString("dd", culture) + " " + format_date.ToString("MMMM", culture) + " " + format_date.ToString("yyyy", culture);
                PDS6.org_name = municipal;
                PDS6.tax = item.net_tax;
                decimal amount = Convert.ToDecimal(item.net_tax);
                // Turns the net tax into Thai words for the amount-in-text field.
                PDS6.tax_text = GreatFriends.ThaiBahtText.ThaiBahtTextUtil.ThaiBahtText(amount);
                PDS6.annual = item.annual;
                if (owner != null)
                {
                    var prefix = owner.prefix ?? String.Empty;
                    var fname = owner.fname ?? String.Empty;
                    var lname = owner.lname ?? String.Empty;
                    // The prefix is joined to the first name with no space between them.
                    PDS6.name = prefix + fname + " " + lname;
                }
                PDS6.rec_no = item.pa_no;
                PDS6.pa_id = item.pa_id;
                PDS6.no_land = no_land.ToString();
                PDS6.no_building = no_building.ToString();
                PDS6.no_condo = no_condo.ToString();

                string address = string.Empty;
                if (owner != null)
                {
                    address = owner.address;
                    if (owner.MooNumber != null && !owner.MooNumber.Equals(string.Empty))
                    {
                        address += " หมู่ที่ " + owner.MooNumber;
                    }

                    if (owner.SoiName != null && !owner.SoiName.Equals(string.Empty))
                    {
                        address += " ตรอก/ซอย" + owner.SoiName;
                    }

                    if (owner.RoadName != null && !owner.RoadName.Equals(string.Empty))
                    {
                        address += " ถนน" + owner.RoadName;
                    }
                }
                DataRow row = table.NewRow();

                if (owner != null)
                {
                    row["name"] = owner.prefix + owner.fname + " " + owner.lname;
                }
                row["rec_date"] = PDS6.rec_date;
                // Formats with thousands separators and two decimals, so 12345.5 becomes
                // "12,345.50".
                row["tax"] = string.Format("{0:#,##0.00}", PDS6.tax);
                row["tax_text"] = PDS6.tax_text;

                row["no_land"] = PDS6.no_land;
                row["no_building"] = PDS6.no_building;
                row["no_condo"] = PDS6.no_condo;

                // These lines overwrite the three counts set just above. A count of "0" becomes a
                // single space, so the template shows a blank instead of zero.
                row["no_land"] = PDS6.no_land == "0" ? " " : PDS6.no_land;
                row["no_building"] = PDS6.no_building == "0" ? " " : PDS6.no_building;
                row["no_condo"] = PDS6.no_condo == "0" ? " " : PDS6.no_condo;

                row["org_name"] = municipal;
                // The address is the base address, followed by moo, soi and road parts only when
                // each is non-empty.
                row["address"] = address;

                if (owner != null)
                {
                    row["tambon_name"] = "ตำบล" + owner.tambon_name;
                    row["amphoe_name"] = "อำเภอ" + owner.amphoe_name;
                    row["province_name"] = "จังหวัด" + owner.province_name;
                    row["zip_code"] = owner.zip_code;
                }
                row["rec_no"] = PDS6.rec_no;
                row["annual"] = PDS6.annual;


                table.Rows.Add(row);

            }

            // Each DataTable row is merged as one record into the template. With an empty page of
            // PA rows, the table has no rows.
            document.MailMerge.Execute(table);
            var stream = new MemoryStream();
            document.Save(stream, Syncfusion.DocIO.FormatType.Docx);
            document.Close();
            // Rewinds the stream so the file result reads the saved document from its first byte.
            stream.Position = 0;
            sourceDocStream.Close();

            return File(stream, "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "pds6.docx");

        }


        [Authorize]
        [HttpGet("api/report/pds7/year/{year}/take/{take}/skip/{skip}")]
        public ActionResult getPDS7FromID([FromRoute] int year, int take, int skip)
        {
            var pas = dbContext.PA.Where(x => x.annual == year).Skip(skip).Take(take).AsNoTracking().ToList();

            List<MemoryStream> buff = new List<MemoryStream>();

            foreach (var PA in pas)
            {
                // Gets the tax lines for this PA's owner and year, which become the data source of
                // a fresh PDS7 report.
                List<LTax4.Models.report.PropertyTaxLine> list = BuildReport(year, PA.owner_id, PA.pa_id);
                var report = new LTax4.reports.PDS7Report();
                report.DataSource = list;

                var memory = new MemoryStream();
                // Each PA's PDF stays in its own memory stream in buff until all of them are
                // merged.
                report.ExportToPdf(memory);
                buff.Add(memory);
            }

            //Save the PDF file
            MemoryStream stream = new MemoryStream();
            {

                // PdfCopyFields appends documents in the order they are added, so the merged PDF
                // follows the order of pas.
                iTextSharp.text.pdf.PdfCopyFields pdf = new iTextSharp.text.pdf.PdfCopyFields(stream);

                foreach (MemoryStream part in buff)
                {
                    // Rewinds each part so its reader starts at the first byte of that PDF.
                    part.Position = 0;
                    pdf.AddDocument(new iTextSharp.text.pdf.PdfReader(part));
                    part.Dispose();
                }
                pdf.Close();

                stream.Position = 0;

                // Unlike PDS6, the PDF is returned with no download file name.
                return new FileStreamResult(stream, "application/pdf");
            }

        }

    }
}
