/*
 * Serves the PDS2 and PDS8 reports for a given year as PDF or XLSX, and PDS2 also as JSON. Each
 * endpoint first gets a list of PDS4_NEW rows from one of two private builders. It then binds that
 * list as the DataSource of a report class and exports it. PDS2 rows are the year's rows with both
 * flags unset, and PDS8 rows are one owner's rows for the year with owner fields replaced. The
 * PDS2 PDF passes through a temporary file, while the other exports are written to memory streams
 * that are rewound before being returned.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using DevExpress.XtraPrinting;
using AutoMapper;
using DevExpress.XtraReports.UI;
using LTax4.Helper;
using LTax4.Models;
using Microsoft.EntityFrameworkCore;
using LTax4.reports;
using System.IdentityModel.Tokens.Jwt;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        #region pds2
        private List<PDS4_NEW> BuildAnnualReportRecords(int annual)
        {
            // Keeps only rows for the year whose flag_pds2 and flag_pds4 are both 0. AsNoTracking
            // means the context does not track the loaded entities. A year with no such rows
            // yields an empty list.
            List<PDS4_NEW> rows = dbContext.PDS4_NEW.Where(m => m.flag_pds2 == 0).Where(m => m.flag_pds4 == 0).Where(m => m.annual == annual).Select(m => m).AsNoTracking().ToList();
            List<PDS4_NEW> list = new List<PDS4_NEW>();
            // The municipality name is fetched once, before the loop, and set on every mapped row.
            string org_name = new General().getMunicipalLong();
            PDS4_NEW record;
            foreach (PDS4_NEW pds in rows)
            {
                // Each loaded row goes through the configured mapper before org_name is stamped on
                // the result.
                record = mapper.Map<PDS4_NEW>(pds);
                record.org_name = org_name;
                list.Add(record);

            }
            return list;
        }
        [HttpGet("/api/report/pds2/pdf/{annual}")]
        [Authorize]
        public ActionResult getPDF2(int annual)
        {
            List<PDS4_NEW> list = BuildAnnualReportRecords(annual);

            PDS2Report report = new PDS2Report();
            report.DataSource = list;
            // A new Guid per request gives each export its own file name, so parallel requests do
            // not write to the same file.
            string name = "temp" + Guid.NewGuid().ToString();
            // The path is relative, so it resolves against the process's current working
            // directory.
            report.ExportToPdf("wwwroot/temp/" + name + ".pdf");
            // The file is reopened from disk after export; the stream is handed to the response,
            // which disposes it once sent, and the file is deleted when it closes.
            return new FileStreamResult(new FileStream("wwwroot/temp/" + name + ".pdf", FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose), "application/pdf");
        }

        [HttpGet("/api/report/pds2/json/{annual}")]
        [Authorize]
        public ActionResult getJSON_PDS2(int annual)
        {
            List<PDS4_NEW> list = BuildAnnualReportRecords(annual);
            // Returns the same records that the PDS2 PDF and XLSX reports are built from.
            return Ok(list);
        }
        [HttpGet("/api/report/pds2/xls/{annual}")]
        [Authorize]
        public ActionResult getXLS_2(int annual)
        {

            List<PDS4_NEW> list = BuildAnnualReportRecords(annual);

            PDS2Report report = new PDS2Report();
            report.DataSource = list;
            MemoryStream ms = new MemoryStream();
            report.ExportToXlsx(ms);

            // Rewinds the stream after the export has written to it; otherwise reading would start
            // at the end and the response would be empty.
            ms.Position = 0;
            return new FileStreamResult(ms, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }
        #endregion

        #region pds8

        private List<PDS4_NEW> BuildOwnerReportRecords(int annual, int owner_id)
        {
            General general = new General();
            string org_name = general.getMunicipalLong();
            // Unlike the PDS2 query, this one has no flag filter and no AsNoTracking, and the
            // loaded rows are changed in place below.
            var query = dbContext.PDS4_NEW.Where(m => m.annual == annual && m.owner_id == owner_id).Select(m => m).ToList();
            // Uses the first details row for this owner_id, and that one record fills every row of
            // the report.
            var owner = dbContext.OwnerDetailsView.Where(m => m.owner_id == owner_id).FirstOrDefault();
            // Owner name and address come from the owner's details and overwrite the values on each
            // row.
            query.ForEach(m =>
            {
                m.owner_name = owner.fname;
                m.owner_name_mi = owner.prefix;
                m.owner_name_sfx = owner.lname;
                m.owner_addr = owner.address;
                // The city column takes the owner's amphoe_name.
                m.city = owner.amphoe_name;
                m.zip_code = owner.zip_code;

                m.org_name = org_name;
            });
            return query;
        }
        [Authorize]
        [HttpGet("/api/report/pds8/pdf/{annual}/{owner_id}")]
        public ActionResult getPDF_PDS8(int annual, int owner_id)
        {
            List<PDS4_NEW> list = BuildOwnerReportRecords(annual, owner_id);

            PDS8Report report = new PDS8Report();
            report.DataSource = list;
            MemoryStream ms = new MemoryStream();
            report.ExportToPdf(ms);

            // Rewinds to the start so the PDF bytes are sent from offset 0.
            ms.Position = 0;
            return new FileStreamResult(ms, "application/pdf");
        }
        [Authorize]
        [HttpGet("/api/report/pds8/xls/{annual}/{owner_id}")]
        public ActionResult getXLS_PDS8(int annual, int owner_id)
        {
            List<PDS4_NEW> list = BuildOwnerReportRecords(annual, owner_id);

            PDS8Report report = new PDS8Report();
            report.DataSource = list;
            MemoryStream ms = new MemoryStream();
            report.ExportToXlsx(ms);

            // Rewinds the stream for the same reason as the PDF export.
            ms.Position = 0;
            return new FileStreamResult(ms, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }
        #endregion
    }
}
