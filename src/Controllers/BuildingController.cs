/*
 * Exposes authorized REST endpoints for buildings and their usage rows, all reading and writing
 * through one injected DatabaseContext. Creating a building also adds one usage row covering its
 * whole area, unless the linked land-use record has lu_type 5. Each usage row's used_ratio is the
 * percentage of the building's all_area that it covers, computed by ganarateRatio. After a usage
 * row is posted or updated, fixUsedRatio recomputes every row of that building rounded to two
 * decimals, sets the building's same_used flag and adds any rounding shortfall to one row. Reads
 * build display objects that turn coded usage fields into Thai labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;

namespace LTax4.Controllers
{
    [ApiController]
    public class BuildingController : ControllerBase
    {
        /// <summary>
        /// Used by every action and private helper here; the helpers call SaveChanges themselves,
        /// so their writes are committed step by step rather than as one unit.
        /// </summary>
        private readonly DatabaseContext _context;

        /// <summary>
        /// Constructed here rather than injected, and used only to fetch owner details for
        /// GetBuildingById.
        /// </summary>
        private readonly General _general;

        private readonly ReportHelper _reportHelper;
        public BuildingController(DatabaseContext context)
        {
            _context = context;
            _general = new General();
            _reportHelper = new ReportHelper();
        }

        #region Building ESRI

        /// <summary>
        /// Get Building List
        /// </summary>
        /// <returns></returns>
        [HttpGet("api/Building")]
        [Authorize]
        public IEnumerable<Building> GetBuilding()
        {
            // Returns the whole Building set with no filter; the query runs when the response is
            // serialized.
            return _context.Building;
        }

        /// <summary>
        /// Display form of one BuildingUsed row, where coded type fields become Thai labels and
        /// area becomes text that can show the width x length formula.
        /// </summary>
        public class BUDisplay
        {
            /// <summary>
            /// 1-based position in the list built by getBUDisplay, not a database key.
            /// </summary>
            public int no { get; set; }
            public int buid { get; set; }
            public string used_type { get; set; }
            public string who_used { get; set; }
            public string area { get; set; }
            public string floor_no { get; set; }
            public double used_area { get; set; }

            /// <summary>
            /// The default 0 is overwritten by getBUDisplay with the row's stored value, which may
            /// be null.
            /// </summary>
            public double? used_ratio { get; set; } = 0;
            public string notes { get; set; }


        }

        /// <summary>
        /// Response shape of GetBuildingById; owner is a list, but only one entry is ever added to
        /// it.
        /// </summary>
        public class BuildingDisplay
        {
            public Models.Building Building { get; set; }
            public List<OwnerDetail> owner { get; set; }
            public List<BUDisplay> BuildingUsages { get; set; }
        }

        /// <summary>
        /// Loads every usage row of building bid and maps each one to a BUDisplay, numbering them
        /// 1, 2, 3… in the order the query returns them; a building with no rows gives an empty
        /// list.
        /// </summary>
        private List<BUDisplay> getBUDisplay(int bid)
        {
            BUDisplay BUItem;
            int rowNo = 1;

            List<BUDisplay> BUList = new List<BUDisplay>();
            List<BuildingUsed> BU = _context.BuildingUsed.Where(b => b.bid == bid).ToList();
            if (BU != null)
            {
                foreach (BuildingUsed BUs in BU)
                {
                    BUItem = new BUDisplay();
                    BUItem.buid = BUs.buid;
                    BUItem.no = rowNo;
                    // Full-area rows show the area alone. Otherwise, when both width and length
                    // are present, the text is a formula: width "4", length "5" and area 20 give
                    // "4 x 5 = 20". If either is missing, it falls back to the area alone.
                    if (BUs.full_area_check == true)
                    {
                        BUItem.area = BUs.area.ToString();
                    }
                    else
                    {
                        string width = BUs.width;
                        string length = BUs.length;
                        if (string.IsNullOrEmpty(width) || string.IsNullOrEmpty(length))
                        {
                            BUItem.area = BUs.area.ToString();
                        }
                        else
                        {
                            BUItem.area = width + " x " + length + " = " + BUs.area;
                        }
                    }
                    
                    BUItem.floor_no = BUs.floor_no;
                    // Codes 1, 2, 3, 4, 6 and 7 get labels; any other value, including 5 or null,
                    // leaves used_type null. The checks are independent ifs, and at most one can
                    // match.
                    if (BUs.used_type == 1)
                    {
                        BUItem.used_type = "ใช้เป็นที่อยู่อาศัย";
                    }
                    if (BUs.used_type == 2)
                    {
                        BUItem.used_type = "ใช้ประกอบการค้า / อาชีพ";
                    }
                    if (BUs.used_type == 6)
                    {
                        BUItem.used_type = "ให้เช่า";
                    }
                    if (BUs.used_type == 7)
                    {
                        BUItem.used_type = "ติดแบบป้าย";
                    }
                    if (BUs.used_type == 3)
                    {
                        BUItem.used_type = "หาดกิจประโยชน์";
                    }
                    if (BUs.used_type == 4)
                    {
                        BUItem.used_type = "อื่น ๆ";
                    }
                    // Only who_used codes 1 and 2 are labelled; other values leave the field null.
                    if (BUs.who_used == 1)
                    {
                        BUItem.who_used = "เจ้าของ";
                    }
                    if (BUs.who_used == 2)
                    {
                        BUItem.who_used = "ผู้เช่า";
                    }
                    // A null area gives 0 here, while the area text above shows an empty string
                    // for the same null.
                    BUItem.used_area = BUs.area.GetValueOrDefault();
                    BUItem.notes = BUs.notes;
                    BUItem.used_ratio = BUs.used_ratio;
                    BUList.Add(BUItem);

                    rowNo = rowNo + 1;
                }
            }

            return BUList;
        }
        /// <summary>
        /// Get Building Detail By ID
        /// </summary>
        /// <param name="bid"></param>
        /// <returns></returns>
        [Authorize]
        [HttpGet("api/Building/{bid}")]
        public IActionResult GetBuildingById(int bid)
        {
            var building = _context.Building.FirstOrDefault(b => b.bid == bid);
            if (building == null)
            {
                // 404 when no building has this bid.
                return NotFound();
            }
            BuildingDisplay BD = new BuildingDisplay();
            BD.Building = building;
            List<OwnerDetail> ownerList = new List<OwnerDetail>();
            // Looks up the single owner through the building's oid.
            ownerList.Add(_general.getOwnerDetail(building.oid));
            BD.owner = ownerList;
            BD.BuildingUsages = getBUDisplay(building.bid);

            return new ObjectResult(BD);
        }

        /// <summary>
        /// Create New Building
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        [Authorize]
        [HttpPost("api/Building")]
        public async Task<IActionResult> PostBuilding([FromBody] Models.Building building)
        {
            // The main-home check runs before model validation. With bid 0 in the body, any
            // existing main_home=1 building on the same ref_luid blocks the post; with a nonzero
            // bid, that bid is excluded from the count.
            if (building.main_home == 1 && checkLandHome(building.ref_luid, building.bid) == true)
            {
                return BadRequest(new { message = "Main Home Already Exist" });
            }
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            // The user id comes from decrypting the authenticated identity name and is stamped on
            // the record.
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            building.uid = uid;
            building.create_at = DateTime.Now;
            building.modify_at = DateTime.Now;
            _context.Building.Add(building);
            // Saving first lets EF fill in building.bid from the database. The usage row below
            // needs that key, and ganarateRatio reads the stored building.
            await _context.SaveChangesAsync();
            // The land-use type decides whether a default usage row is made, and it is also copied
            // straight into that row's used_type.
            var lu_type = _context.Landused.Where(l => l.luid == building.ref_luid).FirstOrDefault().lu_type;
            if (lu_type != 5)
            {
                var building_used = new BuildingUsed();
                building_used.bid = building.bid;
                building_used.annual = building.annual;
                // A no_floor equal to the Thai building label is kept as is; any other value is
                // prefixed, e.g. "2" becomes "ชั้น 2".
                if (building.no_floor == "โรงเรือน")
                {
                    building_used.floor_no = "โรงเรือน";
                }
                else
                {
                    building_used.floor_no = "ชั้น " + building.no_floor;
                }
                // The row covers all_area, so ganarateRatio yields 100 when all_area is positive
                // and 0 when it is null or zero.
                building_used.full_area_check = true;
                building_used.area = building.all_area;
                building_used.used_type = lu_type;
              
                building_used.used_ratio = ganarateRatio(building_used.bid, building_used.area.GetValueOrDefault());
                building_used.create_at = DateTime.Now;
                _context.BuildingUsed.Add(building_used);
                _context.SaveChanges();
            }
           
            
            // Responds 201 with the saved building, pointing at the GetBuilding action with its
            // bid.
            return CreatedAtAction("GetBuilding", new {bid = building.bid}, building);
        }


        /// <summary>
        /// Calculate the percentage of the building's total area that is used
        /// </summary>
        /// <param name="bid"></param>
        /// <param name="areaUsed"></param>
        /// <returns></returns>
        private double ganarateRatio(int bid, double areaUsed)
        {
            // Reads the building untracked so no tracked entity is touched; a null all_area counts
            // as 0. Example: areaUsed 30 and all_area 120 give 25. The result is not rounded here,
            // since fixUsedRatio rounds later.
            double all_area = _context.Building.AsNoTracking().FirstOrDefault(b => b.bid == bid).all_area ?? 0;

            // A zero or negative total returns 0 instead of dividing by it.
            if (all_area > 0)
            {
                return ((100 * areaUsed)/all_area);
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Recomputes and normalizes the ratios of all usage rows of building bid. Callers save the
        /// new or changed row first, so that this query sees it.
        /// </summary>
        private void fixUsedRatio(int bid)
        {
            double[] resultExport;
            var BU = _context.BuildingUsed.Where(b => b.bid == bid).ToList();
            // dup ends as 1 if any row's used_type differs from the type taken from the first row,
            // and stays 0 when all rows share one type or there are none.
            int dup = 0;
            int? cbuid;
            cbuid = 0;
            foreach (var buu in BU)
            {
                if (cbuid == 0)
                {
                    dup = 0;
                    cbuid = buu.used_type;
                }
                if ((cbuid != buu.used_type))
                {
                    dup = 1;
                }
            }
            // The building's same_used flag is saved before the ratios are recomputed.
            var BUilding = _context.Building.Where(b => b.bid == bid).FirstOrDefault();
            BUilding.same_used = dup;
            double? all_area = BUilding.all_area;
            double all_areaFix = all_area ?? 0;
            _context.Building.Update(BUilding);
            _context.SaveChanges();
            // Six buckets summing ratios by usage code: 1→[0], 2→[1], 3→[2], 4→[3], 6→[4], 7→[5].
            // Rows of any other code are recomputed but not summed.
            resultExport = new double[6];
            foreach (var bu in BU)
            {
                // The area goes through a string and TryParse; a null area gives "" and so parses
                // to 0.
                string areavalue = bu.area.ToString();
                double areaValueFix = 0.0;
                double.TryParse(areavalue, out areaValueFix);
                // Rounded to two decimals. For example, three rows of area 1 in a building of area
                // 3 each get 33.33, for a sum of 99.99.
                double ratio = all_areaFix > 0 ? Math.Round((((100 * areaValueFix) / all_areaFix) + 0), 2) : 0;
                bu.used_ratio = ratio;
                Console.WriteLine("-------" + bu.used_ratio);
                _context.BuildingUsed.Update(bu);
                // Each row is saved on its own as it is updated.
                _context.SaveChanges();
                int? cb = bu.used_type;

                if (cb == 1)
                {
                    resultExport[0] = resultExport[0] + ((double)bu.used_ratio);

                }
                if (cb == 2)
                {
                    resultExport[1] = resultExport[1] + ((double)bu.used_ratio);

                }
                if (cb == 3)
                {
                    resultExport[2] = resultExport[2] + ((double)bu.used_ratio);

                }
                if (cb == 4)
                {
                    resultExport[3] = resultExport[3] + ((double)bu.used_ratio);

                }
                if (cb == 6)
                {
                    resultExport[4] = resultExport[4] + ((double)bu.used_ratio);

                }
                if (cb == 7)
                {
                    resultExport[5] = resultExport[5] + ((double)bu.used_ratio);

                }

            }
            // The shortfall is only applied when the sum is above 99 and below 100, such as 99.99,
            // which leaves about 0.01. A sum of 99 or less, where the rows do not cover the
            // building, is left alone, and so is a sum of 100 or more.
            var sumAll = resultExport.Sum();
            if (sumAll > 99)
            {
                var remind = 100 - sumAll;
                Console.WriteLine("ค่าเผื่อ = " + remind);
                if (remind > 0)
                {
                    // Exactly one bucket gets the remainder, in priority order: type 1, then 6 or
                    // 7, then 2, then 3, then 4. Each later condition requires every
                    // higher-priority bucket to be zero. Within a bucket, the first matching row
                    // the query returns gets it. Example: a type 2 row at 33.33 and a type 6 row
                    // at 66.66 make the type 6 row 66.67.
                    if (resultExport[0] > 0)
                    {
                        var BU0 = _context.BuildingUsed.Where(b => b.bid == bid && b.used_type == 1).FirstOrDefault();
                        BU0.used_ratio = BU0.used_ratio + remind;
                        _context.BuildingUsed.Update(BU0);
                        _context.SaveChanges();
                    }
                    if (resultExport[4] > 0 || resultExport[5] > 0)
                    {
                        if(resultExport[0] == 0)
                        {
                            // When both 6 and 7 rows exist, the first one returned by either code
                            // takes the remainder.
                            var BU0 = _context.BuildingUsed.Where(b => b.bid == bid && (b.used_type == 6 || b.used_type == 7)).FirstOrDefault();
                            BU0.used_ratio = BU0.used_ratio + remind;
                            _context.BuildingUsed.Update(BU0);
                            _context.SaveChanges();
                        }
                    }
                    if (resultExport[1] > 0 && resultExport[0] == 0 && resultExport[4] == 0 && resultExport[5] == 0)
                    {
                        var BU0 = _context.BuildingUsed.Where(b => b.bid == bid && b.used_type == 2).FirstOrDefault();
                        BU0.used_ratio = BU0.used_ratio + remind;
                        _context.BuildingUsed.Update(BU0);
                        _context.SaveChanges();
                    }
                    if (resultExport[2] > 0 && resultExport[0] == 0 && resultExport[4] == 0 && resultExport[5] == 0 && resultExport[1] == 0)
                    {
                        var BU0 = _context.BuildingUsed.Where(b => b.bid == bid && b.used_type == 3).FirstOrDefault();
                        BU0.used_ratio = BU0.used_ratio + remind;
                        _context.BuildingUsed.Update(BU0);
                        _context.SaveChanges();
                    }
                    if (resultExport[3] > 0 && resultExport[0] == 0 && resultExport[4] == 0 && resultExport[5] == 0 && resultExport[1] == 0 && resultExport[2] == 0)
                    {
                        var BU0 = _context.BuildingUsed.Where(b => b.bid == bid && b.used_type == 4).FirstOrDefault();
                        BU0.used_ratio = BU0.used_ratio + remind;
                        _context.BuildingUsed.Update(BU0);
                        _context.SaveChanges();
                    }
                }
            }
}        

        /// <summary>
        /// Main Home Check
        /// </summary>
        /// <param name="luid"></param>
        /// <param name="bid"></param>
        /// <returns></returns>
        private bool checkLandHome(int luid, int bid)
        {
            // bid 0 stands for a new building, so any main home on the land use counts. Otherwise
            // the building itself is excluded. Returns true when another main_home=1 building
            // exists on luid.
            if (bid == 0)
            {
                if (_context.Building.Where(b => b.ref_luid == luid).Where(b => b.main_home == 1).Select(b => b).Count() > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            } else
            {
                if (_context.Building.Where(b => b.ref_luid == luid).Where(b => b.main_home == 1).Where(b => b.bid != bid).Select(b => b).Count() > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        [Authorize]
        [HttpGet("api/building/list/{year}")]
        public ActionResult getBuildingByYear(int year)
        {
            
            // Inner-joins Building to BuildingType on b_type = aid (aid cast to match the nullable
            // b_type), keeps buildings of the given annual, then joins the owner view on oid.
            // Buildings without a matching type or owner are dropped. Each result item holds
            // building, o and buildingtype.
            var data = _context.Building.Join(_context.BuildingType, 
                                    building => building.b_type, 
                                    buildingtype => (int?)buildingtype.aid, 
                                                (building, buildingtype) 
                                                => new { building, buildingtype })
                        .Where(r => r.building.annual == year)
                        .Join(_context.OwnerDetailsView,bo => bo.building.oid, o => o.owner_id, (bo,o) => new { bo.building, o ,bo.buildingtype})
                        .AsNoTracking()
                        .ToList();
            return Ok(data);
        }
        #endregion

        [Authorize]
        [HttpPut("api/Building/{id}")]
        public ActionResult updateBuilding(int id, [FromBody] Models.Building buildingModel)
        {
            // Resolves the land id from the land-use row; an unmatched ref_luid yields 0.
            int lid = _context.Landused.Where(l => l.luid == buildingModel.ref_luid).Select(l => l.lid).FirstOrDefault();
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            var b = _context.Building.AsNoTracking().FirstOrDefault(x => x.bid == id);
            var building = buildingModel;
            building.modify_at = DateTime.Now;
            building.uid = uid;
            building.bid = id;
            building.ref_lid = lid;
            // Update marks every property of the body object as modified, so the whole row is
            // written from the request, with the route id, the current user and the resolved land
            // id imposed on it.
            _context.Building.Update(building); 
            try
            {
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure answers 200 with the submitted model; success answers 204.
                return Ok(new { buildingModel });
            }
            return NoContent();
        }

        #region BuildingUsed
        /// <summary>
        /// Create New Building Used
        /// </summary>
        /// <param name="bu"></param>
        /// <returns></returns>
        [HttpPost("api/Building/bu")]
        [Authorize]
        public async Task<IActionResult> PostBuildingUsed([FromBody] BuildingUsed bu)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            // The parent building is read untracked; its no_floor and annual are copied onto the
            // new row.
            var building = _context.Building.AsNoTracking().FirstOrDefault(b => b.bid == bu.bid);
            if (bu.full_area_check == true)
            {
                // Full-area rows take their floor label from the building; other rows keep the
                // floor_no sent in the body.
                bu.floor_no = "ชั้น " + building.no_floor;
            }
            // This unrounded ratio is later replaced by fixUsedRatio, which must run after the
            // save so the new row is included.
            bu.used_ratio = ganarateRatio(bu.bid, bu.area.GetValueOrDefault());
            bu.create_at = DateTime.Now;
            bu.annual = building.annual;
            _context.BuildingUsed.Add(bu);
            await _context.SaveChangesAsync();
            fixUsedRatio(bu.bid);

            return StatusCode(201, bu);
            
        }
        [HttpGet("api/Building/bu/{buid}")]
        [Authorize]
        public ActionResult<BuildingUsed> GetBuildingUsedById(int buid)
        {
            // Looks up by primary key; 404 when absent.
            var building_used = _context.BuildingUsed.Find(buid);
            if (building_used == null)
            {
                return NotFound();
            }
            return Ok(building_used);
        }

        [Authorize]
        [HttpPut("api/Building/bu/{buid}")]
        public ActionResult<BuildingUsed> updateBuildingUsedById(int buid, [FromBody] BuildingUsed bu)
        {
            // The parent building is found through the bid in the body, not through the stored
            // row.
            var b = _context.Building.AsNoTracking().FirstOrDefault(x => x.bid == bu.bid);
            var ab = _context.BuildingUsed.AsNoTracking().FirstOrDefault(x => x.buid == buid);
            BuildingUsed building_used = bu;
            building_used.buid = buid;
            
            try
            {
                int noFloor = 0;
                int.TryParse(b.no_floor, out noFloor);
                if (building_used.full_area_check == true)
                {
                    // As on create, full-area rows get the building's floor label.
                    building_used.floor_no = "ชั้น " + b.no_floor;
                }
                building_used.used_ratio = ganarateRatio(building_used.bid, building_used.area.GetValueOrDefault());
                building_used.modify_at = DateTime.Now;
                building_used.annual = b.annual;
                // The body replaces the whole stored row under the route buid, and then all of the
                // building's ratios are recomputed.
                _context.BuildingUsed.Update(building_used);
                _context.SaveChanges();
                fixUsedRatio(building_used.bid);

            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure answers 200 with the submitted row; success answers 204.
                return Ok(building_used);
            }
            return NoContent();
        }


        /// <summary>
        /// Delete BuildingUsed
        /// </summary>
        /// <param name="buid"></param>
        /// <returns></returns>
        [HttpDelete("api/Building/bu/{buid}")]
        [Authorize]
        public async Task<ActionResult<BuildingUsed>> deleteBU([FromRoute] int buid)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Removing a row does not call fixUsedRatio, so the remaining rows' used_ratio and the
            // building's same_used keep their stored values.
            var BU = await _context.BuildingUsed.FindAsync(buid);
            if (BU == null)
            {
                return NotFound();
            }
            _context.BuildingUsed.Remove(BU);
            await _context.SaveChangesAsync();

            return Ok();
        }
        #endregion
        /// <summary>
        /// Delete Building
        /// </summary>
        /// <param name="bid"></param>
        /// <returns></returns>
        [HttpDelete("api/Building/{bid}")]
        [Authorize]
        public async Task<ActionResult<BuildingUsed>> deleteBuilding([FromRoute] int bid)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Returns 404 when the key is not found and an empty 200 after removal.
            var building = await _context.Building.FindAsync(bid);
            if (building == null)
            {
                return NotFound();
            }
            _context.Building.Remove(building);
            await _context.SaveChangesAsync();

            return Ok();
        }
    }
}
