/*
 * Serves the HTTP endpoints a GIS client uses against the land-tax database. It finds lands
 * lacking a parcel code, writes parcel codes and unit prices back to land rows, and signs users
 * in. It also stores uploaded files, keeps the map extent for the current year and returns parcel
 * and owner details. Each action reads or writes through the injected DatabaseContext, with
 * General supplying the current year and LandHelper supplying land lookups, area figures and
 * land-type text. Most land queries keep only rows with flag 0, and writes gather changed rows in
 * a list and save them with one BulkUpdate call.
 */
using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.IO;

namespace LTax4.Controllers
{
    [ApiController]
    [EnableCors("AllowAll")]
    public class LTaxGISController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private LTax4.Helper.General _function;
        static readonly HttpClient client = new HttpClient();
        LandHelper _landFunction;

        private readonly IUserService _userService;
        /// <summary>
        /// Only the context and user service come from dependency injection; General and LandHelper
        /// are built fresh with each controller instance and are given no context.
        /// </summary>
        public LTaxGISController(DatabaseContext context,IUserService userService) {
            _context = context;
            _function = new General();
            _landFunction = new LandHelper();
            _userService = userService;
        }
        private void updatePCSale() {
            var ls = (from raw in _context.Land
                      where (raw.parcel_code.Equals(string.Empty)||raw.parcel_code.Equals(string.Empty))
                      select new {
                          raw.lid,raw.parcel_code,raw.dn
                      });

        }
        [HttpGet("api/lands/check/noParcel")]
        public ActionResult getNotFoundParcelCode(int id)
        {
            // Selects lid and dn of every land whose parcel code is null or empty, across all
            // years and flags; the query runs when the result is serialized.
            var ls = (from raw in _context.Land
                      where (raw.parcel_code.Equals(null) || raw.parcel_code.Equals(string.Empty))
                      select new
                      {
                          raw.lid,
                          raw.dn
                      });
            return Ok(ls);
        }
        [HttpPut("api/LTaxGIS/update/pc")]
        public ActionResult updatePcCode([FromBody] List<Land> landList)
        {
            var l = new List<Land>();
            foreach (var _item in landList)
            {
                // Matches on dn among rows with flag 0 and takes the first; input items with no
                // match are skipped without error, so the response does not tell which codes were
                // applied.
                var r = (from raw in _context.Land where raw.dn.Equals(_item.dn) && raw.flag == 0 select raw).FirstOrDefault();
                if (r != null)
                {
                    r.parcel_code = _item.parcel_code;

                    l.Add(r);
                }
                    
            }
            // All matched rows are written in a single bulk call after the loop; the list is empty
            // when nothing matched.
            _context.BulkUpdate(l);
            return Ok();
        }
        [HttpPost("api/LTaxGIS/login")]
        public IActionResult login([FromBody] LoginModel loginModel)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    var user = _userService.Authenticate(loginModel.username, loginModel.password);
                    // A uid of 0 from the user service is taken as a failed sign-in.
                    if (user.uid == 0)
                    {
                        return Unauthorized();
                    }
                    return Ok(user);
                }
                catch (Exception ex)
                {
                    // The message goes into ModelState but is not sent back: the client gets the
                    // same bare 401 as for bad credentials or an invalid model.
                    ModelState.AddModelError("message", ex.Message);
                }
            }

            return Unauthorized();
        }
        [HttpPost("api/LTaxGIS/upload")]
        public IActionResult UploadSqlite() {
            try {
                // Only the first form file is read; a request with no file throws here and ends in
                // the 500 below.
                var file = Request.Form.Files[0];

                if (file.Length > 0)
                {
                    // The uploads have a folder of their own: no upload takes the place of a
                    // file of the program's.
                    string ep = Path.Combine(Environment.CurrentDirectory, "upFilesGIS");
                    Directory.CreateDirectory(ep);
                    // Path.GetFileName keeps only the last part of the client's file name, and
                    // FileMode.Create overwrites an earlier upload with the same name.
                    using (var fileStream = new FileStream(Path.Combine(ep, Path.GetFileName(file.FileName)), FileMode.Create))
                    {
                        file.CopyTo(fileStream);
                    }
                    return Ok(new StatusResponse<int>(200));
                }
                   
            }catch(Exception ex) {
                Console.WriteLine(ex.ToString());
                return StatusCode(500);
            }
           // Reached only when the first file has zero length.
           return BadRequest();
        }
        [HttpGet("api/LTaxGIS/extent")]
        public ActionResult getExtent()
        {
            var currentAnnual = _function.getCurrentYear();
            // The extent is the lt_val of the DocumentConfig row for the current year whose
            // lt_desc is "extent".
            var data = (from raw in _context.DocumentConfig where raw.annual.Equals(currentAnnual.ToString()) && raw.lt_desc.Equals("extent") select raw);

            // Returns the first matching row's value; with no row for the year the response is 200
            // with no body.
            foreach (var i in data.ToList())
                return Ok(new extentSummary<string>(i.lt_val));
            return Ok();
        }

        [HttpPost("api/LTaxGIS/extent")]
        public ActionResult UpdateExtent([FromBody]MapExtent extent)
        {
            var currentAnnual = _function.getCurrentYear();
            var data = (from raw in _context.DocumentConfig where raw.annual.Equals(currentAnnual.ToString()) && raw.lt_desc.Equals("extent") select raw);

            var s = data.ToList();
            System.Console.WriteLine("Size " + s.Count().ToString());
            // Only the first matching row is changed and saved before returning; with no extent
            // row for the year nothing is created and the call returns 400.
            foreach (var i in s)
            {
              
                System.Console.WriteLine("Size " + extent.xmax);

                // Stored order is xmin, ymin, xmax, ymax: 100.5, 13.7, 101 and 14 give
                // "100.5,13.7,101,14", and a null coordinate becomes an empty field, as in
                // "100.5,,101,14".
                i.lt_val = extent.xmin.ToString() + "," + extent.ymin.ToString() + "," + extent.xmax.ToString() + "," + extent.ymax.ToString();
                _context.DocumentConfig.Update(i);
                _context.SaveChanges();
                return Ok("SAVED");
               
            }
            return BadRequest();
        }

        [HttpGet("api/LTaxGIS/parcelInfo/{selType}")]
        [ProducesAttribute("text/csv")]
        public IActionResult getCSVLandused(int selType)
        {
            var currentYear = _function.getCurrentYear();
            // Only selType 0 has a result, the current year's land rows with flag 0; any other
            // value gets 200 with no body.
            if (selType == 0)
            {

                var sp = (from lands in _context.Land
                          where lands.annual.Equals(currentYear) && lands.flag.Equals(0)
                          select new GIS_Parcel()
                          {
                              // tb_f is the constant "LTAX" on every row.
                              pc_code = lands.parcel_code,
                              dn = lands.dn,
                              l_type = lands.l_type,
                              tb_f = "LTAX"
                          }
                         ).ToList();

                return Ok(sp);
            }

            return Ok();
        }
        [HttpPost("api/LTaxGIS/updateParcelPrice")]
        public ActionResult updateLandPricePerUnit([FromBody]List<UpdatePrice> listprice)
        {
            var currentYear = _function.getCurrentYear();
            var l = new List<Land>();
            foreach (var i in listprice)
            {
                // The helper looks the land up by year and parcel code; a lid of 0 on the returned
                // land marks a code with no land, which is skipped.
                var land = _landFunction.getLandByPC(currentYear.ToString(), i.parcel_code);
                if (land.lid != 0)
                {
                    land.price = i.price;
                    land.total_price = Convert.ToDouble(land.price) * LandHelper.convert2Area(land.Rai, land.Ngan, land.Wah);
                    land.modify_at = DateTime.Now;
                    l.Add(land);
                }
            }
            _context.BulkUpdate(l);
            return Ok();
        }
        [HttpGet("api/LTaxGIS/landinfo/search")]
        public ActionResult searchLandInfoByPC(string pc, int annual)
        {
            // The three views for the year are loaded whole into memory, then matched to each land
            // by dn below.
            var ls = (from pt in _context.OwnerPropertyView where pt.annual.Equals(annual) && pt.flag.Equals(0) select pt).ToList();
            var guildview = (from pt in _context.GuildView where pt.annual.Equals(annual) && pt.flag.Equals(0) select pt).ToList();
            var wellview = (from pt in _context.WellView where pt.annual.Equals(annual) && pt.flag.Equals(0) select pt).ToList();
            // The database part joins each land with parcel code pc to its owners, so a land with
            // two owners yields two rows, each carrying the district name found from tambon_id; a
            // land with no LandOwner row yields none. AsEnumerable moves the rest into memory,
            // where the loaded lists can be searched.
            var q = from r in (from lf in _context.Land
                    where lf.annual.Equals(annual)
                    && lf.flag.Equals(0)
                    && (lf.parcel_code.Equals(pc))
                    let dis = (from d in _context.Districts where d.district_code.Equals(lf.tambon_id) select d.district).FirstOrDefault()
                    join lo in _context.LandOwner on lf.lid equals lo.lid
                    join fn in _context.OwnerDetailsView on lo.owner_id equals fn.owner_id
                    select new { fn, lf, dis }).AsEnumerable()
                    let fn = r.fn
                    let lf = r.lf
                    let dis = r.dis
                    select new
                    {
                        d = fn,
                        l = lf,
                        downs = (from p in ls where p.dn.Equals(lf.dn) select p.oname).ToList(),
                        pt = (from p in ls where p.dn.Equals(lf.dn) select p.price).ToList(),
                        pnd = (from p in ls where p.dn.Equals(lf.dn) select p.nm_in_land).ToList(),
                        dis
                    };
            var result = q.ToList();
            // data is not enumerated here; it is built when the response is serialized, which is
            // when getLandType and the per-dn owner and groundpath lookups run.
            var data = from l in result
                       select new CsvParcelView
                       {
                           lid = l.l.lid,
                           annual = l.l.annual,
                           parcel_code = l.l.parcel_code,
                           dn = l.l.dn,
                           rt = l.l.rw,
                           oname = l.d.name,
                           district = l.dis,
                           area = LandHelper.convert2Area(l.l.Rai, l.l.Ngan, l.l.Wah),
                           size = LandHelper.convert2AreaString(l.l.Rai, l.l.Ngan, l.l.Wah),
                           rows = LandHelper.convert2TN(l.l),
                           type_land_desc = _landFunction.getLandType(l.l.l_type),
                           road = l.l.road,
                           price = l.l.price,
                           total_price = l.l.total_price,
                           noted = l.l.notes,

                           owners = (from o in guildview where o.dn.Equals(l.l.dn) select o).ToList(),
                           groundpath = (from o in wellview where o.dn.Equals(l.l.dn) select o).ToList()
                       };

            return Ok(data);
        }
        [DisableRequestSizeLimit]
        [HttpPost("api/LTaxGIS/landinfo/search")]
        public ActionResult persoSearchLandInfoByPC([FromBody] LandInfoSerach value)
        {
            // Same join as the GET search, with pc and annual taken from the body and the result
            // materialized at once.
            var ls = (from lf in _context.Land
                      where lf.annual.Equals(value.annual)
                      && lf.flag.Equals(0)
                      && lf.parcel_code.Equals(value.pc)
                      let dis = (from d in _context.Districts where d.district_code.Equals(lf.tambon_id) select d.district).FirstOrDefault()
                      join lo in _context.LandOwner on lf.lid equals lo.lid
                      join fn in _context.OwnerDetailsView on lo.owner_id equals fn.owner_id
                      select new
                      {
                          d = fn,
                          l = lf,
                          dis
                      }).ToList();
            var l = new List<CsvParcelView>();
            // Owner properties for the year are loaded once and filtered per land in memory.
            var owners = (from pt in _context.OwnerPropertyView where pt.annual.Equals(value.annual) && pt.flag.Equals(0) select pt).ToList();
            foreach (var p in ls)
            {
                // Each row issues its own WaterSupply query for the land's dn, keeping only the
                // power values.
                l.Add(new CsvParcelView()
                {
                    lid = p.l.lid,
                    annual = p.l.annual,
                    parcel_code = p.l.parcel_code,
                    dn = p.l.dn,
                    rt = p.l.rw,
                    oname = p.d.name,
                    district = p.dis,
                    area = LandHelper.convert2Area(p.l.Rai, p.l.Ngan, p.l.Wah),
                    size = LandHelper.convert2AreaString(p.l.Rai, p.l.Ngan, p.l.Wah),
                    rows = LandHelper.convert2TN(p.l),
                    type_land_desc = _landFunction.getLandType(p.l.l_type),
                    road = p.l.road,
                    price = p.l.price,
                    total_price = p.l.total_price,
                    noted = p.l.notes,

                    owners = owners.Where(e => e.dn.Equals(p.l.dn)).ToList(),
                    watersources = (from w in _context.WaterSupply where w.dn.Equals(p.l.dn) select w.power).ToList(),

                });

            }

            return Ok(l);


        }

        /// <summary>
        /// Row shape of the parcel listing: parcel code, dn, land type and a source tag.
        /// </summary>
        public class GIS_Parcel
        {
            public string pc_code { get; set; }
            public string dn { get; set; }
            public string l_type { get; set; }
            public string tb_f { get; set; }
        }
        /// <summary>
        /// Body of the POST search: parcel code and year.
        /// </summary>
        public class LandInfoSerach
        {
            public string pc { get; set; }
            public int annual { get; set; }
        }
        /// <summary>
        /// Map bounds as sent by the client; any coordinate may be null.
        /// </summary>
        public class MapExtent
        {
            public double? xmin { get; set; }
            public double? xmax { get; set; }
            public double? ymin { get; set; }
            public double? ymax { get; set; }
        }
        /// <summary>
        /// One price change; price is text and is parsed to double when the total is computed.
        /// </summary>
        public class UpdatePrice
        {
            public string parcel_code { get; set; }
            public string price { get; set; }
        }
    }
}
