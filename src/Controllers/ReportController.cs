/*
 * Serves report endpoints built on the PDS3_NEW rows. It returns those rows as JSON, renders them
 * through report classes into PDF or XLSX streams, searches owners who appear in the current
 * year's rows, deletes and rebuilds a parcel's rows, and mail-merges a Word letter template for
 * one owner. Every report read filters on flag 0. Several endpoints share generatePDS3P, which
 * turns one owner's land and building rows for a year into ParcelOwner lines carrying the owner's
 * composed address and name.
 */
using DevExpress.XtraPrinting;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using LTax4.reports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using System;
using Syncfusion.Pdf;
using Syncfusion.DocIORenderer;

namespace LTax4.Controllers
{
    /// <summary>
    /// Every action needs an authenticated caller because of Authorize, and each action declares an
    /// absolute route, so there is no controller-level prefix.
    /// </summary>
    [ApiController]
    [Authorize]
    public class ReportController : ControllerBase
    {
        /// <summary>
        /// Request-scoped context used by every action for both queries and writes.
        /// </summary>
        private readonly DatabaseContext db;
        /// <summary>
        /// Created per controller instance; supplies the PDS3 rebuild, the usage-price
        /// recalculation and the number-to-text conversion used when mapping rows.
        /// </summary>
        private ReportHelper helper;
        /// <summary>
        /// Content root path captured at construction.
        /// </summary>
        private string _hostingEnv;

        public ReportController(DatabaseContext context, Microsoft.AspNetCore.Hosting.IHostingEnvironment env)
        {
            db = context;
            helper = new ReportHelper();
            _hostingEnv = env.ContentRootPath;
        }

        [HttpGet]
        [Route("/api/report/pds3/json/{create_no}")]
        public IEnumerable<PDS3_NEW> getJSON(int create_no)
        {
            // Returns the query itself, so it is run when the response is serialized, not inside
            // this method.
            return db.PDS3_NEW.Where(m => m.pds_no == create_no && m.flag == 0).AsNoTracking().Select(p => p);
        }

        [HttpGet]
        [Route("/api/report/pds3/pdf/{create_no}")]
        public ActionResult getPDF(int create_no)
        {
            var query = db.PDS3_NEW.Where(m => m.pds_no == create_no && m.flag == 0).AsNoTracking().Select(p => p);
            var report = new LTax4.reports.pds3Report();
            // ToList runs the query here so the report binds to a materialized list.
            report.DataSource = query.ToList();
            var memStream = new MemoryStream();
            report.ExportToPdf(memStream);
            // Rewinds the stream after export; without this FileStreamResult would start reading
            // at the end and send an empty body.
            memStream.Position = 0;
            return new FileStreamResult(memStream, "application/pdf");
        }

