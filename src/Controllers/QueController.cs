/*
 * Serves HTTP endpoints over a queue table in which entries with status 0 count as open. Endpoints
 * list open entries, filter them by creator or by the owner's tambon, set one entry's status or
 * set every open entry to status 1, and add entries stamped with the signed-in user. The report
 * endpoint joins open entries for a year to owner details, adjusts flags on matching PDS3_NEW
 * rows, and flattens those rows into ParcelOwner records. Every endpoint shares the injected
 * DatabaseContext, while General and ReportHelper are created fresh for each controller instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using LTax4.Models;
using LTax4.Helper;
using Microsoft.AspNetCore.Http;
using Google.Cloud.Storage.V1;
using Google.Apis.Storage.v1;
using Newtonsoft.Json;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.Formats.Png;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.Processing;
using System.Data;
using System.Drawing.Printing;
using LTax4.Models.report;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NetTopologySuite.Geometries;
using Microsoft.AspNetCore.Authorization;
using System.ComponentModel.DataAnnotations;
using LTax4.Models.Queue;

namespace LTax4.Controllers
{
    [ApiController]
    public class QueController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private readonly General general;
        private int tryLogin;
        /// <summary>
        /// Formats the numeric parcel and building fields when the report is built.
        /// </summary>
        private ReportHelper reportHelper;



        public QueController(DatabaseContext context)
        {
            _context = context;
            this.general = new General();
            reportHelper = new ReportHelper();
        }

        [HttpPut("api/que/{id}/{status}")]
        public ActionResult updateQ(int id, int status)
        {
            // The status value from the route is stored as given, with no range check, and the
            // change is written by BulkSaveChanges.
            var q = _context.Que.Where(p => p.qid == id).Select(p => p).FirstOrDefault();
            q.status = status;

            _context.Que.Update(q);
            _context.BulkSaveChanges();

            return Ok();
        }

        [HttpGet("api/que")]
        public ActionResult getQ()
        {
            // The query is returned without being materialized, so it runs while the response is
            // serialized.
            var q = _context.Que.Where(p => p.status == 0).Select(p => p);

            return Ok(q);
        }

        [HttpGet("api/que/close/all")]
        public ActionResult closeQAll()
        {

            // Each open entry is loaded, given status 1 and a new modify_at time, and the whole
            // batch is written in one BulkUpdate call instead of SaveChanges.
            var q = _context.Que.Where(p => p.status == 0).Select(p => p);

            var list = new List<QueueEntry>();
            foreach(var item in q)
            {
                item.status = 1;
                item.modify_at = DateTime.Now;
                list.Add(item);
            }
            _context.BulkUpdate(list);
            

            return Ok();
        }
        [HttpGet("api/que/uid/{uid}")]
        public ActionResult getQByUser(int uid)
        {
            var q = _context.Que.Where(p => p.status == 0).Where(p => p.create_by == uid).Select(p=>p);
            

            return Ok(q);
        }
        [HttpGet("api/que/all_owner/{tambon_id}")]
        public ActionResult getAllOwnerFlag0(string tambon_id)
        {
            var list = new List<OwnerDetail>();
            // The Any subquery keeps only open entries whose owner has a matching tambon_id. An
            // owner with two open entries yields two ids, so its details are fetched and listed
            // twice.
            var owner_id = _context.Que.Where(p => p.status == 0).Where(p => _context.Owner.Any(o => o.owner_id == p.owner_id && o.tambon_id == tambon_id)).Select(p => p.owner_id);

            foreach (int id in owner_id)
            {
                var owner = general.getOwnerDetail(id);

                list.Add(owner);
            }
            

            return Ok(list);
        }
        [HttpPost("api/que/{annual}/{owner_id}/{flname}")]
        [Authorize(Roles = "100,200,300,400,500,600")]
        public ActionResult createQ(int annual, int owner_id, string flname)
        {
            // The identity name holds an encrypted user id, and Convert.ToInt32 throws if the
            // decrypted text is not numeric.
            int user_id = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            var user = _context.user_table.Find(user_id);
            var q = new QueueEntry
            {
                annual = annual,
                owner_id = owner_id,
                create_at = DateTime.Now,
                flname = flname,
                create_by=user_id
            };
            // If no user row is found, the entry is still saved, just without create_by_name.
            if (user != null)
                q.create_by_name = user.first_name;

            _context.Que.Add(q);
            _context.SaveChanges();

            return Ok();
        }

        [HttpGet("/api/que/all/{annual}")]
        public ActionResult getPDS3P_PDF([FromRoute] int annual)
        {
            var org_name = this.general.getMunicipal();
            // Each open entry for the year gives one owner row, ordered by codept4. An owner with
            // several open entries is therefore repeated, and its parcels appear once per entry.
            var join = _context.OwnerDetailsView.Join(_context.Que, c => c.owner_id, d => d.owner_id, (c, d) => new { c, d }).Where(p => p.d.status == 0 && p.d.annual == annual).OrderBy(p => p.c.codept4).Select(p=>p.c).ToList();

            List<ParcelOwner> pList = new List<ParcelOwner>();
            foreach (var item in join)
            {

                // These are rows where the owner holds the land. Rows whose building owner differs
                // get flag 3, and l_first is reset to 0. This method makes no save call, so the
                // changes stay only on the tracked entities.
                var query = _context.PDS3_NEW.Where(p => p.l_owner_id == item.owner_id).Where(p => p.flag== 0 && p.annual == annual);
                var query2 = query.Where(p => p.l_owner_id != p.b_owner_id).ToList();
                query2.ForEach(p => p.flag = 3);
                var query3 = query.Where(p => p.l_first == 1).ToList();
                query3.ForEach(p => p.l_first = 0);


                // These are rows where the owner holds the building. Again, rows with a different
                // land owner get flag 3.
                var query4 = _context.PDS3_NEW.Where(p => p.b_owner_id == item.owner_id).Where(p => p.flag== 0 && p.annual == annual);
                var query5 = query4.Where(p => p.l_owner_id != p.b_owner_id).ToList();
                query5.ForEach(p => p.flag = 3);


                var l_pos = query.Select(p => p);

                var b_pos = query4.Select(p => p);
                // Union removes duplicates, so a row in which the owner holds both the land and
                // the building is reported once rather than twice.
                foreach(var l in l_pos.Union(b_pos).ToList())
                {

                    var p = new ParcelOwner();

                    p.owern_id = item.owner_id.ToString();

                    // Only o_type 1 puts the prefix before the first name. Every other type uses
                    // the first and last name alone.
                    if (item.o_type == 1)
                    {
                        p.PersonName = item.prefix + item.fname + " " + item.lname;
                    }
                    else
                    {
                        p.PersonName = item.fname + " " + item.lname;
                    }
                    p.ParcelNumber = l.no.ToString();
                    p.org_name = org_name;
                    p.DistrictName = l.dn;
                    p.land_type = l.land_type;
                    p.LaneName = l.ln;
                    p.StreetName = l.sn;
                    p.location = l.location;
                    p.RaiArea = l.rai;
                    p.NganArea = l.yawn;
                    p.WahArea = l.wa;

                    p.AgriculturalArea = reportHelper.convertNumber2String(l.agri);
                    p.living = reportHelper.convertNumber2String(l.living);
                    p.other = reportHelper.convertNumber2String(l.other);
                    p.wasteland = reportHelper.convertNumber2String(l.wasteland);
                    p.mixused = reportHelper.convertNumber2String(l.mixused);
                    p.b_order = reportHelper.convertNumber2String(l.b_order);

                    p.address = l.address;
                    p.b_type = l.b_type;
                    p.BuildingCategory = reportHelper.convertNumber2String(l.b_mat);
                    p.TotalArea = reportHelper.convertNumber2String(l.b_area);
                    p.b_agri = reportHelper.convertNumber2String(l.b_agri);
                    p.b_living = reportHelper.convertNumber2String(l.b_living);
                    p.b_other = reportHelper.convertNumber2String(l.b_other);
                    p.b_waste = reportHelper.convertNumber2String(l.b_waste);
                    p.b_older = reportHelper.convertNumber2String(l.b_age);
                    p.remark = l.remark;
                    // These values come from the loaded entities, so they can reflect the
                    // in-memory l_first reset made above.
                    p.l_first = l.l_first;
                    p.b_fisrt= l.b_first;
                    pList.Add(p);

                }

            }
            // The result is a flat list with one record per parcel row for each queued owner, in
            // codept4 order.
            return Ok(pList);


        }
        

    }
}
