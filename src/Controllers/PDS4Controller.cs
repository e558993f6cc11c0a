/*
 * Serves the PDS4 condominium-room register over HTTP. It snapshots a year's condo rooms into
 * PDS4_NEW rows, serves those rows as JSON, and renders them through report classes to PDF or
 * Excel. CreatePDSTable adds a PDS4Management record with the next create_no for the year, then
 * InsertDataPDS3P builds one PDS4_NEW row per eligible room from Condo, CondoRoom, CondoLand,
 * CondoOwner and Districts and bulk inserts them. updatePDS4 rebuilds or creates a single room's
 * row with nearly the same field rules. Read endpoints filter by pds_no or annual and join
 * OwnerDetailsView for owner names, and the generate endpoints write files under the content
 * root's Reports folder and return only the file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mime;
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using OfficeOpenXml;
using DevExpress.XtraPrinting;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using LTax4.reports;
using Z.EntityFramework.Extensions;

namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class PDS4Controller : ControllerBase
    {

        /// <summary>
        /// AutoMapper profile that maps PDS4_NEW to the PDS4 report row by matching member names.
        /// Every _mapper.Map&lt;PDS4&gt; call in this controller relies on it, and each caller
        /// fills extra fields such as org_name and o_name after mapping.
        /// </summary>
        public class MappingEntity : Profile
        {
            public MappingEntity()
            {
                CreateMap<PDS4_NEW, PDS4>();

            }
        }

        IMapper _mapper;
        private DatabaseContext _context;
        private ReportHelper helper;
        /// <summary>
        /// Content root of the host, used as the base for the Reports folder that the generate
        /// endpoints write to.
        /// </summary>
        private string _hostingPath;

        public PDS4Controller(
            DatabaseContext context,
            IMapper mapper,
            IHostingEnvironment env
        )
        {
            _context = context;
            helper = new ReportHelper();
            _mapper = mapper;
            this._hostingPath = env.ContentRootPath;
        }


        /// <summary>
        /// Starts a new register run for a year: it records a PDS4Management entry, then fills
        /// PDS4_NEW rows for it. Each call creates another run, so repeated calls for one year
        /// leave several runs side by side, told apart by create_no.
        /// </summary>
        [HttpPost("/api/report/pds4/{year}")]
        public ActionResult CreatePDSTable(int year)
        {
            var desc = new PDS4Management()
            {
                annual = year
            };


            // create_no counts up within the year and is one above the year's highest. Existing
            // values 1, 2 and 5 give 6, while no rows or a highest of 0 give 1. Count and Max each
            // run their own query.
            var pds_max = _context.PDS4Management.Where(m => m.annual == year)
                    .Select(m => m.create_no);

            if (pds_max.Count() > 0)
            {
                if (pds_max.Max() == 0)
                {
                    desc.create_no = 1;
                }
                else
                {
                    desc.create_no = pds_max.Max() + 1;
                }
            }
            else
            {
                desc.create_no = 1;
            }
            desc.create_at = DateTime.Now;
            _context.PDS4Management.Add(desc);
            // Saved before the rows are built, so the pds_no read from desc afterwards is the
            // value held after saving, and every inserted row carries it.
            _context.SaveChanges();

            this.InsertDataPDS3P(year, desc.pds_no);

            return Ok();
        }




        /// <summary>
        /// Builds one PDS4_NEW row per room of every condo in the given year and inserts them all
        /// in one bulk call at the end, so nothing is written if the loops throw. Each district,
        /// land, room-list and owner lookup is a separate query issued inside the loops.
        /// </summary>
        private void InsertDataPDS3P(int annual, int pds_no)
        {
            var condos = _context.Condo.Where(m => m.annual == annual);

            var districts = _context.Districts;
            var condo_land = _context.CondoLand;
            var condo_room = _context.CondoRoom;
            var condoOwner = _context.CondoOwner;

            // The row counter is shared across all condos of the run, so numbering continues from
            // one condo to the next: two condos with three and two rooms give rows 1 to 5.
            int num = 1;
            var array = new List<PDS4_NEW>();
            foreach (var t in condos.ToList())
            {
                var district = (from c in districts
                                  where c.district_code == t.tambon_id
                                  select c).FirstOrDefault();
                // Only the first land record of the condo is used. Its DocumentNumber and
                // SerialNumber go into DisplayName and SurName, and without one those fields stay
                // unset.
                var condoLand = (from c in condo_land
                                 where c.CondoDistrictId == t.cdid
                                 select c).FirstOrDefault();
                // Rooms belonging to condos with cdid 131, 113 or 115 are skipped, so those condos
                // add no rows.
                var condorooms = (from c in condo_room
                                  where (c.cdid != 131 && c.cdid != 113 && c.cdid != 115)
                                  where c.cdid == t.cdid
                                  select c);
                foreach (var m in condorooms.ToList())
                {
                    // Only the first owner record found for the room is used. Rooms without one
                    // are still inserted, with owner_id left unset.
                    var roomOwner = (from c in condoOwner
                                        where c.cdr_id == m.cdrid
                                        select c).FirstOrDefault();
                    PDS4_NEW item = new PDS4_NEW();
                    item.annual = annual;
                    item.ref_cdr_id = m.cdrid;
                    // The condo name and the building name are concatenated with no separator.
                    item.condo_name = t.cd_name + t.bld_name;
                    item.reg_no = t.reg_no;
                    item.pds_no = pds_no;
                    item.no = num++;
                    if (condoLand != null)
                    {
                        item.DisplayName = condoLand.DocumentNumber;
                        item.SurName = condoLand.SerialNumber;
                    }

                    item.condo_no = m.address;
                    item.total_area = m.total_area;

                    if (district != null)
                    {
                        item.tambon = district.district;
                        item.amphoe = district.amphoe;
                    }

                    if (roomOwner != null)
                    {
                        item.owner_id = roomOwner.owner_id;
                    }

                    // A remark is set only for use_type 2 with main_building 1 or 3, and all other
                    // rooms get none.
                    if (m.use_type == 2 && m.main_building == 1)
                    {
                        item.remark = "ใช้เป็นทีพักอาศัย สถานที่ประกอบการ";
                    }
                    else if (m.use_type == 2 && m.main_building == 3)
                    {
                        item.remark = "ใช้เป็นที่พักอาศัย สถานที่ประกอบการ โรงแรม";
                    }

                    // use_type decides the area column and the type codes. Type 2 puts the area in
                    // living with used_type 2 and real_used_type 2, or 7 when main_building is 3.
                    // Type 3 puts it in other with both codes 3. Type 4 sets both codes to 4 and
                    // no area column. Any other use_type leaves all of these unset.
                    if (m.use_type == 2)
                    {
                        item.real_used_type = 2;
                        if (m.main_building == 1)
                        {
                            item.real_used_type = 2;
                        }
                        else if (m.main_building == 3 )
                        {
                            item.real_used_type = 7;
                        }
                        item.living = item.total_area;
                        item.used_type = 2;
                    }

                    if (m.use_type == 3)
                    {
                        item.other = item.total_area;
                        item.used_type = 3;
                        item.real_used_type = 3;
                    }

                    if (m.use_type == 4)
                    {
                        item.used_type = 4;
                        item.real_used_type = 4;
                    }
                    array.Add(item);
                }
            }
            // One bulk insert covers the whole run, and a year with no condos inserts an empty
            // list.
            _context.BulkInsert(array);
        }

        /// <summary>
        /// Removes every PDS4_NEW row carrying this pds_no in one bulk statement, and leaves the
        /// PDS4Management record in place.
        /// </summary>
        [HttpDelete("/api/report/pds4/{id}")]
        public ActionResult delById(int id)
        {

            var rows = _context.PDS4_NEW.Where(m => m.pds_no == id);
            _context.BulkDelete(rows);
            return Ok();
        }

        [HttpGet("/api/report/pds4/json/{create_no}")]
        public IEnumerable<PDS4_NEW> getJSON(int create_no)
        {
            // Rows whose flag_pds4 is not 0 are left out. The rows are read without tracking
            // because they are only serialized.
            return _context.PDS4_NEW.Where(m => m.pds_no == create_no).Where(m => m.flag_pds4 == 0).Select(m => m).AsNoTracking();
        }

        /// <summary>
        /// Get pdf file (แบบ ภ.บ.ท 4)
        /// </summary>
        /// <param name="create_no">PDS4Management-ID</param>
        /// <returns>PDF file</returns>
        [HttpGet("/api/report/pds4/pdf/{create_no}")]
        public ActionResult getPDF(int create_no)
        {

            // Uses the same selection as getJSON. Each row is mapped to PDS4 and stamped with the
            // municipality name before being bound to the report.
            var record = _context.PDS4_NEW.Where(m => m.pds_no == create_no).Where(m => m.flag_pds4 == 0).Select(m => m);
            var reports = new List<PDS4>();
            var municipal = new General().getMunicipal();

            foreach (var s in record)
            {
                var rr = _mapper.Map<PDS4>(s);
                rr.org_name = municipal;
                reports.Add(rr);
            }
            var xtr = new PDS4Report();
            xtr.DataSource = reports.ToList();
           
            MemoryStream ms = new MemoryStream();
            xtr.ExportToPdf(ms);
            // The stream is rewound after export so the response reads the PDF from its start.
            // FileStreamResult disposes the stream once the response is written.
            ms.Position = 0;
            return new FileStreamResult(ms, MediaTypeNames.Application.Pdf);
        }


        /// <summary>
        /// Get excel file
        /// </summary>
        /// <param name="create_no">PDS4Management-ID</param>
        /// <returns>Excel file</returns>
        [HttpGet("/api/report/pds4/xls/{create_no}")]
        public ActionResult getXLS(int create_no)
        {

            var record = _context.PDS4_NEW.Where(m => m.pds_no == create_no).Where(m => m.flag_pds4 == 0).Select(m => m);
            var reports = new List<PDS4>();
            var municipal = new General().getMunicipal();

            foreach (var s in record)
            {
                var rr = _mapper.Map<PDS4>(s);
                rr.org_name = municipal;
                reports.Add(rr);
            }
            var xtr = new PDS4Report();
            xtr.DataSource = reports.ToList();

            MemoryStream ms = new MemoryStream();
            // The data is the same as in getPDF, exported as XLSX and sent as a generic binary
            // type.
            xtr.ExportToXlsx(ms);
            ms.Position = 0;
            return new FileStreamResult(ms, MediaTypeNames.Application.Octet);
        }


        /// <summary>
        /// Search PDS4 owners
        /// </summary>
        /// <param name="search">fname or lname</param>
        [HttpGet("/api/report/search/pds4p/json/search/{search}")]
        public ActionResult getPDS4OwnerDJson(string search, string tambon_id)
        {


            var ar = _context.PDS4_NEW;
            var ov = _context.OwnerDetailsView;

            // Owners are those joined to any PDS4_NEW row of any year. Distinct collapses an owner
            // who holds several rooms into one result.
            var result = ar.Join(ov, c => c.owner_id, d => d.owner_id, (c, d) => d).AsNoTracking().Distinct();

            // A hyphen splits the term into first-name and last-name parts matched by substring,
            // so "ab-cd" keeps owners whose fname contains "ab" and lname contains "cd", and any
            // part after the second is ignored. The literal text "null" returns every owner
            // unfiltered.
            if (search.Contains("-"))
            {
                var names = search.Split("-").ToList();
                result = result.Where(a => a.fname.Contains(names[0]) && a.lname.Contains(names[1]));
            }
            else if (!search.Equals("null"))
            {
                result = result.Where(a => a.fname.Contains(search)).Distinct();
            }


            return Ok(result);
        }


        /// <summary>
        /// Generate file for PDS4 (ภ.บ.ท.)
        /// </summary>
        /// <param name="annual">Generate PDF</param>
        [HttpGet("/api/report/pds4p/{annual}/genfile")]
        public ActionResult genPDS4(int annual)
        {
            var municipal = new General().getMunicipal();

            var ar = _context.PDS4_NEW;
            var ov = _context.OwnerDetailsView;
            // Groups the year's rows by owner so each owner id appears once, then joins
            // OwnerDetailsView to return the owner records for that year.
            var result = (

               from c in ar
               where c.annual == annual
               group c by c.owner_id into g
               select new { Key = g.Key }
            );

            var data = (
                from c in ov
                join d in result on c.owner_id equals d.Key
                select c
                );
            return Ok(data);
        }

        /// <summary>
        /// Generate CSV (PDS4)
        /// </summary>
        /// <param name="annual"></param>
        [Produces("text/csv")]
        [HttpGet("/api/report/pds4p/{annual}/genfile/csv")]
        public ActionResult genPDS4OwnerCSV(int annual)
        {

            var municipal = new General().getMunicipal();

            var ar = _context.PDS4_NEW;
            var ov = _context.OwnerDetailsView;
            var result = (

               from c in ar
               where c.annual == annual
               group c by c.owner_id into g
               select new { Key = g.Key }
            );

            // Runs the same owner query as genPDS4.
            var data = (
                from c in ov
                join d in result on c.owner_id equals d.Key
                select c
                );

            return Ok(data);
        }




        /// <summary>
        /// Generate PDS4 report (PDF) by owner
        /// </summary>
        /// <param name="annual">ปีงบประมาณ</param>
        /// <param name="owner_id">id ของเจ้าของ</param>
        [HttpGet("/api/report/pds4p/{annual}/{owner_id}")]
        public ActionResult createPDS3PByOwnerID(int owner_id, int annual)
        {
            /// this owner_id is the real id of each owners
            var municipal = new General().getMunicipal();

            // Route values bind by name, so owner_id and annual match their route segments
            // whatever the parameter order. Only rows for this owner and year that also have an
            // owner record are included.
            var reports = new List<PDS4>();
            var record = (
              from c in _context.PDS4_NEW
              join d in _context.OwnerDetailsView on c.owner_id equals d.owner_id
              where c.owner_id == owner_id && c.annual == annual
              select new
              {
                  c = c,
                  d = d
              });

            foreach (var s in record)
            {

                var rr = _mapper.Map<PDS4>(s.c);
                rr.owner_id = s.c.owner_id;
                // The display name is prefix, first name and last name joined by hyphens, so
                // prefix "a", fname "b" and lname "c" give "a-b-c".
                rr.o_name = s.d.prefix + "-" + s.d.fname + "-" + s.d.lname;
                rr.org_name = municipal;
                rr.o_pop_id = s.d.pop_id;

                reports.Add(rr);
            }
            var xtr = new PDS4PReport();
            xtr.DataSource = reports;
            MemoryStream ms = new MemoryStream();
            xtr.ExportToPdf(ms);
            ms.Position = 0;
            return new FileStreamResult(ms, MediaTypeNames.Application.Pdf);
        }

        [HttpGet("/api/report/pds4p/xls/{annual}")]
        public ActionResult getJSONPXls([FromRoute]int annual)
        {
            // Collects the owner ids of the year's rows with flag_pds4 0. The distinct id list is
            // materialized first so the OwnerDetailsView filter can use it as a Contains list,
            // giving one owner record per id found in the view.
            var ar = _context.PDS4_NEW.Where(m => m.flag_pds4 == 0).Where(m => m.annual == annual)
                .Select(m => new
                {
                    owner_id = m.owner_id
                });
            MemoryStream ms = new MemoryStream();
            var xtr = new PDS3Name();

            var owner_id = ar.Select(x => x.owner_id).Distinct().ToList();
            var data = _context.OwnerDetailsView.Where(m => owner_id.Contains(m.owner_id)).Select(m => m);
            xtr.DataSource = data.AsNoTracking().ToList();

            ms.Position = 0;
            xtr.ExportToXlsx(ms);
            // Rewound after export so the response reads the workbook from its start.
            ms.Position = 0;

            return new FileStreamResult(ms, MediaTypeNames.Application.Octet);
        }


        /// <summary>
        /// Generate PDS4 report (PDF) all owner'name
        /// </summary>
        /// <param name="annual">ปีงบประมาณ</param>
        [HttpGet("/api/report/pds4p/pdf/{annual}")]
        public ActionResult getPDS4PALL(int annual)
        {
            var municipal = new General().getMunicipal();
            var reports = new List<PDS4>();

            // Only the year's rows that have a matching owner are listed.
            var record = (
              from c in _context.PDS4_NEW
              where c.annual == annual
              join d in _context.OwnerDetailsView on c.owner_id equals d.owner_id
              select new
              {
                  c = c,
                  d = d
              });

            // Each row becomes one PDS4 line carrying the owner's hyphen-joined name and pop_id.
            // Unlike getJSONPXls, rows of every flag_pds4 value are included.
            foreach (var s in record)
            {
                var rr = _mapper.Map<PDS4>(s.c);
                rr.o_name = s.d.prefix + "-" + s.d.fname + "-" + s.d.lname;
                rr.org_name = municipal;
                rr.o_pop_id = s.d.pop_id;

                reports.Add(rr);
            }


            var xtr = new PDS4PReport();
            xtr.DataSource = reports;
            var reportPath =  "PDS4_"+Guid.NewGuid().ToString();
            // The report is written to the Reports folder relative to the process working
            // directory under a fresh GUID name. It is then reopened for the response and
            // deleted when that closes.
            xtr.ExportToPdf("Reports/"+ reportPath+ ".pdf");

            return new FileStreamResult(new FileStream("Reports/" + reportPath + ".pdf", FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose), MediaTypeNames.Application.Pdf);
        }

        /// <summary>
        /// Update pay type
        /// </summary>
        /// <param name="year">ปีงบประมาณ</param>
        /// <param name="cdrid">cdrid</param>
        [HttpPut("/api/report/pds4/update/{year}/{cdrid}")]
        public ActionResult updatePDS4(int year, int cdrid)
        {

            // Looks up this room's row for the year and reuses the first match. When none exists,
            // a new row is started below. Room, condo, district, land and the line_no 1 owner are
            // loaded up front, and crm and cd are read without null checks, so the room and its
            // condo must exist.
            var pds4 = _context.PDS4_NEW.AsNoTracking().Where(m => m.annual == year)
                .Where(m => m.ref_cdr_id == cdrid)
                .Select(m => m).AsNoTracking().FirstOrDefault();
            var crm = _context.CondoRoom.Where(m => m.cdrid == cdrid).Select(m => m).AsNoTracking().FirstOrDefault();
            var cd = _context.Condo.Where(m => m.cdid == crm.cdid).Select(m => m).AsNoTracking().FirstOrDefault();
            var dist = _context.Districts.Where(m => m.district_code == cd.tambon_id).Select(m => m).FirstOrDefault();
            var land = _context.CondoLand.Where(m => m.CondoDistrictId == cd.cdid).Select(m => m).FirstOrDefault();
            var condoOwner = _context.CondoOwner.Where(m => m.cdr_id == crm.cdrid && m.line_no == 1)
                   .Select(m => m)
                   .FirstOrDefault();

            // On the new-row path, create_no is derived as in CreatePDSTable and becomes pds_no. A
            // PDS4Management record is added and saved only when the year has none; otherwise the
            // computed value is used without saving a record.
            if (pds4 == null)
            {
                pds4 = new PDS4_NEW();
                PDS4Management desc = new PDS4Management()
                {
                    annual = year // year
                };

                var pds_max = _context.PDS4Management.Where(m => m.annual == year)
                        .Select(m => m.create_no);

                if (pds_max.Count() > 0)
                {
                    if (pds_max.Max() == 0)
                    {
                        desc.create_no = 1;
                    }
                    else
                    {
                        desc.create_no = pds_max.Max() + 1;
                    }
                }
                else
                {
                    desc.create_no = 1;
                    desc.create_at = DateTime.Now;
                    _context.PDS4Management.Add(desc);
                    _context.SaveChanges();
                }
                pds4.pds_no = desc.create_no;
                // The row number is one above the highest no among all of the year's rows across
                // every run, so a highest of 41 gives 42.
                var records = _context.PDS4_NEW.AsNoTracking().Where(m => m.annual == year).Select(m => m).AsNoTracking().ToList();
                if (records.Count() <= 0)
                {
                    pds4.no = 1;
                }
                else
                {

                    pds4.no = records.Max(a => a.no) + 1;
                }
            }

            // The fields below follow the same rules as InsertDataPDS3P, except for the remark.
            pds4.annual = year;
            pds4.ref_cdr_id = cdrid;
            pds4.condo_name = cd.cd_name + cd.bld_name;
            pds4.reg_no = cd.reg_no;

            if (land != null)
            {
                pds4.DisplayName = land.DocumentNumber;
                pds4.SurName = land.SerialNumber;
            }

            pds4.condo_no = crm.address;
            pds4.total_area = crm.total_area;

            if (dist != null)
            {
                pds4.tambon = dist.district;
                pds4.amphoe = dist.amphoe;
            }

            if (condoOwner != null)
            {
                pds4.owner_id = condoOwner.owner_id;
            }

            // Unlike InsertDataPDS3P, the remark depends on main_building alone, so a room with
            // main_building 1 or 3 gets one whatever its use_type. When main_building is neither
            // value, a reused row keeps its earlier remark.
            if (crm.main_building == 1)
            {
                pds4.remark = "ใช้เป็นทีพักอาศัย สถานที่ประกอบการ";
            } else if(crm.main_building == 3)
            {
                pds4.remark = "ใช้เป็นที่พักอาศัย สถานที่ประกอบการ โรงแรม";
            }

            // Type codes and area columns follow InsertDataPDS3P. Values from an earlier save are
            // not cleared, so a reused row whose use_type changed keeps its old living or other
            // value.
            if (crm.use_type == 2)
            {
                pds4.real_used_type = 2;
                if (crm.main_building == 1)
                {
                    pds4.real_used_type = 2;
                } else if(crm.main_building == 3) {
                    pds4.real_used_type = 7;
                }
                pds4.living = pds4.total_area;
                pds4.used_type = 2;
            }

            if (crm.use_type == 3)
            {
                pds4.other = pds4.total_area;
                pds4.used_type = 3;
                pds4.real_used_type = 3;
            }

            if (crm.use_type == 4)
            {
                pds4.used_type = 4;
                pds4.real_used_type = 4;
            }

            pds4.total_area = crm.total_area;
            // Price fields are copied only here and not in InsertDataPDS3P, so they are filled
            // once a room has gone through this endpoint.
            pds4.price_per_meter = crm.price_per_meter;
            pds4.total_price = crm.total_price;

            // The row is written only when pds4.id is not null, and the built row is returned in
            // either case.
            if (pds4.id != null)
            {
                _context.Update(pds4);
                _context.SaveChanges();
            }
            return Ok(pds4);
        }










        /// <summary>
        /// Generate pdf file (ภ.บ.ท.๔) จาก record-ids
        /// </summary>
        /// <param name="oids">RequestOid{ List[ints] }</param>
        /// <param name="annual">ปีงบประมาณ</param>
        [HttpPost("/api/report/generate/pds4/pdf/{annual}"), Authorize]
        public ActionResult generatePDS4FromOidArray([FromBody]RequestOID oids, [FromRoute]int annual)
        {
            // Uses the long form of the municipality name, unlike the other report endpoints.
            var municipal = new General().getMunicipalLong();

            // ownerCount counts processed owners. The first owner's report becomes the base
            // document, and every later owner's pages are appended to it.
            int ownerCount = 0;
            PDS4PReport report = new PDS4PReport();
            // The order of the oid list decides the page order of the output. An id with no rows
            // for the year still counts as an owner, so if it comes first the base document is
            // built from an empty list.
            foreach (int o in oids.oid)
            {
                var record = (
                 from c in _context.PDS4_NEW
                 join d in _context.OwnerDetailsView on c.owner_id equals d.owner_id
                 where c.owner_id == o && c.annual == annual
                 select new
                 {
                     c = c,
                     d = d
                 });

                var rows = new List<PDS4>();

                foreach (var s in record)
                {
                    var rr = _mapper.Map<PDS4>(s.c);
                    rr.org_name = municipal;
                    rr.o_name = s.d.prefix + "-" + s.d.fname + "-" + s.d.lname;
                    rr.o_pop_id = s.d.pop_id;

                    rows.Add(rr);
                }
                if(ownerCount==0)
                {
                    report.DataSource = rows;
                    report.CreateDocument();
                }
                else
                {
                    PDS4PReport nextReport = new PDS4PReport();
                    nextReport.DataSource = rows;
                    nextReport.CreateDocument();
                    // Appends the next owner's generated pages to the base document, so one PDF
                    // holds all owners in request order.
                    report.ModifyDocument(a => a.AddPages(nextReport.Pages));
                }
                ownerCount++;
            }
            // The PDF is saved under the content root's Reports folder with a GUID name, and the
            // folder is created if it is missing. Only the file name is returned to the caller.
            var reportPath = Guid.NewGuid().ToString();
         
            Directory.CreateDirectory(_hostingPath + "/Reports");

            report.ExportToPdf(_hostingPath + "/Reports/"+ reportPath + ".pdf");
 
            return Ok(new { filename = reportPath + ".pdf" });
        }

        /// <summary>
        /// Generate excel file of owners จาก record-ids
        /// </summary>
        /// <param name="oids">RequestOid{ List[ints] }</param>
        /// <param name="annual">ปีงบประมาณ</param>
        [Authorize]
        [HttpPost("/api/report/generate/pds4/owner/{annual}")]
        public ActionResult generateOwnerFromOidArray([FromBody]RequestOID oids, [FromRoute]int annual)
        {
            var general = new General();
            var owners = new List<OwnerDetailsView>();
            // Runs one lookup per id in request order. An id with no owner adds a null entry, so
            // the list length always equals the id count.
            foreach (int o in oids.oid)
            {
                var owner = _context.OwnerDetailsView.Where(m => m.owner_id == o).Select(m => m).FirstOrDefault();
                owners.Add(owner);
            }
            // The workbook name is a bare GUID with no file extension. The file is written under
            // Reports, and only its name is returned.
            var fileName = Guid.NewGuid().ToString() + "";

            Directory.CreateDirectory(_hostingPath + "/Reports");

            // LoadFromCollection writes a header row from the OwnerDetailsView properties, then
            // one row per listed owner, starting at A1.
            using (var package = new ExcelPackage(new FileInfo(_hostingPath + "/Reports/" + fileName)))
            {
                package.Workbook.Worksheets.Add("Sheet1").Cells.LoadFromCollection(owners, true);
                package.Save();
            }

            return Ok(new { filename = fileName });
        }
    }
}