        [HttpGet]
        [Route("/api/report/pds3/xls/{create_no}")]
        public ActionResult getXls(int create_no)
        {
            var query = db.PDS3_NEW.Where(m => m.pds_no == create_no && m.flag == 0).AsNoTracking().Select(p => p);
            var report = new LTax4.reports.pds3Report();
            report.DataSource = query.ToList();
            var memStream = new MemoryStream();
            // Same pds3Report layout as the PDF endpoint, exported as an Excel workbook instead.
            report.ExportToXlsx(memStream);
            memStream.Position = 0;
            return new FileStreamResult(memStream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }

        [HttpGet]
        [Route("/api/report/pds3p/{annual}/{owner_id}")]
        public ActionResult createPDS3PByOwnerID(int owner_id, int annual)
        {
            // The route lists annual before owner_id, but binding is by name, so the parameter
            // order in the signature does not matter.
            List<ParcelOwner> list = generatePDS3P(annual, owner_id);
            PDS3PReport report = new PDS3PReport();
            report.DataSource = list;
            var memStream = new MemoryStream();
            report.ExportToPdf(memStream);
            memStream.Position = 0;
            return new FileStreamResult(memStream, "application/pdf");
        }

        [HttpGet]
        [Route("/api/report/pds3p/json/{annual}/{owner_id}")]
        public ActionResult createPDS3PByOwnerIDJson(int owner_id, int annual)
        {
            List<ParcelOwner> list = generatePDS3P(annual, owner_id);

            // Returns the same ParcelOwner lines the PDF endpoint renders, for checking the data
            // without the report.
            return Ok(list);
        }

        [HttpGet]
        [Route("/api/report/search/pds3p/json/search/{search}")]
        public ActionResult getPDS3OwnerDJson(string search)
        {
            General gen = new General();
            // Restricts the search to owners appearing in rows for the year returned by
            // getCurrentYear.
            var year = gen.getCurrentYear();

            // Land owner ids and, below, building owner ids are each loaded into memory with
            // ToList before they are combined.
            var lquery = db.PDS3_NEW.Where(m => m.annual == year).Where(m => m.flag == 0).Select(p => new
            {
                owner_id = p.l_owner_id
            }).ToList();

            var bquery = db.PDS3_NEW.Where(m => m.annual == year).Where(m => m.flag == 0).Select(p => new
            {
                owner_id = p.b_owner_id
            }).ToList();

            // Concat keeps duplicates, so GroupBy plus First reduces the list to one entry per
            // owner id; an owner with land ids 5 and 5 and building id 5 becomes a single entry 5.
            var squery = lquery.Concat(bquery).GroupBy(p => p.owner_id).Select(p => p.First());

            // AsEnumerable loads the owner view rows and performs the join in memory against the
            // distinct ids. oNo is a constant 0 on every result.
            var query = db.OwnerDetailsView.AsEnumerable().Join(squery,
                x => x.owner_id,
                y => y.owner_id,
                (x, y) => new
                {
                    x.owner_id,
                    x.codept4,
                    x.pop_id,
                    x.prefix,
                    x.fname,
                    x.lname,
                    x.address,
                    VillageNumber = x.MooNumber,
                    LaneName = x.SoiName,
                    x.RoadName,
                    x.tambon_name,
                    x.amphoe_name,
                    x.province_name,
                    x.zip_code,
                    oNo = 0
                });

            // A term containing a space is split on spaces, and the first two pieces are matched
            // against first and last name: "Somchai Jai" keeps owners whose fname contains
            // "Somchai" and whose lname contains "Jai".
            if (search.Contains(" "))
            {
                var input = search.Split(" ").ToList();

                query = query.Where(p => p.fname.Contains(input[0]) && p.lname.Contains(input[1]));
            }
            else if (!search.Equals("_"))
            {
                query = query.Where(p => p.fname.StartsWith(search));
            }

            if (query != null)
                query = query.OrderBy(p => p.codept4);

            return Ok(query);
        }

        [HttpDelete]
        [Route("/api/report/pds3/{id}")]
        public ActionResult delById(int id)
        {
            // The row with this id serves only as a key; the delete below removes every row
            // sharing its lid and pds_no, not just this row.
            var pds = db.PDS3_NEW.Where(m => m.id == id).FirstOrDefault();
            if (pds == null)
                return NotFound();
            var delete = db.PDS3_NEW.Where(m => m.lid == pds.lid && m.pds_no == pds.pds_no);

            db.BulkDelete(delete);

            return Ok();
        }

        [HttpGet]
        [Route("/api/report/pds3p/xls/{annual}")]
        public ActionResult getJSONPXls([FromRoute] int annual)
        {
            var report = new PDS3Name();
            // Collects the land and building owner ids from the year's flag-0 rows.
            var pds = db.PDS3_NEW.Where(p => p.flag == 0).Where(p => p.annual == annual)
                    .Select(p => new {
                        lid = p.l_owner_id,
                        bid = p.b_owner_id
                    });

            var nameLand = pds.Select(p => p.lid).Distinct();
            var nameBuild = pds.Select(p => p.bid).Distinct();

            // Union merges the two distinct id sets, and ToList materializes them so the Contains
            // below works against a local list.
            var ownerUnion = nameLand.Union(nameBuild).ToList();
            var owners = db.OwnerDetailsView.Where(p => ownerUnion.Contains(p.owner_id)).Select(p => p);

            // The PDS3Name report is bound to the owner view rows themselves, one per owner, not
            // to parcel lines.
            report.DataSource = owners.AsNoTracking().ToList();

            var memStream = new MemoryStream();
            report.ExportToXlsx(memStream);
            memStream.Position = 0;
            return new FileStreamResult(memStream, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
        }

        [HttpGet]
        [Route("/api/report/pds3p/pdf/{annual}")]
        public ActionResult getPDS3P_PDF([FromRoute] int annual)
        {
            string org_name = new General().getMunicipal();

            var pds = db.PDS3_NEW.Where(p => p.flag == 0).Where(p => p.annual == annual)
                    .Select(p => new {
                        lid = p.l_owner_id,
                        bid = p.b_owner_id
                    });

            var nameLand = pds.Select(p => p.lid).Distinct();
            var nameBuild = pds.Select(p => p.bid).Distinct();

            var ownerUnion = nameLand.Union(nameBuild).ToList();
            var owners = db.OwnerDetailsView.Where(p => ownerUnion.Contains(p.owner_id)).Select(p => p);
            var list = new List<ParcelOwner>();

            // Runs generatePDS3P once per owner, so the database is queried again for every owner,
            // and all the lines end up in one report.
            foreach (var item in owners.ToList())
            {
                var second = generatePDS3P(annual, item.owner_id);
                list.AddRange(second);
            }

            var report = new LTax4.reports.PDS3PReport();
            report.DataSource = list;

            var memStream = new MemoryStream();
            report.ExportToPdf(memStream);
            memStream.Position = 0;
            return new FileStreamResult(memStream, "application/pdf");
        }

        [HttpPost]
        [Route("/api/report/pds3/update/{year}/{lid}")]
        public ActionResult updatePDS3(int year, int lid)
        {
            int owner;
            // ลบของเก่าออกก่อน
            var delete = db.PDS3_NEW.AsNoTracking().Where(p => p.annual == year)
                .Where(p => p.lid == lid)
                .Select(p => p).ToList();

            db.BulkDelete(delete);

            #region สร้างปีใหม่

            // สร้างของใหม่
            var pds = db.PDS3Management.Where(p => p.annual == year).OrderByDescending(p =>p.PdsNumber).Select(p=>p);

            // With more than one management row for the year, the parcel is rebuilt under the
            // highest PdsNumber. With zero or one row, a new management row is created first.
            if (pds.Count() > 1)
            {
                var select = pds.FirstOrDefault();
                helper.createPDS3Bylid(year, select.PdsNumber, lid);
            }
            else
            {
                var m = new PDS3Management();
                var list = db.PDS3Management.Where(p => p.annual == year).Select(p => p.create_no);
                // create_no is one more than the year's current maximum, or 1 when none exist:
                // existing values 1 and 3 give 4, and a maximum of 0 gives 1.
                if (list.Count() > 0)
                {
                    if (list.Max() == 0)
                    {
                        m.create_no = 1;
                        m.annual = year;
                    }
                    else
                    {
                        m.annual = year;
                        m.create_no = list.Max() + 1;
                    }

                }
                else
                {
                    m.create_no = 1;
                    m.annual = year;
                }
                m.create_at = DateTime.Now;
                db.PDS3Management.Add(m);
                // SaveChanges runs before the helper call, so the saved row's PdsNumber is the one
                // passed on.
                db.SaveChanges();
                helper.createPDS3Bylid(year, m.PdsNumber, lid);
            }

            #endregion สร้างปีใหม่
            
            owner = db.Land.Where(p => p.lid == lid).Join(db.LandOwner, 
                x => x.lid,
                xx => xx.lid,
                (x, xx) => new
                {
                    x, xx
                })
                .Where(p=>p.xx.line_no==1)
                .Select(p=>p.xx.owner_id)
                .FirstOrDefault();

            // Recalculation covers all of that owner's flag-0 rows for the year, as land owner or
            // building owner, not just the rebuilt parcel.
            var land = db.PDS3_NEW.Where(p => p.flag == 0)
                    .Where(p => p.annual == year)
                    .Where(p => p.l_owner_id == owner || p.b_owner_id == owner)
                    .Select(p => p);

            helper.calUsedPrice17(land.ToList());
            return Ok();
        }

        #region Utilities
        /// <summary>
        /// เช็คว่าเจ้าของมี 17 หรือยัง
        /// </summary>
        [HttpGet]
        [Route("/api/report/pds3/check/{year}/{owner_id}")]
        public ActionResult checkOwnerHavePDS3([FromRoute] int year, int owner_id)
        {
            // Returns 200 when the owner has at least one flag-0 row for the year as land or
            // building owner, and 404 otherwise.
            var result = db.PDS3_NEW.Where(p => p.annual == year).Where(p => p.flag == 0)
                  .Where(p => p.l_owner_id == owner_id || p.b_owner_id == owner_id).Count();
            if (result > 0)
            {
                return Ok();
            }
            else
            {
                return NotFound();
            }
        }

        /// <summary>
        /// Builds one ParcelOwner per row: the rows where the owner holds the land, plus the rows
        /// where the owner holds only the building. Owner fields such as name and address are
        /// repeated on every line.
        /// </summary>
        private List<ParcelOwner> generatePDS3P(int annual, int owner_id)
        {
            string org_name = new General().getMunicipalLong();
            OwnerDetailsView owner;
            owner = db.OwnerDetailsView.Where(p => p.owner_id == owner_id).Select(p => p).AsNoTracking().FirstOrDefault();

            var list = new List<ParcelOwner>();
            // AsNoTracking makes these land rows detached copies, so the owner-id assignment on
            // the next line changes only the objects in memory.
            var lquery = db.PDS3_NEW.Where(p => p.annual == annual).Where(p => p.flag == 0).Where(p => p.l_owner_id == owner.owner_id).Select(p => p).AsNoTracking().ToList();
            lquery.Where(p => p.l_owner_id == 0).ToList().ForEach(x => x.l_owner_id = owner.owner_id);

            // Building-only rows exclude any row where the same owner also holds the land, so such
            // a row appears once, through the land query.
            var bquery = db.PDS3_NEW.Where(p => p.annual == annual).Where(p => p.b_owner_id == owner.owner_id && p.l_owner_id != owner.owner_id).Where(p => p.flag == 0).Select(p => p);

            // Building fields are zeroed on the loaded building-only rows. Nothing in this method
            // saves these changes.
            bquery.ToList().ForEach(p =>
            {
                p.b_age = 0;
                p.b_agri = 0;
                p.b_area = 0;
                p.b_living = 0;
                p.b_mat = "0";
                p.b_order = 0;
                p.b_other = 0;
                p.b_type = "0";
                p.b_waste = 0;
            });

            // A row's line gets land values such as rai, ngan and wa and the land usage figures,
            // plus building values converted to text by the helper.
            foreach (var item in lquery.Union(bquery).ToList())
            {
                var p = new ParcelOwner();
                p.owern_id = owner.owner_id.ToString();
                string long_address = string.Empty;

                // The address is built from the owner's base address, with each non-empty part
                // appended after a Thai label. For example, address "12", Moo "3" and province "X"
                // give "12 หมู่ที่ 3 จังหวัดX"; the zip code is appended with a space and no
                // label.
                long_address = owner.address;

                if (!string.IsNullOrEmpty(owner.MooNumber))
                {
                    long_address += " หมู่ที่ " + owner.MooNumber;
                }
                else
                {
                    long_address += "";
                }

                if (!string.IsNullOrEmpty(owner.SoiName))
                {
                    long_address += " ซอย" + owner.SoiName;
                }
                else
                {
                    long_address += "";
                }

                if (!string.IsNullOrEmpty(owner.RoadName))
                {
                    long_address += " ถนน" + owner.RoadName;
                }
                else
                {
                    long_address += "";
                }

                if (!string.IsNullOrEmpty(owner.tambon_name))
                {
                    long_address += " ตำบล/แขวง" + owner.tambon_name;
                }
                else
                {
                    long_address += "";
                }

                if (!string.IsNullOrEmpty(owner.amphoe_name))
                {
                    long_address += " อำเภอ/เขต" + owner.amphoe_name;
                }
                else
                {
                    long_address += "";
                }

                if (!string.IsNullOrEmpty(owner.province_name))
                {
                    long_address += " จังหวัด" + owner.province_name;
                }
                else
                {
                    long_address += "";
                }

                if (!string.IsNullOrEmpty(owner.zip_code))
                {
                    long_address += " " + owner.zip_code;
                }

                p.long_address = long_address;


                // ชื่อนามสกุล
                if (owner.o_type == 1)
                {
                    p.PersonName = owner.prefix + owner.fname + " " + owner.lname;
                }
                else
                {
                    p.PersonName = owner.fname + " " + owner.lname;
                }

                p.ParcelNumber = item.no.ToString();
                p.org_name = org_name;
                p.DistrictName = item.dn;
                p.land_type = item.land_type;
                p.LaneName = item.ln;
                p.StreetName = item.sn;
                p.location = item.location;

                // The area is kept in its three Thai units (rai, ngan, wa) as stored, not
                // converted to one unit.
                p.RaiArea = item.rai;
                p.NganArea = item.yawn;
                p.WahArea = item.wa;

                p.AgriculturalArea = helper.convertNumber2String(item.agri);
                p.living = helper.convertNumber2String(item.living);
                p.other = helper.convertNumber2String(item.other);
                p.wasteland = helper.convertNumber2String(item.wasteland);
                p.mixused = helper.convertNumber2String(item.mixused);

                p.b_order = helper.convertNumber2String(item.b_order);
                p.address = item.address;
                p.b_type = item.b_type;
                p.BuildingCategory = helper.convertNumber2String(item.b_mat);
                p.TotalArea = helper.convertNumber2String(item.b_area);

                p.b_agri = helper.convertNumber2String(item.b_agri);
                p.b_living = helper.convertNumber2String(item.b_living);
                p.b_other = helper.convertNumber2String(item.b_other);
                p.b_waste = helper.convertNumber2String(item.b_waste);
                p.b_older = helper.convertNumber2String(item.b_age);

                p.remark = item.remark;
                p.l_first = item.l_first;
                // The property spelled b_fisrt receives the row's b_first value.
                p.b_fisrt = item.b_first;

                list.Add(p);
            }

            return list;
        }
        #endregion Utilitlies

        [HttpGet]
        [Route("/api/report/letter/{type}/{annual}/{owner_id}")]
        public ActionResult getLetterPDF(int owner_id, string type)
        {
            // The template is read from the parent of the process's current directory, not from
            // the content root stored in the constructor. FileShare.ReadWrite lets other processes
            // keep the file open.
            FileStream fstream = new FileStream(Directory.GetParent(Directory.GetCurrentDirectory()).FullName + @"/ตัวอย่างแบบจดหมายแจ้งห้องแถว.docx", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            WordDocument doc = new WordDocument(fstream, FormatType.Docx);
            // The stream is closed right after loading, so the document is used from memory from
            // here on.
            fstream.Close();

            var query = db.OwnerDetailsView.Where(p => p.owner_id == owner_id).Select(p => p);
            var owner = query.FirstOrDefault();
            string address = owner.address;

            // Only Moo, Soi and Road are appended to the address; the sub-district, district and
            // province go into their own merge fields.
            if (owner.MooNumber != null && !owner.MooNumber.Equals(String.Empty))
            {
                address += " หมู่ที่ " + owner.MooNumber;
            }

            if (owner.SoiName != null && !owner.SoiName.Equals(String.Empty))
            {
                address += " ซอย " + owner.SoiName;
            }

            if (owner.RoadName != null && !owner.RoadName.Equals(String.Empty))
            {
                address += " ถนน" + owner.RoadName;
            }

            // The column names are the merge field names the template is filled by. The single row
            // makes the mail merge produce one letter.
            DataTable table = new DataTable();
            table.Columns.Add("Taxpayer");
            table.Columns.Add("Address");
            table.Columns.Add("Tambon");
            table.Columns.Add("Province");
            table.Columns.Add("Year");
            table.Columns.Add("ZipCode");


            DataRow row = table.NewRow();
            row["Taxpayer"] = owner.prefix + owner.fname + " " + owner.lname;
            row["Address"] = address;
            row["Tambon"] = "ตำบล" + owner.tambon_name;
            row["Province"] = "อำเภอ" + owner.amphoe_name;
            // The Year column receives the province text.
            row["Year"] = "จังหวัด" + owner.province_name;
            row["ZipCode"] = owner.zip_code;

            table.Rows.Add(row);

            doc.MailMerge.Execute(table);

            var memStream = new MemoryStream();


            // Any type other than "pdf" returns the merged Word document instead of a PDF.
            if (type == "pdf")
            {
                DocIORenderer render = new DocIORenderer();
                // Embedding the fonts keeps the Thai text rendered in the PDF without relying on
                // fonts installed on the reader's machine.
                render.Settings.EmbedFonts = true;
                PdfDocument pdf = render.ConvertToPDF(doc);

                render.Dispose();
                doc.Dispose();

                // The PDF is saved after the renderer and Word document are disposed, since the
                // converted PdfDocument stands on its own.
                pdf.Save(memStream);
                pdf.Close();

                memStream.Position = 0;
                return new FileStreamResult(memStream, "application/pdf");
            }
            else
            {
                doc.Save(memStream, FormatType.Docx);
                memStream.Position = 0;
                doc.Close();
                // Only the Word branch sets a download name, made from the owner id: owner 42
                // gives "letter42.docx".
                return new FileStreamResult(memStream, "application/vnd.openxmlformats-officedocument.wordprocessingml.document") { FileDownloadName = "letter" + owner_id.ToString() + ".docx" };
            }
        }
    }
}
