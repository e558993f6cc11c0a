using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using LTax4.Helper;
using Microsoft.AspNetCore.Authorization;

namespace LTax4.Controllers
{
    [ApiController]
    public class CondoController: ControllerBase
    {
        /// <summary>
        /// Every action reads and writes through this one context.
        /// </summary>
        private readonly DatabaseContext _context;
        /// <summary>
        /// Built in the constructor; it supplies the current year for GetCondo and owner details
        /// for getRoom.
        /// </summary>
        private readonly General general;
        /// <summary>
        /// Set only inside updateCondo and updateRoom, just before it is copied into the saved
        /// record's uid.
        /// </summary>
        private int u_id;

        public CondoController(DatabaseContext context)
        {
            _context = context;
            general = new General();
        }

        [HttpGet("api/condo")]
        public IEnumerable<Condo> GetCondo()
        {
            // The into/DefaultIfEmpty pair makes this a left join, so condos with no matching
            // district code still appear, with a null district name.
            var query = (from cd in _context.Condo
                         where cd.annual == general.getCurrentYear()
                         join d in _context.Districts on cd.tambon_id equals d.district_code into d2
                         from district in d2.DefaultIfEmpty()
                         select new { c = cd, district = district.district }).ToList();
            List<Condo> flist= new List<Condo>();
            foreach (var item in query)
            {
                // Replaces the district code with the district name on the loaded entity, so
                // clients get a name in tambon_id; this action never calls SaveChanges.
                item.c.tambon_id = item.district;
                flist.Add(item.c);
            }
            return flist;
        }

        [HttpGet("api/condoByAnnual/{annual}")]
        public IEnumerable<Condo> GetCondo([FromRoute] int annual)
        {
             // Same left join and code-to-name swap as GetCondo, but the year comes from the route
             // instead of the current year.
             var query = (from cd in _context.Condo
                         where cd.annual == annual
                         join d in _context.Districts on cd.tambon_id equals d.district_code into d2
                         from district in d2.DefaultIfEmpty()
                         select new { c = cd, district = district.district }).ToList();
            List<Condo> flist= new List<Condo>();
            foreach (var item in query)
            {
                item.c.tambon_id = item.district;
                flist.Add(item.c);
            }
            return flist;
        }
        [Authorize(Roles = "100,200,201,202,203,204")]
        [HttpPost("api/condo")]
        public ActionResult addCondo([FromBody] Condo condo)
        {
            // Always stamped on the server, replacing any create_at sent in the body.
            condo.create_at = System.DateTime.Now;
            _context.Condo.Add(condo);
            _context.SaveChanges();

            // cdid is filled in by SaveChanges, so the 201 Location can point at GetCondoById for
            // the new row.
            return CreatedAtAction(nameof(GetCondoById), new { id = condo.cdid }, condo);
        }

        [HttpGet("api/condo/{id}")]
        public ActionResult GetCondoById(int id)
        {
            LandHelper lh = new LandHelper();
            var c = _context.Condo.Where(cond => cond.cdid == id).FirstOrDefault();
            // Land rows link to the condo through CondoDistrictId, matched against the condo's
            // cdid.
            var land = _context.CondoLand.Where(cd => cd.CondoDistrictId == c.cdid).ToList();
            List<object> landList = new List<object> ();
            foreach (var item in land)
            {
                // Each land row is cut down to four fields, with DocumentNumber and SerialNumber
                // renamed to dn and sn.
                var res = new
                {
                    id = item.id,
                    parcel_code = item.parcel_code,
                    dn = item.DocumentNumber,
                    sn = item.SerialNumber,
                };
                landList.Add(res);
            }

            return Ok(new
            {
                condo = c,
                land = landList
            });
        }

