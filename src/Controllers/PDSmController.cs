/*
 * Exposes authorized HTTP endpoints that manage PDS_M, a per-year table of owner entries, and
 * export owner and property data for postal dispatch. Rows are first added by addOid, then
 * batch-marked as sent by addOids, which stamps a shared sent_no per year and sent_way; the list
 * and export endpoints read those status and batch columns back. Reads and writes mix Entity
 * Framework through DatabaseContext with raw Dapper queries on a MySqlConnection opened from the
 * same context's connection string. The export methods turn owner details plus land or building
 * rows into one record per property, written as a pipe-delimited CSV or an Excel sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.AspNetCore.Mvc;
using MySql.Data.MySqlClient;
using Dapper;
using LTax4.Models;
using LTax4.Helper;
using LTax4.Models.report;
using System.IO;
using CsvHelper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using OfficeOpenXml;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Controllers
{
    [ApiController]
    public class PDSmController : ControllerBase
    {
        /// <summary>
        /// Used both for LINQ queries and as the source of the connection string that each Dapper
        /// query opens its own MySqlConnection with.
        /// </summary>
        private readonly DatabaseContext _context;
        private readonly General general;
        private int yearNow;

        /// <summary>
        /// Gets the EF context from dependency injection; the General helper is created directly
        /// rather than injected.
        /// </summary>
        public PDSmController(DatabaseContext context)
        {
            _context = context;
            general = new General();
        }

        /// <summary>
        /// Reports whether config.json, two GetParent steps above the application base directory,
        /// defines ConnectionStrings:DefaultConnection. It returns a fixed { annual = 200 } body
        /// when it does and 404 when the file or the key is missing; the connection string itself
        /// is never returned.
        /// </summary>
        [Authorize]
        [HttpGet("api/getConnection")]
        public ActionResult getExtra()
        {
            var dir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            dir = Directory.GetParent(dir.FullName);

            if (System.IO.File.Exists(dir.FullName + @"/config.json"))
            {

                // The builder is rooted at the same directory that was checked, so AddJsonFile
                // resolves the relative name to the file whose existence was just confirmed.
                var builder = new ConfigurationBuilder()
               .SetBasePath(dir.FullName)
               .AddJsonFile("config.json");

                var r = builder.Build();
                var connectionString = r["ConnectionStrings:DefaultConnection"];

                if (connectionString != null)
                {
                    return Ok(new { annual = 200 });

                }

                return NotFound();
            }
            else
            {
                return NotFound();

            }
        }

        /// <summary>
        /// Joins owners to their PDS_M rows for one year and returns name, population id, send
        /// status and creation time. Because the join is inner, only owners with a PDS_M row for
        /// that year appear. search_type has no attribute but binds from the route because the
        /// template names it.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/listSentPDS/{annual}/{search_type}")]
        public ActionResult listSentPDS([FromRoute] int annual, int search_type)
        {
            // 999999999 applies no status filter, so every row of the year is listed, sent or not.
            if (search_type == 999999999)
            {
                var sums = (from o in _context.Owner.AsNoTracking()
                            join p in _context.PDS_M.Where(x => x.annual == annual).AsNoTracking() on o.owner_id equals p.owner_id
                            select new { o.owner_id, o.prefix, o.fname, o.lname, o.pop_id, p.sent_status, p.create_at }).ToList();
                return Ok(sums);
            } else if (search_type == 0)
            {
                var sums = (from o in _context.Owner.AsNoTracking()
                            join p in _context.PDS_M.Where(x => x.annual == annual && x.sent_status == 0)
                            .AsNoTracking() on o.owner_id equals p.owner_id
                            select new { o.owner_id, o.prefix, o.fname, o.lname, o.pop_id, p.sent_status, p.create_at }).ToList();
                return Ok(sums);
            }
            else
            {
                // Any other value is treated as a batch number: it returns sent rows whose sent_no
                // equals it, whatever their sent_way. For example, search_type 3 returns rows
                // stamped sent_no 3 by addOids.
                var sums = (from o in _context.Owner.AsNoTracking()
                            join p in _context.PDS_M.Where(x => x.annual == annual && x.sent_status == 1 && x.sent_no == search_type)
                            .AsNoTracking() on o.owner_id equals p.owner_id
                            select new { o.owner_id, o.prefix, o.fname, o.lname, o.pop_id, p.sent_status, p.create_at }).ToList();
                return Ok(sums);
            }
        }

        /// <summary>
        /// Inserts an entry for the owner; sent_status, sent_way and sent_no keep their model
        /// defaults. A repeated call adds another row for the same owner and year, and addOids
        /// updates only the first unsent match.
        /// </summary>
        [HttpPost("api/extra/addo2pds/{annual}/{oid}")]
        [Authorize]
        public ActionResult addOid([FromRoute] int annual, int oid)
        {
            // TextEncrypt.Decrypt turns the identity name back into the numeric user id; a
            // non-numeric result makes Convert.ToInt32 throw.
            int curUserId = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));

            var row = new PDS_M();
            row.owner_id = oid;
            row.annual = annual;
            row.create_by = curUserId;
            row.create_at = DateTime.Now;
            _context.PDS_M.Add(row);
            _context.SaveChanges();
            return Ok();
        }


        /// <summary>
        /// Marks a batch of owners as sent for one year and delivery type. Every updated row gets
        /// the same new sent_no, sent_way = type, sent_status 1 and a fresh modify_at.
        /// </summary>
        [Authorize]
        [HttpPost("api/extra/sentID/{annual}/{type}")]
        public ActionResult addOids([FromRoute] int annual, [FromBody] List<OID> oids, [FromRoute] int type)
        {
            int curUserId = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));

            // The query is deferred and runs twice, once for Count and once for Max. Numbering is
            // per year and sent_way, so each type has its own sequence: with existing sent_no
            // values 1 and 2 for type 3 the new batch is 3, and with none it is 1.
            var max_send_no = (from c in _context.PDS_M where c.annual == annual && c.sent_way == type select c.sent_no);
            int m_sent_no = 0;
            if (max_send_no.Count() > 0)
            {
                m_sent_no = max_send_no.Max() + 1;
            }
            else
            {
                m_sent_no = 1;
            }

            foreach (var item in oids)
            {
                 Console.WriteLine(item.oid);
                // Only the first unsent row for the owner and year is taken. Owners without one,
                // including owners already sent, are skipped, so resending an id leaves its
                // earlier batch untouched.
                var row = _context.PDS_M.Where(x => x.annual == annual && x.owner_id == item.oid && x.sent_status == 0).FirstOrDefault();
                if (row == null)
                {
                    continue;
                }
                if (row != null)
                {
                    row.owner_id = item.oid;
                }
                row.annual = annual;
                // create_by is overwritten with the user who sent the batch.
                row.create_by = curUserId;
                row.sent_way = type;
                row.sent_status = 1;
                row.sent_no = m_sent_no;
                row.modify_at = DateTime.Now;
                _context.PDS_M.Update(row);
                // Saving inside the loop commits each owner on its own, so an exception midway
                // leaves earlier owners already marked with this batch number.
                _context.SaveChanges();
            }

            return Ok();
        }


        /// <summary>
        /// Returns the distinct values of the no column among the year's sent rows, via GROUP BY,
        /// as dynamic rows that each carry a no property.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/sentPDS/{annual}")]
        public ActionResult getSentPDS([FromRoute] int annual)
        {

            using (MySqlConnection conn = new MySqlConnection(_context.getConnectionString()))
            {
                List<dynamic> result = conn.Query("SELECT no FROM PDS_M WHERE annual=@annual AND sent_status=1 GROUP BY no", new { annual }).ToList();

                return Ok(result);
            }
        }

        /// <summary>
        /// Lists batch numbers that have at least one sent row of sent_way 3 for the year, in
        /// ascending order, so a caller can pick one for the batch export below.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/sentThailandPost/{annual}")]
        public ActionResult getSentToThailandPost([FromRoute] int annual)
        {
            using (MySqlConnection conn = new MySqlConnection(_context.getConnectionString()))
            {
                List<int> result = conn.Query<int>("SELECT DISTINCT(sent_no) FROM PDS_M WHERE annual=@annual AND sent_status=1 AND sent_way=3 ORDER BY sent_no ASC", new { annual }).ToList();
                return Ok(result);

            }
        }

        /// <summary>
        /// Builds a pipe-delimited CSV with one line per land or building record for each owner in
        /// batch no of sent_way 3. The owner's name and address are repeated on every line for that
        /// owner.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/sentThailandPostData/{annual}/{no}")]
        public ActionResult getPDS3Data2ThailandPost([FromRoute] int annual, int no)
        {
             List<PDS3_THAILANDPOST> pdss = new List<PDS3_THAILANDPOST>();

             ReportHelper rh = new ReportHelper();

             using (MySqlConnection conn = new MySqlConnection(_context.getConnectionString()))
             {
                 string sqlSt = "SELECT p.owner_id FROM PDS_M p WHERE annual=@annual AND sent_status=1 AND sent_way=3 AND sent_no=@no";

                 // Owner ids are not de-duplicated, so an owner with two PDS_M rows in the same
                 // batch is exported twice.
                 var ownerIds = conn.Query<int>(sqlSt, new { annual, no }).ToList();

                 foreach (var oid in ownerIds)
                 {
                     //เจ้าของ
                     var oOne = _context.OwnerDetailsView.Where(x => x.owner_id == oid).Select(y => y).AsNoTracking().FirstOrDefault();

                     //ที่ดินที่เป็นเจ้าของลงชื่อ
                     var lands = _context.PDS3_NEW.Where(x => x.annual == annual).Where(x => x.l_owner_id == oOne.owner_id).Where(x => x.flag == 0).AsNoTracking().ToList();
                     int count = 1;
                     lands.Where(x => x.dn != string.Empty).ToList().ForEach(x => x.dn = x.dn);
                     lands.Where(x => x.sn != string.Empty).ToList().ForEach(x => x.sn = x.sn);
                     // Selects rows where the owner holds the building but another person holds
                     // the land. lands requires l_owner_id to equal the owner and this set
                     // requires it to differ, so the two lists never overlap and the Union below
                     // never has a row present in both.
                     var lands2 = _context.PDS3_NEW.Where(x => x.annual == annual && x.b_owner_id == oOne.owner_id && x.l_owner_id != oOne.owner_id && x.flag == 0).Select(y => y).AsNoTracking().ToList();
                     lands2.ForEach(x => x.location = x.location);
                     foreach (var land in lands.Union(lands2).ToList())
                     {
                         PDS3_THAILANDPOST pds = new PDS3_THAILANDPOST();
                         pds.owner_id = oOne.owner_id;
                         // The owner's address fills both the o and s field groups, so both blocks
                         // of each exported line carry the same address.
                         pds.oAddress = oOne.address;
                         pds.sAddress = oOne.address;

                         if (!string.IsNullOrEmpty(oOne.MooNumber))
                         {
                             // A fixed label is put before the Moo number; when MooNumber is
                             // empty, sMoo stays unset.
                             pds.sMoo = "หมู่ที่ " + oOne.MooNumber;
                         }

                         if (!string.IsNullOrEmpty(oOne.SoiName))
                         {
                             pds.oSoi = oOne.SoiName;
                             pds.sSoi = oOne.SoiName;
                         }

                         if (!string.IsNullOrEmpty(oOne.RoadName))
                         {
                             pds.oRoad = oOne.RoadName;
                             pds.sRoad = oOne.RoadName;
                         }

                         if (!string.IsNullOrEmpty(oOne.tambon_name))
                         {
                             pds.oTambon = oOne.tambon_name;
                             pds.sTambon = oOne.tambon_name;
                         }

                         if (!string.IsNullOrEmpty(oOne.amphoe_name))
                         {
                             pds.oAmphur = oOne.amphoe_name;
                             pds.sAmphoe = oOne.amphoe_name;
                         }

                         if (!string.IsNullOrEmpty(oOne.province_name))
                         {
                             pds.oProvince = oOne.province_name;
                             pds.sProvince = oOne.province_name;
                         }

                         if (!string.IsNullOrEmpty(oOne.zip_code))
                         {
                             pds.sPostcode = oOne.zip_code;
                             pds.Postcode = oOne.zip_code;
                         }

                         // o_type 1 joins prefix and first name with no space between them; other
                         // types drop the prefix, so fname A and lname B give "A B".
                         if (oOne.o_type == 1)
                         {
                             pds.ownerName = oOne.prefix + oOne.fname + " " + oOne.lname;
                             pds.sName = pds.ownerName;
                         }
                         else
                         {
                             pds.ownerName = oOne.fname + " " + oOne.lname;
                             pds.sName = pds.ownerName;
                         }

                         pds.landID = land.lid.ToString();
                         // -1 marks a missing number in these columns. It becomes null here and an
                         // empty string for bid and bNo below, so the CSV cell is blank either
                         // way.
                         pds.landNo = (land.no.ToString() == "-1" ? null : land.no.ToString());
                         pds.landDoc = land.dn;
                         pds.landType = land.land_type;
                         pds.landNumber = land.ln;
                         pds.survey = land.sn;
                         pds.location = land.location;
                         pds.rai = land.rai;
                         pds.ngan = land.yawn;
                         pds.wa = land.wa;
                         // Numeric areas, counts and ages go through
                         // ReportHelper.convertNumber2String for their text form.
                         pds.lu1 = rh.convertNumber2String(land.agri);
                         pds.lu2 = rh.convertNumber2String(land.living);
                         pds.lu3 = rh.convertNumber2String(land.other);
                         pds.lu4 = rh.convertNumber2String(land.wasteland);
                         pds.lu5 = rh.convertNumber2String(land.mixused);
                         pds.bid = (land.bid.ToString() == "-1" ? string.Empty : land.bid.ToString());
                         pds.bNo = (land.b_order.ToString() == "-1" ? string.Empty : land.b_order.ToString());
                         pds.bAddress = land.address;
                         pds.bType = land.b_type;
                         pds.bMat = rh.convertNumber2String(land.b_mat);
                         pds.bArea = rh.convertNumber2String(land.b_area);
                         pds.bu1 = rh.convertNumber2String(land.b_agri);
                         pds.bu2 = rh.convertNumber2String(land.b_living);
                         pds.bu3 = rh.convertNumber2String(land.b_other);
                         pds.bu4 = rh.convertNumber2String(land.b_waste);
                         pds.bAge = rh.convertNumber2String(land.b_age);
                         pds.notes = land.remark;
                         pdss.Add(pds);
                         count++;
                     }
                 }
             }

             using (var stream = new MemoryStream())
             {
                 // The true argument makes the encoder write a UTF-8 byte order mark at the start
                 // of the file.
                 using (var writer = new StreamWriter(stream, new System.Text.UTF8Encoding(true)))

                 using (var csv = new CsvWriter(writer, System.Globalization.CultureInfo.InvariantCulture))
                 {
                    csv.Configuration.Delimiter = "|";
                     csv.Configuration.HasHeaderRecord = true;
                     // Disposing the CsvWriter and StreamWriter at the end of this block flushes
                     // the buffered text into the MemoryStream. ToArray still returns the bytes
                     // afterwards, even though the stream is then closed.
                     csv.WriteRecords(pdss);
                 }
                 // UTC ticks give each download a distinct file name.
                 return File(stream.ToArray(), "text/csv", string.Format("pds3_thailandpost_{0}.csv", DateTime.UtcNow.Ticks));
             }
        }


        /// <summary>
        /// Exports one row per PDS4_NEW record to an Excel sheet named output. It covers every
        /// owner with any sent row of sent_way 3 in the year, across all batch numbers, and
        /// LoadFromCollection writes the property names as a header row.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/pds4/sentThailandPostData/{annual}")]
        public ActionResult getPDS4Data2ThailandPost([FromRoute] int annual)
        {
            List<PDS4_THAILANDPOST> pdss = new List<PDS4_THAILANDPOST>();

            ReportHelper rh = new ReportHelper();

            using (MySqlConnection conn = new MySqlConnection(_context.getConnectionString()))
            {
                // DISTINCT gives an owner sent in several batches only one pass, unlike the batch
                // export above.
                string sqlSt = "SELECT DISTINCT(p.owner_id) FROM PDS_M p WHERE annual=@annual AND sent_status=1 AND sent_way=3";

                var ownerIds = conn.Query<int>(sqlSt, new { annual }).ToList();

                foreach (var oid in ownerIds)
                {
                    var oOne = _context.OwnerDetailsView.Where(x => x.owner_id == oid).Select(y => y).AsNoTracking().FirstOrDefault();

                    var lands = _context.PDS4_NEW.Where(x => x.annual == annual).Where(x => x.owner_id == oOne.owner_id).AsNoTracking().ToList();

                    int no = 1;

                    foreach (var land in lands)
                    {
                        PDS4_THAILANDPOST pds = new PDS4_THAILANDPOST();
                        pds.owner_id = oOne.owner_id;

                        if (oOne.o_type == 1)
                        {
                            pds.name = oOne.prefix + oOne.fname + " " + oOne.lname;
                        }
                        else
                        {
                            pds.name = oOne.fname + " " + oOne.lname;
                        }

                        // id_no is always left empty.
                        pds.id_no = string.Empty;
                        pds.house_no = oOne.address;

                        if (!string.IsNullOrEmpty(oOne.MooNumber))
                        {
                            pds.MooNumber = "หมู่ที่ " + oOne.MooNumber;
                        }

                        if (!string.IsNullOrEmpty(oOne.SoiName))
                        {
                            // road_soi starts null. A road alone yields just the road label and
                            // name, because concatenating null adds nothing, while soi plus road
                            // yields both in that order, each led by a space.
                            pds.road_soi = " ซอย " + oOne.SoiName;
                        }


                        if (!string.IsNullOrEmpty(oOne.RoadName))
                        {
                            pds.road_soi = pds.road_soi + " ถนน " + oOne.RoadName;
                        }


                        if (!string.IsNullOrEmpty(oOne.tambon_name))
                        {
                            pds.subdistrict_name = oOne.tambon_name;
                        }

                        if (!string.IsNullOrEmpty(oOne.amphoe_name))
                        {
                            pds.district_name = oOne.amphoe_name;
                        }

                        if (!string.IsNullOrEmpty(oOne.province_name))
                        {
                            pds.province_name = oOne.province_name;
                        }

                        pds.list_no = (!string.IsNullOrEmpty(land.no.ToString()) ? land.no.ToString() : string.Empty);
                        pds.condo_name = string.IsNullOrEmpty(land.condo_name) ? string.Empty : land.condo_name;
                        pds.reg_no = string.IsNullOrEmpty(land.reg_no) ? string.Empty : land.reg_no;
                        pds.pacel_no = string.IsNullOrEmpty(land.DisplayName) ? string.Empty : land.DisplayName;
                        pds.survey_no = string.IsNullOrEmpty(land.SurName) ? string.Empty : land.SurName;
                        pds.condo_subdistrict_name = string.IsNullOrEmpty(land.tambon) ? string.Empty : land.tambon;
                        pds.room_no = string.IsNullOrEmpty(land.condo_no) ? string.Empty : land.condo_no;

                        pds.sum_area = (!string.IsNullOrEmpty(land.total_area.ToString()) ? land.total_area.ToString() : string.Empty);
                        pds.use1_area = (!string.IsNullOrEmpty(land.living.ToString()) ? land.living.ToString() : string.Empty);
                        pds.use2_area = (!string.IsNullOrEmpty(land.other.ToString()) ? land.other.ToString() : string.Empty);
                        pds.use3_area = (!string.IsNullOrEmpty(land.empty.ToString()) ? land.empty.ToString() : string.Empty);
                        pds.memo = string.IsNullOrEmpty(land.remark) ? string.Empty : land.remark;

                        pdss.Add(pds);
                        no++;
                    }
                }
            }

            // The stream is not wrapped in using, because FileStreamResult disposes it after
            // writing the response.
            var stream = new MemoryStream();
            using (var package = new ExcelPackage(stream))
            {
                package.Workbook.Worksheets.Add("output").Cells.LoadFromCollection(pdss, true);

                package.Save();
            }
            // Saving leaves the position at the end, so it is reset to 0 so that the response
            // reads the workbook from the start.
            stream.Position = 0;
            // The name carries only the local date, so exports made on the same day share it.
            string excelName = $"pds4Export-{DateTime.Now.ToString("yyyyMMdd")}.xlsx";

            return File(stream, "application/vnd.ms-excel", excelName);
        }

        /// <summary>
        /// Loads every Land row untracked, reassigns dn and sn through their own property setters,
        /// and writes all rows back in one bulk update.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/decode")]
        public ActionResult decodeLand([FromRoute] int annual)
        {
            var lands = _context.Land.AsNoTracking().ToList();
            lands.ForEach(x => x.dn = x.dn);
            lands.ForEach(x => x.sn = x.sn);
            _context.BulkUpdate(lands);
            return Ok();
        }

        /// <summary>
        /// Runs the same steps as decodeLand over every Land row.
        /// </summary>
        [HttpGet("api/extra/encode")]
        [Authorize]
        public ActionResult enCodeLand([FromRoute] int annual)
        {
            var lands = _context.Land.AsNoTracking().ToList();
            lands.ForEach(x => x.dn = x.dn);
            lands.ForEach(x => x.sn = x.sn);
            _context.BulkUpdate(lands);
            return Ok();
        }

        /// <summary>
        /// Responds with an empty 200; the Building query built below is deferred and is not
        /// enumerated before returning.
        /// </summary>
        [Authorize]
        [HttpGet("api/extra/bCal")]
        public ActionResult updateB()
        {
            var yearNow = new General().getCurrentYear();

            var bs = _context.Building.Where(x => x.annual == yearNow);

            return Ok();
        }



    }
}
