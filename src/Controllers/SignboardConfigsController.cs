/*
 * Serves signboard configuration records over HTTP behind the Authorize attribute: list all, fetch
 * one by key, replace description and fee, create, delete, and filter by the annual field. Each
 * action works directly on the context's SignboardConfigs set and saves its own changes. Lookups
 * by key use aid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;

namespace LTax4.Controllers
{
    [Authorize]
    [ApiController]
    public class SignboardConfigsController : ControllerBase
    {
        private readonly DatabaseContext _context;

        public SignboardConfigsController(DatabaseContext context)
        {
            _context = context;
        }

        // GET: api/SignboardConfigs
        [HttpGet("api/SignboardConfigs")]
        public IEnumerable<SignboardConfig> GetSignboardConfigs()
        {
            // The set is returned as is, so the query runs when the response is serialized and
            // every row is sent, unfiltered and unpaged.
            return _context.SignboardConfigs;
        }

        // GET: api/SignboardConfigs/5
        [HttpGet("api/SignboardConfigs/{id}")]
        public async Task<IActionResult> GetSignboardConfig([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // FindAsync searches by primary key and may return an entity the context already
            // tracks without querying the database.
            var signboardType = await _context.SignboardConfigs.FindAsync(id);

            if (signboardType == null)
            {
                return NotFound();
            }

            return Ok(signboardType);
        }

        // PUT: api/SignboardConfigs/5
        [HttpPut("api/SignboardConfigs/{id}")]
        public IActionResult PutSignboardConfig([FromRoute] int id, [FromBody] SignboardConfig signboardConfig)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The route id must equal the body's aid; route 5 with aid 6 gets 400 before any
            // lookup happens.
            if (id != signboardConfig.aid)
            {
                return BadRequest();
            }
            var existing = _context.SignboardConfigs.FirstOrDefault(n => n.aid == id);

            if (existing != null)
            {
                // Only sign_desc and fee actually change here, since aid already equals id; fields
                // not copied, such as annual, keep their stored values.
                existing.aid = signboardConfig.aid;
                existing.sign_desc = signboardConfig.sign_desc;
                existing.fee = signboardConfig.fee;
            }
            else
            {
                return NotFound();
            }

            try
            {
                // Update marks every property of the tracked row as modified, so SaveChanges
                // writes all columns, not just the two copied above.
                _context.SignboardConfigs.Update(existing);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // On a concurrency conflict, a row deleted since the lookup yields 404; any other
                // conflict is rethrown to the caller.
                if (!SignboardTypeExists(id))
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

        // POST: api/SignboardConfigs
        [HttpPost("api/SignboardConfigs")]
        public async Task<IActionResult> PostSignboardConfig([FromBody] SignboardConfig signboardConfig)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            _context.SignboardConfigs.Add(signboardConfig);
            await _context.SaveChangesAsync();

            // The Location header is built from GetSignboardConfig's route using aid as it stands
            // after saving.
            return CreatedAtAction(nameof(GetSignboardConfig), new { id = signboardConfig.aid }, signboardConfig);
        }

        // DELETE: api/SignboardConfigs/5
        [HttpDelete("api/SignboardConfigs/{id}")]
        public async Task<IActionResult> DeleteSignboardConfig([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var signboardType = await _context.SignboardConfigs.FindAsync(id);
            if (signboardType == null)
            {
                return NotFound();
            }

            _context.SignboardConfigs.Remove(signboardType);
            await _context.SaveChangesAsync();

            // Success answers 200 with no body, whereas PUT answers 204.
            return Ok();
        }

        private bool SignboardTypeExists(int id)
        {
            return _context.SignboardConfigs.Any(e => e.aid == id);
        }

        [HttpGet("api/SignboardConfigs/year/{id}")]
        public async Task<ActionResult<BuildingType>> getSignboardConfigsByYear(int id)
        {
            // Here id is matched against annual, not aid; ToListAsync gives an empty list when no
            // row matches, so such a year answers 200 with an empty array.
            var signboardt = await _context.SignboardConfigs.Where(t => t.annual == id).ToListAsync();

            if (signboardt == null)
            {
                return NotFound();
            }

            return Ok(signboardt);
        }



    }
}