        [HttpGet("api/condo/{id}/room")]
        public IEnumerable<CondoRoomView> GetCondoRoom(int id)
        {
            List<CondoRoomView> flist = new List<CondoRoomView>();
            var roomlist = _context.CondoRoom
                                   .Where(cd => cd.cdid == id)
                                   .Select(cdr => new { c = cdr })
                                   .AsNoTracking()
                                   .ToList();
            foreach (var r in roomlist)
            {
                var m = new CondoRoomView();
                m.address = r.c.address;
                m.room_no = r.c.room_no;
                m.floor = r.c.floor;
                // area goes out as text, and use_type becomes a label through CheckUsedType.
                m.area = r.c.area.ToString();
                m.used = CheckUsedType(r.c.use_type);
                m.cdrid = r.c.cdrid;

                // Runs one owner query per room and keeps only line_no 1 rows, so owners on later
                // lines are never named here.
                var ownerList =(from co in _context.CondoOwner
                                    .Where(cono => cono.cdr_id == r.c.cdrid)
                                join od in _context.OwnerDetailsView on co.owner_id equals od.owner_id
                                where co.line_no == 1 
                                select od).AsNoTracking();
                foreach (var o in ownerList)
                {
                    // prefix is joined to fname with no space, unlike the spaced form in
                    // addOwnerRoom.
                    var text = o.prefix + o.fname +" "+ o.lname;
                    if (m.owner_name != null)
                    {
                        m.owner_name= m.owner_name + ", " + text;
                    }
                    else
                    {
                        m.owner_name += text;
                    }
                }

            flist.Add(m);

            }
            return flist;
        }

        /// <summary>
        /// Maps use_type 2, 3 and 4 to fixed Thai labels. Null or any other code gives an empty
        /// string.
        /// </summary>
        string CheckUsedType(int? used)
        {
            if (used == 2)
            {
                return "พักอาศัย";
            }
            else if (used == 3)
            {
                return "พาณิชยกรรม";
            }
            else if (used == 4)
            {
                return "พักอาศัยและพาณิชยกรรม";
            }
            else
            {
                return string.Empty;
            }
        }

        [Authorize(Roles = "100,200,201,202,203")]
        [HttpPut("api/condo/{id}")]
        public ActionResult updateCondo(int id, Condo cd)
        {
            // The authenticated Name is decrypted and parsed as an int. Convert throws if the
            // decrypted text is not numeric.
            u_id = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            var model = _context.Condo.AsNoTracking().Where(cond => cond.cdid == id).FirstOrDefault();
            cd.modify_at = System.DateTime.Now;
            cd.uid = u_id;
            cd.cdid = id;
            // The looked-up row is discarded. Update attaches the request body as the whole row,
            // with cdid taken from the route, so every column comes from the body.
            model = cd;
            try
            {
                _context.Condo.Update(model);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // On a concurrency conflict the body-based model is sent back with 200 instead of
                // 204.
                return Ok(new { condo = model });
            }

            return NoContent();
        }

        [Authorize(Roles = "100,200,201,202,203,204")]
        [HttpPost("api/condo/land")]
        public ActionResult AddLandCondo([FromBody] CondoLand cdl)
        {
            _context.CondoLand.Add(cdl);
            _context.SaveChanges();

            // The Location header points at the parent condo, found through CondoDistrictId, not
            // at the land row.
            return CreatedAtAction(nameof(GetCondoById), new { id = cdl.CondoDistrictId }, cdl);
        }

        [Authorize(Roles = "100,200,203")]
        [HttpDelete("api/condo/land/{id}")]
        public ActionResult delLandCondo(int id)
        {
            // Find looks up by primary key, so id here is the CondoLand key.
            var condoLand = _context.CondoLand.Find(id);
            if (condoLand == null)
            {
                return NotFound();
            }

            _context.CondoLand.Remove(condoLand);
            _context.SaveChanges();

            return Ok();
        }

