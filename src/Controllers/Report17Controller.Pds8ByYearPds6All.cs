/*
 * Builds PDF reports from property assessments. The PDS8 endpoint pages through one year's
 * assessments and builds one report per assessment from the records BuildOwnerReportRecords
 * returns for its owner. It exports each report to its own memory stream, then merges them with
 * iTextSharp into a single PDF response. The PDS6 endpoint joins each assessment of a year with
 * its owner's details. It fills one receipt row per match with a Thai date, the tax in Thai words
 * and counts of land, buildings and condos, then exports all rows as one temporary PDF file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using iTextSharp.text.pdf;
using DevExpress.XtraReports.UI;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.report;
using LTax4.Helper;
using LTax4.reports;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        [Authorize]
        [HttpGet("api/report/pds8/year/{year}/take/{take}/skip/{skip}")]
        public ActionResult getPDS8FromID([FromRoute] int year, int take, int skip)
        {
            // Skip runs before Take, so skip=20 and take=10 yields the year's 21st to 30th
            // assessment rows.
            List<PropertyAssessment> models =  dbContext.PA.Where (q=>q.annual == year ).AsNoTracking().Skip(skip).Take(take).ToList();

            List<MemoryStream> streams = new List<MemoryStream>();
            
            MemoryStream mergedStream;
            
            PdfCopyFields copy;
            
            foreach (PropertyAssessment model in models)
            {

                // The owner's records for the requested year become the data source of that
                // assessment's report.
                List<PDS4_NEW> pds4 = BuildOwnerReportRecords(year,model.owner_id);

                PDS8Report report = new PDS8Report();
                report.DataSource = pds4;

                var ms = new MemoryStream();
                
                // Each report goes to its own stream, which is kept open until the merge below.
                report.ExportToPdf(ms);

                streams.Add(ms);

            }

            mergedStream = new MemoryStream();
                
            copy = new PdfCopyFields(mergedStream);
                
            foreach (MemoryStream item in streams)
            {
                // Rewinds so the reader sees the exported PDF from its first byte.
                item.Position = 0;
                copy.AddDocument(new PdfReader(item));
                item.Dispose();
            }
                
            // Close finishes the merged document, so it must come after every AddDocument call.
            copy.Close();

            // Rewinds so the response streams the merged PDF from its start.
            mergedStream.Position = 0;
                
            return new FileStreamResult(mergedStream, "application/pdf");
        }

        [Microsoft.AspNetCore.Authorization.Authorize]
        [HttpGet("/api/report/pds6/pdf/all/{annual}")]
        public ActionResult getPDS6All(int annual)
        {
            // An inner join, so an assessment with no matching owner row produces no receipt.
            var query = (from p in dbContext.PA where p.annual == annual
                                                   join od in dbContext.OwnerDetailsView  on p.owner_id equals od.owner_id
                                                   select new {Left=p,Right=od}).AsNoTracking().ToList();
            string municipal = new General().getMunicipal();

            List<PDS6> pds6s = new List<PDS6>();

            foreach (var item in query)
            {
                PDS6 pds6 = new PDS6();

                PropertyAssessment m = item.Left;
                OwnerDetailsView o = item.Right;

                 CultureInfo culture = new CultureInfo("th-TH");

                 DateTime dt = DateTime.Now;

                DateTime.TryParse(m.pa_date.ToString(), out dt);


                // th-TH uses the Thai Buddhist calendar, so a 2024 date prints its year as 2567,
                // with a Thai month name.
                pds6.rec_date = "วันที่ " + dt.ToString("dd", culture) + " " + dt.ToString("MMMM", culture) + " " + dt.ToString("yyyy", culture); 


                 pds6.org_name = municipal;

                pds6.tax = m.net_tax;


                 decimal amt = Convert.ToDecimal(m.net_tax);

                 // Converts the net tax to Thai baht words with two decimal places, for the text
                 // line of the receipt.
                 pds6.tax_text  =  GreatFriends.ThaiBahtText.ThaiBahtTextUtil.ThaiBahtText(amt, GreatFriends.ThaiBahtText.UsesEt.TensOnly, GreatFriends.ThaiBahtText.Unit.Baht, 2, true);


                 pds6.annual = m.annual;


                 pds6.name = o.prefix+o.fname+" "+o.lname;

                 pds6.rec_no = "เลขที่ใบเสร็จ "+m.pa_no;


                // PA_PDS_LIST links the assessment to its records: asset_type 3 rows feed the land
                // and building counts, and asset_type 4 rows feed the condo count.
                var landIds = (from li in dbContext.PA_PDS_LIST where li.paid == m.pa_id && li.asset_type == 3 select li.pds_id ).ToList();

                var condoIds = (from li in dbContext.PA_PDS_LIST where li.paid == m.pa_id && li.asset_type == 4 select li.pds_id ).ToList();

                int no_land = (from p3 in dbContext.PDS3_NEW where landIds.Contains(p3.id) && p3.l_first == 1 && p3.flag == 0 select item).Count();
                            
                // Buildings are counted from the same type-3 ids as land, using b_first instead of
                // l_first.
                int no_building = (from p3 in dbContext.PDS3_NEW where landIds.Contains(p3.id) && p3.b_first == 1 && p3.flag == 0 select p3).Count();
                            
                int no_condo = (from p4 in dbContext.PDS4_NEW where condoIds.Contains(p4.id) select item).Count();
                            

                pds6.no_land = no_land.ToString();
                pds6.no_building = no_building.ToString();
                pds6.no_condo = no_condo.ToString();



                pds6s.Add(pds6);

            }

            PDS6Report report = new PDS6Report();

            report.DataSource = pds6s;

             // A GUID gives each request its own temp file name, so concurrent exports do not
             // collide.
             string tempPath = System.IO.Path.GetTempPath()+""+Guid.NewGuid().ToString();


             report.ExportToPdf(tempPath + ".pdf");

             // DeleteOnClose removes the temp file once the response has disposed the stream.
             return new FileStreamResult(new FileStream(tempPath + ".pdf",FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose), "application/pdf");

        }
    }
}
