/*
 * Serves the api/assesement endpoints for assessment headers and their property lines, which are
 * PropertiesAssessment rows linked by as_id. Creating a header saves it first so that its as_id
 * can be stamped onto the owner's candidate lines before they are bulk inserted. Editing one line
 * sums every line flagged "Y" back into the header's totalPrice, totalTax, reduceTax and netTax.
 * Finishing sets as_status to 2, deletes the unflagged lines and sets assesment_status to 1 on the
 * linked land, buildings and condo rooms; deleting a header sets them back to 0. The nested
 * BuildingUsePrice holder and getBuildingUsePrices split a building's net price across use
 * categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Helper;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using System.Net.WebSockets;
using Microsoft.AspNetCore.Http;

namespace LTax4.Controllers.assesment
{
    [ApiController]
    [Authorize]
    public partial class AssesmentController : ControllerBase
    {
        /// <summary>
        /// Every action and StatusBuilding share this one context, so entities changed by
        /// StatusBuilding stay tracked until the calling action saves.
        /// </summary>
        private Models.DatabaseContext _context;
        public AssesmentController(Models.DatabaseContext context)
        {
            _context = context;
        }

        [HttpGet("api/assesement/check/{annual}/{owner_id}")]
        public ActionResult checkHaveAssesment(int annual, int owner_id)
        {
            // The query is deferred, so Count and the foreach below each run it against the
            // database. Rows with as_status 2 are left out, so a finished assessment does not
            // count as existing.
            var assesments = _context.Assessment
                .Where(a => a.annual == annual)
                .Where(a => a.owner_id == owner_id)
                .Where(a => a.as_status!=2)
                .Select(a => a);
            int count = assesments.Count();
            // Only the first row the loop yields is returned, because the return leaves the method
            // at once. With two matching rows, say ids 7 and 9, the answer is status "Y" with
            // whichever id comes first, since no ordering is applied.
            if (count > 0)
            {
                foreach (var assesment in assesments)
                {
                    return Ok(new { status="Y", id=assesment.as_id });
                }
            }
            else
            {
                // A count of zero gives status "N" and no id.
                return Ok(new { status = "N" });
            }
            return NotFound();
        }
        // GET api/assesement/{id}
        [HttpGet("api/assesement/{id}")]
        public ActionResult<Assessment> getAssetmentById(int id)
        {
            // Find looks the key up among tracked entities first and only then queries the
            // database.
            var model = _context.Assessment.Find(id);
            if (model == null)
            {
                return NotFound();
            }
            // The lines are read without tracking, so filling in l_type, no and area below changes
            // only the objects that are returned and cannot be written back by a later save on
            // this context.
            var dt_pas = _context.PropertiesAssessment.Where(pa=>pa.as_id == model.as_id).AsNoTracking().ToList();
            LandHelper lh = new LandHelper();
            LandHelper.LuLand land;
            List<PropertiesAssessment> cPropertiesAssessments = new List<PropertiesAssessment>();
            foreach (PropertiesAssessment pas in dt_pas)
            {
                // Lines with luid 0 skip the lookup and are returned as stored. A null from the
                // helper also leaves the stored values in place.
                if(pas.luid != 0)
                {
                    land = lh.getLandUsedByLuid(pas.luid);
                    if (land != null)
                    {
                        pas.l_type = land.l_type;
                        pas.no = land.no;
                        pas.area = land.area;
                    }
                }
                cPropertiesAssessments.Add(pas);
            }
            // The response wraps the header and its lines in one object under the keys Assestment
            // and cPropertiesAssessment.
            return Ok(new
            {
                Assestment = model,
                cPropertiesAssessment = cPropertiesAssessments
            });
        }

        // PUT api/assesement/{id}
        [HttpPut("api/assesement/{id}")]
        public ActionResult<Assessment> editAssesment(int id, [FromBody] Assessment model)
        {
            try
            {
                // Update marks every column of the body entity as modified. The route id is not
                // consulted, so the row that is written is the one whose key is in the body.
                _context.Assessment.Update(model);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception is raised when the update matches no row, for example
                // when the body's key is not in the table; that case answers 404.
                return NotFound();
            }

            return NoContent();
        }

        // DELETE api/assesement/{id}
        [HttpDelete("api/assesement/{id}")]
        public ActionResult delAssesment(int id)
        {
            // The header is read without tracking; Remove further down attaches it for deletion.
            var assesment = _context.Assessment.AsNoTracking().FirstOrDefault(m => m.as_id == id);
            try
            {
                // Lines are loaded before anything changes so that each linked land or condo room
                // can be reset to assesment_status 0.
                List<PropertiesAssessment> pas = _context.PropertiesAssessment.Where(a => a.as_id == assesment.as_id).ToList();
                Land lnd;
                Cd_room cdr;
                foreach (PropertiesAssessment p in pas)
                {
                    // For a line with a land id, the land and every building on that land owned by
                    // the header's owner are set back to 0. Nothing is saved until the single bulk
                    // save after the loop.
                    if (p.lid != 0)
                    {
                        lnd = _context.Land.Find(p.lid);
                        lnd.assesment_status = 0;
                        _context.Land.Update(lnd);
                        StatusBuilding(p.lid, assesment.owner_id, 0);
                    }
                    // Condo-room lines are handled on their own, so one line that carries both a
                    // land id and a condo-room id resets both.
                    if (p.cdrid != 0)
                    {
                        cdr = _context.CondoRoom.Find(p.cdrid);
                        cdr.assesment_status = 0;
                        _context.CondoRoom.Update(cdr);
                    }
                }
                // The header removal and all the status changes queued above are committed by this
                // one bulk save.
                _context.Assessment.Remove(assesment);
                _context.BulkSaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure here answers 200 with no body, while the other write
                // actions answer 404 for the same exception.
                return Ok();
            }

            return NoContent();
        }


        /// <summary>
        /// Sets assesment_status on each building whose ref_lid and oid match. It only changes
        /// tracked entities and never saves, so every caller must save afterwards. delAssesment
        /// passes 0 and finishAssesment passes 1.
        /// </summary>
        private void StatusBuilding(int lid, int oid, int status)
        {
            foreach (Building building in _context.Building.Where(bui => bui.ref_lid == lid).Where(bi => bi.oid == oid).Select(bi => bi))
            {
                building.assesment_status = status;
                _context.Building.Update(building);
            }
        }

        // PUT api/assesement/pa/{id}
        [HttpPut("api/assesement/pa/{id}")]
        public ActionResult<Assessment> editPAAssesment(int id, [FromBody] PropertiesAssessment model)
        {
            try
            {
                // The edited line is saved first so that the query for sibling lines already
                // returns its new values.
                _context.PropertiesAssessment.Update(model);
                _context.BulkSaveChanges();

                List<PropertiesAssessment> dts = _context.PropertiesAssessment.Where(pa=> pa.as_id == model.as_id).Select(pa => pa).ToList();
                double totalPrice, totalTax, reduceTax, netTax;
                totalPrice = 0;
                totalTax = 0;
                reduceTax = 0;
                netTax = 0;
                // Only lines flagged "Y" count toward the header. For example, lines with netTax
                // 100 (Y), 50 (N) and 30 (Y) give a header netTax of 130.
                foreach (PropertiesAssessment m in dts)
                {
                    if(m.as_flag == "Y")
                    {
                        totalPrice += Convert.ToDouble(m.totalPrice);
                        totalTax += Convert.ToDouble(m.totalTax);
                        reduceTax += Convert.ToDouble(m.reduceTax);
                        netTax += Convert.ToDouble(m.netTax);
                    }
                }
                
                // The header is read without tracking and then updated as a whole. All of its
                // columns are rewritten with the loaded values, with only the four totals
                // replaced.
                var assesment = _context.Assessment.AsNoTracking().FirstOrDefault(m => m.as_id == model.as_id);
                assesment.totalPrice = totalPrice;
                assesment.totalTax = totalTax;
                assesment.reduceTax = reduceTax;
                assesment.netTax = netTax;
                _context.Assessment.Update(assesment);
                _context.BulkSaveChanges();

            }
            catch (DbUpdateConcurrencyException)
            {
                return NotFound();
            }

            return NoContent();
        }

        [HttpPut("api/assesement/finish/{id}")]
        public ActionResult<Assessment> finishAssesment(int id, [FromBody] Assessment model)
        {

            // Status 2 is set on the body before saving. It is the value that makes
            // checkHaveAssesment skip this header from then on.
            model.as_status = 2;
            try
            {
                // The flagged lines are loaded before the unflagged ones are deleted, so after
                // finishing only lines flagged "Y" remain linked to the header.
                List<PropertiesAssessment> pas = _context.PropertiesAssessment.Where(a => a.as_id == model.as_id).Where(a => a.as_flag == "Y").ToList();

                var dts = _context.PropertiesAssessment.Where(a => a.as_id == model.as_id).Where(a => a.as_flag != "Y").Select(a => a);
                _context.BulkDelete(dts);

                // The header is written from the request body, including its owner_id, which the
                // loop below uses to choose buildings.
                _context.Assessment.Update(model);
                _context.SaveChanges();

                Land lnd;
                Cd_room cdr;
                foreach (PropertiesAssessment p in pas)
                {
                    // Every kept line with a land id marks that land and the owner's buildings on
                    // it with status 1, and each line is saved at once rather than once at the
                    // end.
                    if (p.lid != 0)
                    {
                        lnd = _context.Land.Find(p.lid);
                        lnd.assesment_status = 1;
                        _context.Land.Update(lnd);
                        StatusBuilding(p.lid, model.owner_id,1);
                        _context.BulkSaveChanges();
                    }
                    // Condo rooms on kept lines are marked 1 in the same way, each with its own
                    // save.
                    if (p.cdrid != 0)
                    {
                        cdr = _context.CondoRoom.Find(p.cdrid);
                        cdr.assesment_status = 1;
                        _context.CondoRoom.Update(cdr);
                        _context.BulkSaveChanges();
                    }
                }

            }
            catch (DbUpdateConcurrencyException)
            {
                return NotFound();
            }

            return NoContent();
        }

        // POST api/assesement
        [HttpPost("api/assesement")]
        public ActionResult createAssesment([FromBody] Assessment model)
        {
            _context.Assessment.Add(model);
            // The header is saved before the lines are built so that model.as_id holds the stored
            // key when the lines are stamped with it.
            _context.SaveChanges();
            List<PropertiesAssessment> cPropertiesAssessments = new List<PropertiesAssessment>();
            int owner_id = model.owner_id;
            int as_id = model.as_id;
            // The candidate lines for this owner and year each receive the new as_id before they
            // are written.
            List<PropertiesAssessment> dt = getOwnerPropertyLines(owner_id, model.annual);
            foreach (PropertiesAssessment pas in dt)
            {
                pas.as_id = as_id;
                cPropertiesAssessments.Add(pas);
            }
            // All lines go to the database in one bulk insert. The response returns only the
            // header.
            _context.BulkInsert(cPropertiesAssessments);
            return Ok(model);
        }

        /// <summary>
        /// Holds one building's price and area percentage for each use category, keyed by bid. The
        /// numeric backing fields start at 0, and the += accumulation in getBuildingUsePrices
        /// relies on that starting value.
        /// </summary>
        public class BuildingUsePrice
        {
            private double _agri;
            private double _agri_ratio;
            private double _living1;
            private double _living1_ratio;
            private double _living2;
            private double _living2_ratio;
            private double _living3;
            private double _living3_ratio;
            private double _other;
            private double _other_ratio;
            private double _waste;
            private double _waste_ratio;
            private int _bid;

            public double agri
            {
                get
                {
                    return _agri;
                }
                set
                {
                    _agri = value;
                }
            }

            public double agri_ratio
            {
                get
                {
                    return _agri_ratio;
                }
                set
                {
                    _agri_ratio = value;
                }
            }

            public double living1
            {
                get
                {
                    return _living1;
                }
                set
                {
                    _living1 = value;
                }
            }

            public double living1_ratio
            {
                get
                {
                    return _living1_ratio;
                }
                set
                {
                    _living1_ratio = value;
                }
            }

            public double living2
            {
                get
                {
                    return _living2;
                }
                set
                {
                    _living2 = value;
                }
            }

            public double living2_ratio
            {
                get
                {
                    return _living2_ratio;
                }
                set
                {
                    _living2_ratio = value;
                }
            }

            public double living3
            {
                get
                {
                    return _living3;
                }
                set
                {
                    _living3 = value;
                }
            }

            public double living3_ratio
            {
                get
                {
                    return _living3_ratio;
                }
                set
                {
                    _living3_ratio = value;
                }
            }

            public double other
            {
                get
                {
                    return _other;
                }
                set
                {
                    _other = value;
                }
            }

            public double other_ratio
            {
                get
                {
                    return _other_ratio;
                }
                set
                {
                    _other_ratio = value;
                }
            }

            public double waste
            {
                get
                {
                    return _waste;
                }
                set
                {
                    _waste = value;
                }
            }

            public double waste_ratio
            {
                get
                {
                    return _waste_ratio;
                }
                set
                {
                    _waste_ratio = value;
                }
            }

            public int bid
            {
                get
                {
                    return _bid;
                }
                set
                {
                    _bid = value;
                }
            }
        }

        /// <summary>
        /// Builds one BuildingUsePrice for each building that has ref_luid luid and belongs to
        /// owner oid. When lu_type is 5, each use row gets a share of the price in proportion to
        /// its area; for any other lu_type, the whole price is given to every category that occurs.
        /// </summary>
        private List<BuildingUsePrice> getBuildingUsePrices(int luid, int oid, int lu_type)
        {
            List<BuildingUsePrice> prices = new List<BuildingUsePrice>();
            BuildingUsePrice model;
            var bqry = from b in _context.Building
                       where b.ref_luid == luid && b.oid == oid
                       select new { b };
            double net_b_price;
            double all_area;
            // The buildings are materialised first, and then a separate BuildingUsed query runs
            // for each building inside the loop.
            foreach (var row in bqry.ToList())
            {
                model = new BuildingUsePrice();
                net_b_price = Convert.ToDouble(row.b.net_b_price);
                all_area = Convert.ToDouble(row.b.all_area);

                if (lu_type == 5)
                {
                    model.bid = row.b.bid;
                    var detqry = from a in _context.BuildingUsed
                                 where a.bid == row.b.bid
                                 select new { a };
                    double use_price = 0;
                    foreach (var det in detqry)
                    {
                        // A use row's share is its area over all_area times net_b_price. For
                        // example, a net price of 1,000,000, all_area 200 and a row of area 50
                        // give 250,000 and a ratio of 25. Rows of the same type add together. If
                        // all_area is 0, the double division yields Infinity or NaN rather than
                        // throwing.
                        use_price = Convert.ToDouble(det.a.area) * net_b_price / all_area;
                        double use_area = Convert.ToDouble(det.a.area);
                        switch (det.a.used_type)
                        {
                            case 1:
                                model.agri += use_price;
                                model.agri_ratio += (use_area * 100 / all_area);
                                break;
                            case 2:
                                // A used_type 2 row goes to living1 when main_home is 1 and to
                                // living3 when it is 3. With any other main_home, or any used_type
                                // outside 1 to 4, the row adds nothing.
                                if (row.b.main_home == 1)
                                {
                                    model.living1 += use_price;
                                    model.living1_ratio += (use_area * 100 / all_area);
                                }
                                else if (row.b.main_home == 3)
                                {
                                    model.living3 += use_price;
                                    model.living3_ratio += (use_area * 100 / all_area);
                                }
                                break;
                            case 3:
                                model.other += use_price;
                                model.other_ratio += (use_area * 100 / all_area);
                                break;
                            case 4:
                                model.waste += use_price;
                                model.waste_ratio += (use_area * 100 / all_area);
                                break;
                        }

                    }
                    prices.Add(model);
                }
                else
                {
                    model.bid = row.b.bid;
                    // Outside lu_type 5 the full net price is assigned, not summed. A building
                    // priced at 500,000 with agri and other rows gets 500,000 in both categories,
                    // and its ratios stay 0.
                    double use_price = net_b_price;
                    var detqry = from a in _context.BuildingUsed
                                 where a.bid == row.b.bid
                                 select new { a };
                    foreach (var det in detqry)
                    {
                        switch (det.a.used_type)
                        {
                            case 1:
                                model.agri = use_price;
                                break;
                            case 2:
                                if (row.b.main_home == 1)
                                {
                                    model.living1 = use_price;
                                }
                                else if (row.b.main_home == 3)
                                {
                                    model.living3 = use_price;
                                }
                                break;
                            case 3:
                                model.other = use_price;
                                break;
                            case 4:
                                model.waste = use_price;
                                break;
                        }

                    }
                    prices.Add(model);
                }


            }
            return prices;
        }

        // GET api/assesement/test_b/{luid}/{oid}/{lu_type}
        [HttpGet("api/assesement/test_b/{luid}/{oid}/{lu_type}")]
        public ActionResult getBuPriceAPI(int luid, int oid, int lu_type)
        {
            // Returns the result of getBuildingUsePrices for the given route values unchanged, as
            // a list that may be empty.
            return Ok(getBuildingUsePrices(luid, oid, lu_type));
        }
    }
}