        [Authorize(Roles = "100,200,203")]
        [HttpDelete("api/condo/{id}")]
        public ActionResult delCondo(int id)
        {
            var condo = _context.Condo.Find(id);
            if (condo == null)
            {
                return NotFound();
            }

            _context.Condo.Remove(condo);
            _context.SaveChanges();

            return Ok();
        }
        [HttpGet("api/condo/room/{id}")]
        public ActionResult getRoom(int id)
        {
            // Unlike GetCondoRoom, this returns owners on every line_no, plus the parent condo's
            // price_per_meter.
            var room = _context.CondoRoom.Where(cond => cond.cdrid == id).FirstOrDefault();
            var condo = _context.Condo.Where(cond => cond.cdid == room.cdid).FirstOrDefault();
            var condoOwner = _context.CondoOwner.Where(cond => cond.cdr_id == room.cdrid).ToList();
            var ownerList = new List<object>();
            foreach (var itme in condoOwner)
            {
                // Owner name, address and pop_id come from general.getOwnerDetail, one call per
                // owner row.
                var owner = general.getOwnerDetail(itme.owner_id);
                var res = new
                {
                    cdroId = itme.cdroid,
                    owner_name = owner.name,
                    owner_address = owner.long_address,
                    line_no = itme.line_no,
                    owner_id = owner.owner_id,
                    pop_id = owner.pop_id
                };
                ownerList.Add(res);
            }
            return Ok(new
            {
                condoRoom = room,
                owner = ownerList,
                price_per_meter = condo.price_per_meter
            });
        }
        [Authorize(Roles = "100,200,201")]
        [HttpPost("api/condo/room")]
        public ActionResult addRoom([FromBody] Cd_room room)
        {
            _context.CondoRoom.Add(room);
            _context.SaveChanges();
            // The Location is built from this POST action's own name.
            return CreatedAtAction("addRoom", new { id = room.cdrid }, room);
        }
        [Authorize(Roles = "100,200,201,202,203")]
        [HttpPut("api/condo/room/{id}")]
        public ActionResult updateRoom(int id, Cd_room cd)
        {
            // Same identity handling and whole-row replacement as updateCondo.
            u_id = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            var model = _context.CondoRoom.AsNoTracking().Where(cond => cond.cdrid == id).FirstOrDefault();
            cd.modify_at = System.DateTime.Now;
            cd.uid = u_id;
            cd.cdrid = id;
            model = cd;
            try
            {
                _context.CondoRoom.Update(model);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                return Ok(new { condo = model });
            }

            return NoContent();
        }
        [Authorize(Roles = "100,200,203")]
        [HttpDelete("api/condo/room/{id}")]
        public ActionResult delRoom(int id)
        {
            var room = _context.CondoRoom.Find(id);
            if (room == null)
            {
                return NotFound();
            }

            _context.CondoRoom.Remove(room);
            _context.SaveChanges();

            return Ok();
        }

        [Authorize(Roles = "100,200,201,202,203")]
        [HttpPost("api/condo/room/{cdrid}/owner/{owner_id}")]
        public ActionResult addOwnerRoom([FromRoute] int owner_id, int cdrid)
        {
            var lastLine = _context.CondoOwner.Where(q => q.cdr_id == cdrid).OrderByDescending(q => q.line_no).FirstOrDefault();
            int lineNo = 1;
            if (lastLine != null)
            {
                lineNo = (int)lastLine.line_no + 1;
            }
            var cdOwner = new Condo_owner();
            cdOwner.cdr_id = cdrid;
            cdOwner.owner_id = owner_id;
            cdOwner.line_no = lineNo;
            _context.CondoOwner.Add(cdOwner);
            _context.SaveChanges();

            // The owner is read back from OwnerDetailsView after the save to build the reply, with
            // spaces between prefix, first name and last name.
            var owner = _context.OwnerDetailsView.Where(q => q.owner_id == owner_id).Select(q => q).FirstOrDefault();
            var result = new
            {
                condoOwnerId = cdOwner.cdroid,
                owner_name = owner.prefix + " " + owner.fname + " " + owner.lname,
                owner_address = owner.address,
                line_no = cdOwner.line_no,
                owner_id = owner.owner_id
            };
            return Ok(result);
        }

        [Authorize(Roles = "100,200,201,202,203")]
        [HttpDelete("api/condo/room/{cdrid}/owner/{owner_id}")]
        public ActionResult delOwnerRoom([FromRoute] int owner_id, int cdrid)
        {
            // This query only describes the rows for that owner in that room, and BulkDelete acts
            // on it. No SaveChanges is called, and 204 is returned whether or not any row matched.
            var delRoe =  (from co in _context.CondoOwner
                    where co.owner_id == owner_id
                    where co.cdr_id == cdrid
                    select co);
            _context.BulkDelete(delRoe);
            return NoContent();
        }

        [Authorize(Roles = "100,200,201,202,203")]
        [HttpPut("api/condo/{cdid}/{floor}/{price}")]
        public ActionResult updatePrice([FromRoute] int cdid, string floor, int price)
        {
            // floor is compared as text from the route. The rooms are loaded untracked and then
            // attached one at a time by Update.
            var listRoom = _context.CondoRoom.AsNoTracking().Where(cond => cond.cdid == cdid && cond.floor == floor).ToList();
            foreach (var item in listRoom)
            {
                 item.price_per_meter = price;
                // total_price is the new price times total_area; for example, price 1000 and
                // total_area 35 give 35000. Each room is saved in its own SaveChanges call.
                item.total_price=item.price_per_meter*item.total_area;
                _context.Update(item);
                _context.SaveChanges();
            }
            return Ok();
        }
    }

}
