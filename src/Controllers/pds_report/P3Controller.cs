/*
 * Builds, exports and lists yearly PDS3 records for land and building owners. The POST create
 * endpoints add a numbered PDS3Management record for the year and then have ReportHelper fill the
 * year's table. The GET endpoints find lands with no flag-0 PDS3_NEW row, or page through owners.
 * The file endpoints turn a set of owner ids into a merged PDF, a mail-merged Word letter or an
 * Excel sheet under files2/print, and return only the generated file name. createPDS3FromOID
 * rebuilds one owner's PDS3_NEW rows: it deletes the old rows for that owner's parcels, then
 * recreates them per parcel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.IO;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using LTax4.reports;
using DevExpress.XtraReports.UI;
using CsvHelper;
using DevExpress.XtraPrinting;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using OfficeOpenXml;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;
using System.Data;
using Microsoft.AspNetCore.Hosting;


namespace LTax4.Controllers.pds_report
{
    /// <summary>
    /// Every action needs an authenticated caller; routes are absolute, so each action declares its
    /// full path.
    /// </summary>
    [ApiController]
    public class P3Controller : ControllerBase
    {
        /// <summary>
        /// The request-scoped EF context; every query and save in this controller goes through it.
        /// </summary>
        private readonly DatabaseContext _context;
        private ReportHelper reportHelper;
        private Helper.General _generalHelper;
        private Helper.LandHelper _landHelper;
        /// <summary>
        /// Holds the content root path, not the environment object. Every generated file is written
        /// under its files2/print folder.
        /// </summary>
        private string _hostingEnv;

        /// <summary>
        /// The helpers are created here, one set per controller instance, rather than injected.
        /// </summary>
        public P3Controller(DatabaseContext context, IHostingEnvironment env)
        {
            _context = context;
            _landHelper = new Helper.LandHelper();
            reportHelper = new ReportHelper();
            _generalHelper = new Helper.General();
            _hostingEnv = env.ContentRootPath;
        }

        [HttpPost("api/report/pds3/{year}")]
        [Authorize]
        public ActionResult CreatePDS3Table(int year)
        {
            var report = new PDS3Management
            {
                annual = year
            };


            // Lists the create_no of every management record already stored for the year, so the
            // new record can be numbered one past the highest. For example, stored values {1, 2,
            // 4} give 5; no records, or only zeros, give 1.
            var no = _context.PDS3Management.Where(x => x.annual == year).Select(s => s.create_no);

            if (no.Count() > 0)
            {
                if (no.Max() == 0)
                {
                    report.create_no = 1;
                }
                else
                {
                    report.create_no = no.Max() + 1;
                }
            }
            else
            {
                report.create_no = 1;
            }

            // The record is saved before the table is built, so the helper gets the PdsNumber held
            // by the stored entity.
            report.create_at = DateTime.Now;
            _context.PDS3Management.Add(report);
            _context.SaveChanges();
            reportHelper.createPDS3Table(year, report.PdsNumber);
            return Ok();
        }

        /// <summary>
        /// Numbers and saves the management record exactly like CreatePDS3Table; the only
        /// difference is that the table is then filled through createPDS3Table2.
        /// </summary>
        [Authorize]
        [HttpPost("api/report/pds32/{year}")]
        public ActionResult CreatePDS3Table2(int year)
        {
            var report = new PDS3Management
            {
                annual = year
            };


            var no = _context.PDS3Management.Where(x => x.annual == year).Select(s => s.create_no);

            if (no.Count() > 0)
            {
                if (no.Max() == 0)
                {
                    report.create_no = 1;
                }
                else
                {
                    report.create_no = no.Max() + 1;
                }
            }
            else
            {
                report.create_no = 1;
            }

            report.create_at = DateTime.Now;
            _context.PDS3Management.Add(report);
            _context.SaveChanges();
            reportHelper.createPDS3Table2(year, report.PdsNumber);
            return Ok();
        }

        [Authorize]
        [HttpGet("api/report/pds3/land/notfound/{year}")]
        public ActionResult LandNotFoundInPDS(int year)
        {
            // Only flag-0 rows count as present. The lid list is loaded into memory, and the next
            // query tests membership against it.
            var lids = _context.PDS3_NEW.Where(x => x.flag == 0 && x.annual == year).Select(s => s.lid).ToList();
            // Returns the year's lands whose lid is not in that list. For example, lands A, B and
            // C with flag-0 rows only for A return B and C.
            var notFoundLands = _context.Land.Where(x => x.annual == year && lids.Contains(x.lid) == false)
                .ToList();

            return Ok(notFoundLands);
        }

        /// <summary>
        /// Runs the same filter as LandNotFoundInPDS but sends back only the number of lands,
        /// wrapped as { count }.
        /// </summary>
        [HttpGet("api/report/pds3/land/notfound/count/{year}")]
        [Authorize]
        public ActionResult LandNotFoundInPDSCount(int year)
        {
            var lids = _context.PDS3_NEW.Where(x => x.flag == 0 && x.annual == year).Select(s => s.lid).ToList();
            var notFoundLands = _context.Land.Where(x => x.annual == year && lids.Contains(x.lid) == false)
                .ToList();

            return Ok(new { count = notFoundLands.Count() });
        }

        /// <summary>
        /// Turns one owner's flag-0 PDS3_NEW rows for a year into ParcelOwner rows for PDS3PReport.
        /// An unknown owner id gives an empty list, not an error.
        /// </summary>
        private List<ParcelOwner> pdsLists(int year, int new_oid)
        {
            var municipalLong = new Helper.General().getMunicipalLong();
            var ownerInfo = _context.OwnerDetailsView.Where(x => x.owner_id == new_oid).Select(s => s)
                .AsNoTracking().FirstOrDefault();

            List<ParcelOwner> pdss = new List<ParcelOwner>();
            if (ownerInfo == null)
            {
                return pdss;
            }

            // First set: rows where the owner is recorded as land owner, for the given year and
            // flag 0.
            var list = _context.PDS3_NEW.Where(x => x.annual == year && x.l_owner_id == ownerInfo.owner_id)
                .Where(x => x.flag == 0).Select(s => s).AsNoTracking().ToList();

            list.Where(x => x.b_owner_id == ownerInfo.owner_id && x.l_owner_id != ownerInfo.owner_id)
                .ToList().ForEach(s => { s.b_owner_id = s.l_owner_id; });

            // Second set: rows where the owner holds only the building. Their land-owner id is
            // then replaced with the building-owner id, so the row reads as belonging to this
            // owner.
            var list2 = _context.PDS3_NEW
                .Where(x => x.annual == year && x.b_owner_id == ownerInfo.owner_id && x.l_owner_id != ownerInfo.owner_id)
                .Where(x => x.flag == 0)
                .Select(s => s);
            list2.ToList().ForEach(s => { s.l_owner_id = s.b_owner_id; });

            // Both sets are combined into one list, and one ParcelOwner is produced per combined
            // row.
            foreach (var s in list.Union(list2).ToList())
            {
                var pds = new ParcelOwner();
                pds.owern_id = $"{ownerInfo.owner_id}";
                // The owner address is rebuilt for each row from the same ownerInfo, so every row
                // carries the same text. Each missing part still keeps its label, followed by "-".
                var address = string.Empty;
                address = ownerInfo.address;
                if (!string.IsNullOrEmpty(ownerInfo.MooNumber))
                {
                    address += " หมู่ที่ " + ownerInfo.MooNumber;
                }
                else
                {
                    address += " หมู่ที่ -";
                }

                if (!string.IsNullOrEmpty(ownerInfo.SoiName))
                {
                    address += " ซอย" + ownerInfo.SoiName;
                }
                else
                {
                    address += " ซอย-";
                }

                if (!string.IsNullOrEmpty(ownerInfo.RoadName))
                {
                    address += " ถนน" + ownerInfo.RoadName;
                }
                else
                {
                    address += " ถนน-";
                }

                if (!string.IsNullOrEmpty(ownerInfo.tambon_name))
                {
                    address += " ต." + ownerInfo.tambon_name;
                }
                else
                {
                    address += " ต.-";
                }

                if (!string.IsNullOrEmpty(ownerInfo.amphoe_name))
                {
                    address += " อ." + ownerInfo.amphoe_name;
                }
                else
                {
                    address += " อ.-";
                }

                if (!string.IsNullOrEmpty(ownerInfo.province_name))
                {
                    address += " จ." + ownerInfo.province_name;
                }
                else
                {
                    address += " จ.-";
                }

                // The zip code is the only part that is left out entirely when it is empty.
                if (!string.IsNullOrEmpty(ownerInfo.zip_code))
                {
                    address += " " + ownerInfo.zip_code;
                }

                pds.long_address = address;
                // Owners with o_type 1 get their prefix in front of the name; all other types get
                // only first and last name.
                if (ownerInfo.o_type == 1)
                {
                    pds.PersonName = ownerInfo.prefix + ownerInfo.fname + " " + ownerInfo.lname;
                }
                else
                {
                    pds.PersonName = ownerInfo.fname + " " + ownerInfo.lname;
                }

                // The fields from here down come from the PDS3_NEW row, while the name and address
                // come from the owner. Rai, ngan and wah are copied unchanged; the other area and
                // usage numbers pass through convertNumber2String.
                pds.ParcelNumber = $"{s.no}";
                pds.org_name = municipalLong;
                pds.DistrictName = s.dn;
                pds.land_type = s.land_type;
                pds.LaneName = s.ln;
                pds.StreetName = s.sn;
                pds.location = s.location;
                pds.RaiArea = s.rai;
                pds.NganArea = s.yawn;
                pds.WahArea = s.wa;
                pds.AgriculturalArea = reportHelper.convertNumber2String(s.agri);
                pds.living = reportHelper.convertNumber2String(s.living);
                pds.other = reportHelper.convertNumber2String(s.other);
                pds.wasteland = reportHelper.convertNumber2String(s.wasteland);
                pds.mixused = reportHelper.convertNumber2String(s.mixused);
                pds.b_order = reportHelper.convertNumber2String(s.b_order);
                pds.address = s.address;
                pds.b_type = s.b_type;
                pds.BuildingCategory = reportHelper.convertNumber2String(s.b_mat);
                pds.TotalArea = reportHelper.convertNumber2String(s.b_area);
                pds.b_agri = reportHelper.convertNumber2String(s.b_agri);
                pds.b_living = reportHelper.convertNumber2String(s.b_living);
                pds.b_other = reportHelper.convertNumber2String(s.b_other);
                pds.b_waste = reportHelper.convertNumber2String(s.b_waste);
                pds.b_older = reportHelper.convertNumber2String(s.b_age);
                pds.remark = s.remark;
                pds.l_first = s.l_first;
                pds.b_fisrt = s.b_first;
                pdss.Add(pds);
            }

            return pdss;
        }

        /// <summary>
        /// Pages through the year's distinct land-owner ids. For example, skip 100 and take 50 give
        /// groups 101 to 150 in database order. The owner details for those ids are sent back as
        /// JSON.
        /// </summary>
        [Authorize]
        [HttpGet("api/report/pds3p/{annual}/genfile/{skip}/{take}/csv")]
        public ActionResult genPDS3pGenFIle(int annual, int skip, int take)
        {
            var municipal = new Helper.General().getMunicipal();

            var query = _context.PDS3_NEW.Where(x => x.annual == annual).GroupBy(x => x.l_owner_id).Select(x => new { x.Key })
                .Skip(skip).Take(take);

            var query2 =
                _context.OwnerDetailsView
                    .Join(query, owner => owner.owner_id, grp => grp.Key, (a, b) => a);
            // query2 is still a query here; it runs when the response is serialized.
            return Ok(query2);
        }

        /// <summary>
        /// Uses the same paging as the csv endpoint, but writes one PDF per owner, named by owner
        /// id. A later call for the same owner overwrites that owner's file.
        /// </summary>
        [Authorize]
        [HttpGet("api/report/pds3p/{annual}/genfile/{skip}/{take}/pdf")]
        public ActionResult genPDS3pGenFIlePDF(int annual, int skip, int take)
        {
            var municipal = new Helper.General().getMunicipal();

            var query = _context.PDS3_NEW.Where(x => x.annual == annual).GroupBy(x => x.l_owner_id).Select(x => new { x.Key })
                .Skip(skip).Take(take);

            var query2 =
                _context.OwnerDetailsView
                    .Join(query, owner => owner.owner_id, grp => grp.Key, (a, b) => a);

            // Each owner-id group gets its own PDS3PReport built from pdsLists.
            foreach (var grp in query.ToList())
            {
                var report = pdsLists(annual, grp.Key);
                var vReport = new PDS3PReport();
                vReport.DataSource = report;
                var filek = grp.Key.ToString();
                vReport.ExportToPdf($@"{_hostingEnv}/files2/print/{filek}.pdf");
            }

            return Ok();
        }

        /// <summary>
        /// Produces a single PDF holding every requested owner's PDS3 pages, in the order the ids
        /// were sent.
        /// </summary>
        [Authorize]
        [HttpPost("api/report/generate/pds3/pdf/{annual}")]
        public ActionResult generatePDS3FromOidArray([FromBody] RequestOID oids, [FromRoute] int annual)
        {
            var municipal = new Helper.General().getMunicipal();

            PDS3PReport report;
            int i = 0;

            report = new PDS3PReport();
            foreach (var oid in oids.oid)
            {
                var rows = pdsLists(annual, oid);
                // The first owner's report becomes the base document. Each later owner is rendered
                // on its own, and its pages are appended to the base. With three ids, the base
                // holds owner one's pages, then two's, then three's.
                if (i == 0)
                {
                    report.DataSource = rows;
                    report.CreateDocument();
                }
                else
                {
                    var nextReport = new PDS3PReport();
                    nextReport.DataSource = rows;
                    nextReport.CreateDocument();
                    report.ModifyDocument(a => { a.AddPages(nextReport.Pages); });
                }

                i++;
            }


            // A GUID file name keeps concurrent requests from writing over each other's output.
            // The folder is created first in case it does not exist yet.
            var filename = Guid.NewGuid().ToString();
            Directory.CreateDirectory(_hostingEnv + @"/files2/print");
            report.ExportToPdf($@"{_hostingEnv}/files2/print/{filename}.pdf");

            var resultJson = new
            {
                file = $"{filename}.pdf",
            };

            return Ok(resultJson);
        }

        /// <summary>
        /// Mail-merges one letter per requested owner into the pp3.docx template and saves the
        /// result as a new docx.
        /// </summary>
        [Authorize]
        [HttpPost("api/report/generate/letter/docx/{annual}")]
        public ActionResult generateLetterFromOidArray([FromBody] RequestOID oids, [FromRoute] int annual)
        {
            new Helper.General();

            // The template is read from a folder beside the parent of the current working
            // directory, not from the content root where the output goes.
            var templateStream = new FileStream(
                Directory.GetParent(Directory.GetCurrentDirectory()).FullName + @"/template/pds3/pp3.docx",
                FileMode.Open, FileAccess
                    .Read, FileShare.ReadWrite);

            var doc = new WordDocument(templateStream, FormatType.Docx);
            // The template stream is closed once the WordDocument has been built from it.
            templateStream.Close();

            // MailMerge.Execute matches these column names against merge fields in the document.
            // One row is added per owner.
            DataTable table = new DataTable();
            table.Columns.Add("owner_name");
            table.Columns.Add("address");
            table.Columns.Add("district");
            table.Columns.Add("province");
            table.Columns.Add("zipcode");
            table.Columns.Add("remark");
            table.Columns.Add("letter_date");

            foreach (var oid in oids.oid)
            {
                var ownerDetails = _context.OwnerDetailsView.Where(a => a.owner_id == oid).Select(a => a)
                    .FirstOrDefault();

                var remark = string.Empty;

                // Unlike pdsLists, missing moo, soi and road parts are left out entirely here
                // rather than marked with "-".
                var address = ownerDetails.address;
                if (ownerDetails.MooNumber != null && ownerDetails.MooNumber.Equals("") == false)
                {
                    address += " หมู่ที่ " + ownerDetails.MooNumber;
                }

                if (ownerDetails.SoiName != null && ownerDetails.SoiName.Equals("") == false)
                {
                    address += " ซอย" + ownerDetails.SoiName;
                }

                if (ownerDetails.RoadName != null && ownerDetails.RoadName.Equals("") == false)
                {
                    address += " ถนน" + ownerDetails.RoadName;
                }

                DataRow rowItem = table.NewRow();
                rowItem["owner_name"] = $"{ownerDetails.prefix}" + ownerDetails.fname + " " + ownerDetails.lname;
                rowItem["address"] = address;
                rowItem["district"] = $"ตำบล" + ownerDetails.tambon_name;
                rowItem["province"] = $"อำเภอ" + ownerDetails.amphoe_name;
                rowItem["zipcode"] = $"จังหวัด" + ownerDetails.province_name;
                rowItem["letter_date"] = remark;
                rowItem["remark"] = ownerDetails.zip_code;
                table.Rows.Add(rowItem);
            }

            // Runs the merge over all rows at once, so the output holds the merged content for
            // every owner in the table.
            doc.MailMerge.Execute(table);

            var filename = Guid.NewGuid().ToString();
            Directory.CreateDirectory($"{_hostingEnv}/files2/print");
            FileStream outputFileStream = new FileStream(
                $"{_hostingEnv}/files2/print/{filename}.docx",
                FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);

            // The document is closed only after it has been saved, and the stream is flushed and
            // disposed afterwards.
            doc.Save(outputFileStream, FormatType.Docx);

            doc.Close();
            outputFileStream.Flush();
            outputFileStream.Dispose();


            var resultJson = new
            {
                file = $"{filename}.docx"
            };

            return Ok(resultJson);
        }

        /// <summary>
        /// Writes the requested owners' detail rows to an Excel sheet named Owners and returns the
        /// file name.
        /// </summary>
        [Authorize]
        [HttpPost("api/report/generate/pds3/owner/{annual}")]
        public ActionResult generateOwnerFromOidArray([FromBody] RequestOID oids, [FromRoute] int annual)
        {
            new Helper.General();
            List<OwnerDetailsView> lists = new List<OwnerDetailsView>();

            // Rows follow the order of the requested ids, and a repeated id adds its owner again.
            foreach (var oid in oids.oid)
            {
                var ownerDetails = _context.OwnerDetailsView.Where(a => a.owner_id == oid).Select(a => a)
                    .FirstOrDefault();
                lists.Add(ownerDetails);
            }

            var filename = Guid.NewGuid().ToString() + ".xlsx";
            Directory.CreateDirectory(_hostingEnv + @"/files2/print");
            var path = new FileInfo($@"{_hostingEnv}/files2/print/{filename}");

            using (var excelPackage = new ExcelPackage(path))
            {
                var worksheet = excelPackage.Workbook.Worksheets.Add("Owners");
                // With the header flag set, the first row holds the property names of
                // OwnerDetailsView, and each owner takes one row below it.
                worksheet.Cells.LoadFromCollection(lists, true);
                excelPackage.Save();
            }

            var resultJson = new
            {
                file = filename
            };
            return Ok(resultJson);
        }

        /// <summary>
        /// Rebuilds the year's PDS3_NEW rows for every parcel tied to one owner and returns those
        /// parcels.
        /// </summary>
        [Authorize]
        [HttpPost("api/pds3/createNewPDS3/{oid}/{year}")]
        public ActionResult createPDS3FromOID(int oid, int year)
        {
            // The owner's parcels by land ownership are taken only from LandOwner rows with
            // line_no 1, joined to the lands of the given year.
            var lidandlot = _context.LandOwner
                .Where(x => x.owner_id == oid).Where(x => x.line_no == 1)
                .Join(_context.Land, land => land.lid, land2 => land2.lid, (lands, land2) => new {lands, land2})
                .Where(x => x.land2.annual == year)
                .Select(x => new { x.land2.lid, x.land2.dn, x.land2.l_type })
                .AsNoTracking()
                .ToList();


            // Adds the parcels on which the owner has a building this year, found by joining each
            // building's ref_lid to Land.
            var building = _context.Building
                .Where(x => x.oid == oid)
                .Where(x => x.annual == year)
                .Join(_context.Land, building => building.ref_lid, land => land.lid,
                    (building, land) => new { land.lid, land.dn, land.l_type })
                .AsNoTracking()
                .ToList();

            // Both lists use the same anonymous shape, so Union drops duplicates by value. A
            // parcel that the owner both owns and builds on appears once.
            var result = lidandlot.Union(building).ToList();

            var helper = new ReportHelper();

            // เพิ่มรายการ PDSม.5/2 หากยังไม่มีรายการใน ปีนี้
            if (_context.PDS3Management.Where(x => x.annual == year).AsNoTracking().OrderByDescending(x => x.PdsNumber)
                .Select(s => s).Count() <= 0)
            {
                // A management record for the year is created only when none exists, so that the
                // year has a record before the last PDS3 number is read.
                var report = new PDS3Management();

                var no = _context.PDS3Management.Where(x => x.annual == year).Select(s => s.create_no);

                if (no.Count() > 0)
                {
                    if (no.Max() == 0)
                    {
                        report.create_no = 1;
                        report.annual = year;
                    }
                    else
                    {
                        report.annual = year;
                        report.create_no = no.Max() + 1;
                    }
                }
                else
                {
                    report.create_no = 1;
                    report.annual = year;
                }

                report.create_at = DateTime.Now;
                _context.PDS3Management.Add(report);
                _context.SaveChanges();
            }

            // Every row recreated below is given this one number.
            var lastpds3no = reportHelper.getLastPDS3Number(year);


            // Removes all of this owner's current rows for the year first.
            var notNewPDS3 = _context.PDS3_NEW.AsNoTracking().Where(x => x.annual == year).Where(x => x.l_owner_id == oid)
                .Select(s => s).AsNoTracking().ToList();
            _context.BulkDelete(notNewPDS3);

            // Then removes every row of the year for each collected parcel, including rows listed
            // under other land owners. This way no parcel keeps stale rows.
            foreach (var parcel in result)
            {
                var newpds3 = _context.PDS3_NEW.AsNoTracking().Where(x => x.annual == year)
                    .Where(x => x.lid == parcel.lid).Select(s => s).AsNoTracking().ToList();
                _context.BulkDelete(newpds3);
            }

            // Each parcel's rows are recreated only after all deletions have finished.
            foreach (var parcel in result)
            {
                helper.createPDS3Bylid(year, lastpds3no, parcel.lid);
            }

            // Returns the collected parcels (lid, dn, l_type), not the newly created rows.
            return Ok(result);
        }
    }
}
