/*
 * Exposes create, read, update and delete endpoints under api/Sys_tambon for Sys_tambon records,
 * keyed by the string tambon_id, to authorized callers. Each action works directly on the injected
 * DatabaseContext and saves at once, so every write is its own SaveChangesAsync call.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Cors;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using LTax4.Models;

namespace LTax4.Controllers
{
    [Authorize]
    [ApiController]
    [Route("api/[controller]")]
    public class Sys_tambonController : ControllerBase
    {
        private readonly DatabaseContext _context;
        
        public Sys_tambonController(DatabaseContext context)
        {
            _context = context;
        }

        [HttpGet]
        public ActionResult<IEnumerable<Sys_tambon>> GetSys_tambon()
        {
            // Loads the whole table in one synchronous query, with no paging or filter.
            return _context.Sys_tambon.ToList();
        }

        [HttpGet("{id}")]
        public async Task<ActionResult<Sys_tambon>> GetSys_tambon(string id)
        {
            var sys_tambon = await _context.Sys_tambon.FindAsync(id);

            if (sys_tambon == null)
            {
                return NotFound();
            }

            return sys_tambon;
        }

        [HttpPut("{id}")]
        public async Task<IActionResult> PutSys_tambon(string id, Sys_tambon sys_tambon)
        {
            // The route id and the body key must agree; a mismatch gives 400 before the database
            // is touched.
            if (id != sys_tambon.tambon_id)
            {
                return BadRequest();
            }

            // Attaching as Modified makes the update write every column from the request body,
            // without loading the stored row first.
            _context.Entry(sys_tambon).State = EntityState.Modified;
            try
            {
                await _context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A concurrency failure on a row that no longer exists becomes 404; any other one
                // is rethrown.
                if (!Sys_tambonExists(id))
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

        [HttpPost]
        public async Task<ActionResult<Sys_tambon>> PostSys_tambon(Sys_tambon sys_tambon)
        {
            _context.Sys_tambon.Add(sys_tambon);
            await _context.SaveChangesAsync();

            // Replies 201 with a Location header built from the single-record GET route and the
            // new key.
            return CreatedAtAction(nameof(GetSys_tambon), new { id = sys_tambon.tambon_id }, sys_tambon);
        }

        [HttpDelete("{id}")]
        public async Task<ActionResult<Sys_tambon>> DeleteSys_tambon(string id)
        {
            var sys_tambon = await _context.Sys_tambon.FindAsync(id);
            if (sys_tambon == null)
            {
                return NotFound();
            }

            _context.Sys_tambon.Remove(sys_tambon);
            await _context.SaveChangesAsync();

            return sys_tambon;
        }

        private bool Sys_tambonExists(string id)
        {
            return _context.Sys_tambon.Any(e => e.tambon_id == id);
        }
    }
}
