/*
 * Serves authenticated JSON endpoints for province and amphoe records held in the injected
 * DatabaseContext. Each of the two gets a list, a lookup by string key, an update, a create and a
 * delete, and three further read-only lookups pass straight through to a helper object built in
 * the constructor. Update relies on the route id matching the key in the body, and create points
 * clients back at the single-item GET through CreatedAtAction. The two private existence checks
 * exist only to turn a concurrency failure on save into a 404.
 */
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LTax4.Controllers
{
    /// <summary>
    /// Authorize covers every action, so even plain lookups need an authenticated caller; each
    /// action carries its own absolute route rather than a class-level prefix.
    /// </summary>
    [Authorize]
    [ApiController]
    public class Sys_provinceController : ControllerBase
    {
        private readonly DatabaseContext _context;
        /// <summary>
        /// Built with no arguments rather than injected, so it is not handed the DatabaseContext
        /// this controller receives.
        /// </summary>
        private readonly LTax4.Helper.General _gen;

        public Sys_provinceController(DatabaseContext context)
        {
            _context = context;
            _gen = new LTax4.Helper.General();
        }

        // GET: api/Sys_province
        [HttpGet("api/Sys_province")]
        public ActionResult<IEnumerable<Sys_province>> GetSys_province()
        {
            // Returns the whole table sorted by province_name in one query; an empty table yields
            // an empty list, not a 404.
            return _context.Sys_province.OrderBy(x=> x.province_name).ToList();
        }
        [HttpGet("api/Sys_province/{id}")]
        public async Task<ActionResult<Sys_province>> GetSys_province(string id)
        {
            // FindAsync looks up by primary key and checks entities the context already tracks
            // before querying the database.
            var _Sys_province = await _context.Sys_province.FindAsync(id);

            if (_Sys_province == null)
            {
                return NotFound();
            }

            return _Sys_province;
        }

        // PUT: api/Sys_province/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("api/Sys_province/{id}")]
        public async Task<IActionResult> PutSys_province(string id, Sys_province sys_province)
        {
            // The URL key must equal the body's province_id; for example, PUT api/Sys_province/10
            // with province_id "11" gets a 400 before the database is touched.
            if (id != sys_province.province_id)
            {
                return BadRequest();
            }

            // Marking the detached body as Modified makes SaveChanges write every mapped column of
            // that row, so properties left out of the JSON are saved with their default values.
            _context.Entry(sys_province).State = EntityState.Modified;
            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency exception here can mean the row no longer exists; if so, report
                // 404, otherwise rethrow the original error.
                if (!Sys_provinceExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return NoContent();
        }

        // POST: api/Sys_province
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost("api/Sys_province")]
        public async Task<ActionResult<Sys_province>> PostSys_province(Sys_province sys_province)
        {
            // No key check here: province_id comes from the body, and a duplicate key fails inside
            // SaveChangesAsync without being caught.
            _context.Sys_province.Add(sys_province);
            await _context.SaveChangesAsync();

            // 201 response whose Location header is built from the GetSys_province action with the
            // saved entity's id.
            return CreatedAtAction("GetSys_province", new { id = sys_province.province_id}, sys_province);
        }


        // DELETE: api/Sys_province/5
        [HttpDelete("api/Sys_province/{id}")]
        public async Task<ActionResult<Sys_province>> DeleteSys_province(string id)
        {
            var _Sys_province = await _context.Sys_province.FindAsync(id);
            if (_Sys_province == null)
            {
                return NotFound();
            }

            // The delete is only sent to the database by SaveChangesAsync; the removed entity is
            // then returned in the response body.
            _context.Sys_province.Remove(_Sys_province);
            await _context.SaveChangesAsync();

            return _Sys_province;
        }

        /// <summary>
        /// Extra database query, used only after a failed save in the province update.
        /// </summary>
        private bool Sys_provinceExists(string id)
        {
            return _context.Sys_province.Any(e => e.province_id == id);
        }

        // Amphoe
        [HttpGet("api/Sys_amphoe")]
        public ActionResult<IEnumerable<Sys_amphoe>> GetSys_amphoe()
        {
            // Unlike the province list, no ordering is applied, so rows come back in whatever
            // order the database returns.
            return _context.Sys_amphoe.ToList();
        }
        [HttpGet("api/Sys_amphoe/{id}")]
        public async Task<ActionResult<Sys_amphoe>> GetSys_amphoe(string id)
        {
            var _Sys_amphoe = await _context.Sys_amphoe.FindAsync(id);

            if (_Sys_amphoe == null)
            {
                return NotFound();
            }

            return _Sys_amphoe;
        }

        // PUT: api/Sys_amphoe/5
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPut("api/Sys_amphoe/{id}")]
        public async Task<IActionResult> PutSys_amphoe(string id, Sys_amphoe sys_amphoe)
        {
            if (id != sys_amphoe.amphoe_id)
            {
                return BadRequest();
            }

            // Same whole-row overwrite as the province update; the id check above keeps the route
            // and body pointing at the same row.
            _context.Entry(sys_amphoe).State = EntityState.Modified;
            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                if (!Sys_amphoeExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return NoContent();
        }

        // POST: api/Sys_amphoe
        // To protect from overposting attacks, enable the specific properties you want to bind to, for
        // more details, see https://go.microsoft.com/fwlink/?linkid=2123754.
        [HttpPost("api/Sys_amphoe")]
        public async Task<ActionResult<Sys_amphoe>> PostSys_amphoe(Sys_amphoe sys_amphoe)
        {
            _context.Sys_amphoe.Add(sys_amphoe);
            await _context.SaveChangesAsync();

            // Location header points at the single-amphoe GET with the saved amphoe_id.
            return CreatedAtAction("GetSys_amphoe", new { id = sys_amphoe.amphoe_id }, sys_amphoe);
        }


        // DELETE: api/Sys_amphoe/5
        [HttpDelete("api/Sys_amphoe/{id}")]
        public async Task<ActionResult<Sys_amphoe>> DeleteSys_amphoe(string id)
        {
            var _Sys_amphoe = await _context.Sys_amphoe.FindAsync(id);
            if (_Sys_amphoe == null)
            {
                return NotFound();
            }

            _context.Sys_amphoe.Remove(_Sys_amphoe);
            await _context.SaveChangesAsync();

            return _Sys_amphoe;
        }

        private bool Sys_amphoeExists(string id)
        {
            return _context.Sys_amphoe.Any(e => e.amphoe_id == id);
        }

        /// <summary>
        /// None of these three lookups use the context; their results come entirely from the
        /// helper.
        /// </summary>
        [HttpGet("api/provinces")]
        public ActionResult<IEnumerable<Sys_province>> GetProvinces()
        {
            return _gen.getProvince();
        }

        [HttpGet("api/amphoes/{province_id}")]
        public ActionResult<IEnumerable<Sys_amphoe>> getAmhpoe(string province_id)
        {
            return _gen.getAmphoeByProvinceID(province_id);
        }

        /// <summary>
        /// The value passed to the helper is the amphoe id taken from the route.
        /// </summary>
        [HttpGet("api/tambons/{amphoe_id}")]
        public ActionResult<IEnumerable<Sys_tambon>> getTambons(string amphoe_id)
        {
            return _gen.getTambonByID(amphoe_id);
        }
    }
}
