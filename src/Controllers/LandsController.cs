/*
 * ASP.NET Core API controller for land parcel records, their owner rows, their land-use rows and
 * duplicate checks, all through the injected Entity Framework DatabaseContext. Create and update
 * compute total_price by parsing the land's price string and multiplying it by the area total that
 * LandHelper.convertAreaToWa returns. Reads build response models from General helper lookups
 * keyed by lid. Owner rows are written only after the land row is saved, because they need its
 * lid.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using LandUsed = LTax4.Models.Landused;
using SYSProvince = LTax4.Models.Sys_province;
using Google.Cloud.Storage.V1;
using Microsoft.Extensions.Configuration;

namespace LTax4.Controllers
{
    /// <summary>
    /// Every route gets the "api" prefix. The class-level Authorize demands an authenticated caller
    /// even on actions that have no role list of their own, such as the land-use endpoints.
    /// </summary>
    [Route("api")]
    [ApiController]
    [Authorize]
    public class LandsController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private readonly General Ghelper;
        private readonly LandHelper Lhelper;
        /// <summary>
        /// The context comes from dependency injection. Both helpers are built here with
        /// parameterless constructors, so this context is not handed to them.
        /// </summary>
        public LandsController(DatabaseContext context)
        {
            _context = context;
            Ghelper = new General();
            Lhelper = new LandHelper();
        }

        /// <summary>
        /// Returns 404 when no land row has this key. Otherwise it returns the row with its owners,
        /// land-use rows, buildings and signboards.
        /// </summary>
        [Authorize(Roles = "100,200,201,202,203,204,300,400,500,600")]
        [HttpGet("lands/{id}")]
        public async Task<ActionResult<LandModel>> getLand(int id)
        {
            LandModel lm = new LandModel();
            var land = await _context.Land.FindAsync(id);
            if (land == null)
            {
                return NotFound();
            }

            List<LandOwnerModel> ownerList = Ghelper.getLandOwner(land.lid);

            lm.land = land;
            lm.landOwner = ownerList;
            lm.landused = Ghelper.getLandUsed(land.lid);
            lm.buildings = Ghelper.getBuildingList(land.lid);
            // Signboards are looked up by parcel code and year rather than by lid.
            lm.signboards = Ghelper.getSignList(land.parcel_code, (int)land.annual);

            return lm;
        }
        [Authorize(Roles = "100,200,201,202,203")]
        [HttpPost("lands")]
        public async Task<ActionResult<LandModel>> PostLand(LandModel landModel)
        {
            // The identity name holds an encrypted user id. Convert.ToInt32 throws if the
            // decrypted text is not numeric.
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            Land land = landModel.land;
            // Blank area parts become "0", so each part passed to convertAreaToWa is non-empty.
            land.Rai = string.IsNullOrEmpty(land.Rai) ? "0" : land.Rai;
            land.Ngan = string.IsNullOrEmpty(land.Ngan) ? "0" : land.Ngan;
            land.Wah = string.IsNullOrEmpty(land.Wah) ? "0" : land.Wah;

            double price_per_wa = 0;
            // An unparsable price leaves price_per_wa at 0, so total_price becomes 0 instead of
            // raising an error. For example, price "150" with an area total of 400 gives 60000.
            double.TryParse(land.price, out price_per_wa);

            double total_wa = 0;
            total_wa = Lhelper.convertAreaToWa(land.Rai, land.Ngan, land.Wah);

            land.total_price = price_per_wa * total_wa;
            land.uid = uid;
            land.create_at = DateTime.Now;
            land.modify_at = DateTime.Now;

            _context.Land.Add(land);
            // The land row is saved before any owners, so that land.lid holds the stored key when
            // the owner rows below use it.
            await _context.SaveChangesAsync();

            // Owners keep the line_no the client sent, whereas updateLand renumbers them. Each
            // owner is saved on its own. landOwner must not be null, or the loop throws.
            foreach (var owner in landModel.landOwner)
            {
                LandOwner lo = new LandOwner();

                lo.lid = land.lid;
                lo.line_no = owner.landOwner.line_no;
                lo.owner_id = owner.landOwner.owner_id;

                _context.LandOwner.Add(lo);
                await _context.SaveChangesAsync();
            }

            // The response is rebuilt from stored data through the helpers. Unlike getLand, it
            // does not fill in signboards.
            List<LandOwnerModel> ownerList = Ghelper.getLandOwner(land.lid);

            landModel.land = land;
            landModel.landOwner = ownerList;
            landModel.landused = Ghelper.getLandUsed(land.lid);
            landModel.buildings = Ghelper.getBuildingList(land.lid);

            return landModel;
        }
        [Authorize(Roles = "100,200,203")]
        [HttpDelete("lands/{id}")]
        public async Task<ActionResult<Land>> deleteLand([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var land = await _context.Land.FindAsync(id);
            if (land == null)
            {
                return NotFound();
            }

            // The land row is removed and saved first. PDS3_NEW rows with the same lid are then
            // removed by BulkDelete on the query. Owner and land-use rows are not touched here.
            _context.Land.Remove(land);
            await _context.SaveChangesAsync();

            var pds3Rows = _context.PDS3_NEW.Where(c => c.lid == id);
            _context.BulkDelete(pds3Rows);

            return Ok(new ValueHolder<string>("success"));
        }
        /// <summary>
        /// Each listed lid is handled on its own. Ids with no matching row are skipped, and the
        /// reply is "success" even when nothing matched.
        /// </summary>
        [Authorize(Roles = "100,200,203")]
        [HttpPost("lands/del")]
        public async Task<ActionResult<Land>> deleteMultipleLand([FromBody] List<DelLand> dl)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            foreach(var d in dl)
            {
                // A fresh list is made for each entry, so BulkDelete runs once per lid, with an
                // empty list when the lid is not found.
                List<Land> item = new List<Land>();
                var land = _context.Land.Where(c => c.lid == d.lid).FirstOrDefault();
                if(null != land)
                {
                    item.Add(land);
                }
                _context.BulkDelete(item);
            }
            return Ok(new ValueHolder<string>("success"));
        }
        /// <summary>
        /// Request body element that carries only the key of a land row to delete.
        /// </summary>
        public class DelLand
        {
            public int lid { get; set; }
        }
        [Authorize(Roles = "100,200,203,204")]
        [HttpPut("lands/{id}")]
        public ActionResult updateLand(int id, [FromBody] LandModel landModel)
        {
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            Land landOld = new Land();
            landOld = _context.Land.AsNoTracking().FirstOrDefault(c => c.lid == id);

            // The whole body object is attached, so every column takes the body's value. Update
            // finds the row by l.lid from the body; the route id is used only for
            // Lhelper.updatePrice.
            Land l = landModel.land;

            l.Rai = string.IsNullOrEmpty(l.Rai) ? "0" : l.Rai;
            l.Ngan = string.IsNullOrEmpty(l.Ngan) ? "0" : l.Ngan;
            l.Wah = string.IsNullOrEmpty(l.Wah) ? "0" : l.Wah;

            double price_per_wa = 0;
            double.TryParse(l.price, out price_per_wa);

            double total_wa = 0;
            total_wa = Lhelper.convertAreaToWa(l.Rai, l.Ngan, l.Wah);

            l.total_price = price_per_wa * total_wa;
            l.modify_at = DateTime.Now;
            l.uid = uid;

            try
            {

                _context.Land.Update(l);
                _context.SaveChanges();

                // Owners are replaced rather than merged: all existing rows for the lid are
                // deleted and saved, then the request's owners are added back.
                var itemsToRemove = _context.LandOwner.Where(c => c.lid == l.lid);

                _context.LandOwner.RemoveRange(itemsToRemove);
                _context.SaveChanges();

                List<LandOwnerModel> ol = landModel.landOwner;
                // line_no is renumbered in list order from 1, whatever the client sent. Three
                // owners become 1, 2 and 3.
                int i = 1;

                foreach (var p in ol)
                {
                    LandOwner lo = new LandOwner();
                    lo.lid = l.lid;
                    lo.line_no = i;
                    lo.owner_id = p.landOwner.owner_id;

                    _context.LandOwner.Add(lo);
                    i++;
                    _context.SaveChanges();
                }

                // if annual changes recalculate price
                Lhelper.updatePrice(id);
            }
            catch (DbUpdateConcurrencyException)
            {

                // On a concurrency conflict the submitted land is returned with 200 instead of
                // 204.
                return Ok(new SingleValueHolder<Land>(landModel.land));
            }

            return NoContent();
        }

        [HttpPost("lands/lu")]
        public async Task<ActionResult<SYSProvince>> addLu([FromBody] LandUsed lu)
        {
            double price = 0;
            // The price comes from the parent land's price string. Find returns null when lu.lid
            // has no land, and then land.price throws.
            var land = _context.Land.Find(lu.lid);

            double.TryParse(land.price, out price);

            // The area parts u_r, u_y and u_w go through the same conversion as the land. For
            // example, price 200 and total_wa 50 give total_price 10000.
            double total_wa = Lhelper.convertAreaToWa(lu.u_r, lu.u_y, lu.u_w);

            double total_price = total_wa * price;

            lu.price_per_wa = price;
            lu.total_wa = total_wa;
            lu.total_price = total_price;

            _context.Landused.Add(lu);
            await _context.SaveChangesAsync();


            // Replies 201 with the saved land-use row as the body. The location is built from
            // getLuLand's route, with route values taken from IdHolder.
            return CreatedAtAction(nameof(getLuLand), new IdHolder<int>(lu.luid), lu);
        }

        [HttpGet("lands/lu/{id}")]
        public async Task<ActionResult<LuDisplay>> getLuLand(int id)
        {
            var lu = await _context.Landused.FindAsync(id);

            if (lu == null)
            {
                return NotFound();
            }



            LuDisplay l = new LuDisplay();

            l.lu = lu;
            // Buildings are fetched by this land-use row's luid, not by the land's lid.
            l.buildings = Ghelper.getBuildingListByLuid(lu.luid);


            return l;
        }

        [HttpPut("lands/lu/{id}")]
        public ActionResult<LandUsed> updateLuLand(int id, [FromBody] LandUsed lu)
        {
            var price = Convert.ToDouble(_context.Land.Find(lu.lid).price);

            double total_wa = Lhelper.convertAreaToWa(lu.u_r, lu.u_y, lu.u_w);

            double total_price = total_wa * price;

            lu.price_per_wa = price;
            lu.total_wa = total_wa;
            lu.total_price = total_price;


            var item = _context.Landused.AsNoTracking().FirstOrDefault(c => c.luid == id);



            try
            {
                // The row is found by lu.luid from the body, not by the route id. Computed price
                // fields overwrite whatever the client sent.
                _context.Landused.Update(lu);

                _context.SaveChanges();
                return Ok(lu);
            }
            catch (DbUpdateConcurrencyException)
            {

                // A concurrency conflict still answers 200 with the submitted row.
                return Ok(lu);
            }

        }

        [HttpDelete("lands/lu/{id}")]
        public async Task<ActionResult<LandUsed>> deleteLU([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var lu = await _context.Landused.FindAsync(id);
            if (lu == null)
            {
                return NotFound();
            }

            // Buildings that reference this land-use row are marked for removal, and they go in
            // the same SaveChangesAsync as the row itself.
            IQueryable<LTax4.Models.Building> b = _context.Building.Where(c => c.ref_luid == lu.luid);

            if (b != null)
            {
                _context.Building.RemoveRange(b);
            }

            _context.Landused.Remove(lu);
            await _context.SaveChangesAsync();

            return Ok();
        }

        [HttpGet("land/search/{annual}/{search}")]
        public ActionResult searchLand([FromRoute]string search, string annual)
        {
            // Searches first by document number, then by parcel code, both within the given year.
            // A returned lid of 0 is treated as no match, and 404 follows when both lookups miss.
            Land land = Lhelper.getLandByDoc(annual, search);

            if (land.lid != 0)
            {
                return Ok(land);
            }
            else
            {
                Land l1 = Lhelper.getLandByPC(annual, search);
                if (l1.lid != 0)
                {
                    return Ok(l1);
                }

                return NotFound();
            }

        }

        [HttpGet("land/check/lu/duplicate/{lid}/{type}/{sub_type}")]
        public ActionResult checkDuplicateLandUsed([FromRoute]int type, int lid, int sub_type)
        {
            // Joins the land with its land-use rows, then keeps only the rows whose lu_type equals
            // type.
            var query = from l in _context.Land.Where(c => c.lid == lid)
                        join lu in _context.Landused
                        on l.lid equals lu.lid

                        select new
                        {
                            lid = l,
                            lu = lu
                        };

            var filterData = query.Where(c => c.lu.lu_type == type);



            foreach (var f in filterData)
            {
                // For type 2 the sub type must match as well; any other type matches on type
                // alone. For example, type 2, sub_type 3 with rows of sub types 1 and 3 returns
                // the luid of the sub-type-3 row. The first match wins, and 404 means no duplicate
                // was found.
                if (f.lu.lu_type == 2)
                {
                    if (f.lu.sub_lu_type == sub_type)
                    {
                        return Ok(new IdResult<int>(f.lu.luid));
                    }
                }
                else
                {
                    return Ok(new IdResult<int>(f.lu.luid));
                }

            }

            return NotFound();
        }

        [HttpPost("landused/ltaxgis")]
        public ActionResult CreateAutoLandused()
        {
            return Ok();
        }

        [HttpPost("land/check/dup/pc")]
        public ActionResult CheckDuplicateFromParcel([FromBody] CheckDup cd)
        {


            // Both checks always answer HTTP 200 and carry their result in the body. They return
            // 400 plus the existing land when a land in the same year has this parcel code, and
            // 200 otherwise.
            var land = _context.Land.Where(c => c.annual == cd.annual).Where(c => c.parcel_code == cd.sText).FirstOrDefault();

            if (land != null)
            {
                return Ok(new StatusResult<int, Land>(400, land));
            }
            else
            {
                return Ok(new ValueHolder<int>(200));
            }

        }

        [HttpPost("land/check/dup/dn")]
        public ActionResult CheckDuplicateFromDn([FromBody] CheckDup cd)
        {
            // The dn check also requires l_type to equal lType, so the same dn under another land
            // type is not a duplicate.
            var land = _context.Land.Where(c => c.annual == cd.annual).Where(c => c.l_type == cd.lType).Where(c => c.dn == cd.sText).FirstOrDefault();

            if (land != null)
            {
                return Ok(new StatusResult<int, Land>(400, land));
            }
            else
            {
                return Ok(new ValueHolder<int>(200));
            }

        }

        /// <summary>
        /// sText is a parcel code or a dn, depending on the endpoint. lType is read only by the dn
        /// check.
        /// </summary>
        public class CheckDup
        {
            public string sText { get; set; }
            public int annual { get; set; }
            public string lType { get; set; }
        }




        /// <summary>
        /// Response shape of getLuLand: one land-use row plus its buildings.
        /// </summary>
        public class LuDisplay
        {
            public LandUsed lu { get; set; }
            public List<BuildingList> buildings { get; set; }
        }

    }
}
