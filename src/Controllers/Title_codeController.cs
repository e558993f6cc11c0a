/*
 * Exposes create, read, update and delete endpoints for authorized callers over the context's
 * Title_code set, keyed by ot_id. Reads return entities straight from the context, and each write
 * saves at once. The PUT handler checks whether the row exists only after a save hits a
 * concurrency conflict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Authorization;
using LTax4.Models;
using Newtonsoft.Json.Linq;
using System.Text.Encodings.Web;


namespace LTax4.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class Title_codeController : ControllerBase
    {
        private readonly DatabaseContext _context;

        public Title_codeController(DatabaseContext context)
        {
            _context = context;
        }

        // GET: api/Title_code
        [HttpGet]
        public ActionResult<IEnumerable<Title_code>> GetTitle_code()
        {
            // Loads the whole table into memory synchronously, with no paging or filter.
            return _context.Title_code.ToList();
        }

        // GET: api/Title_code/5
        [HttpGet("{id}")]
        public async Task<ActionResult<Title_code>> GetTitle_code(int id)
        {
            // FindAsync looks up by primary key and checks entities this context already tracks
            // before querying.
            var title_code = await this._context.Title_code.FindAsync(id);
            if (title_code == null)
            {
                return NotFound();
            }

            return title_code;
        }

        // PUT: api/Title_code/5
        [HttpPut("{id}")]
        public async Task<IActionResult> PutTitle_code(int id, [FromBody]Title_code title_code)
        {
            // The route id must equal the body's ot_id; for example, PUT api/Title_code/5 with
            // ot_id 6 returns 400 without touching the database.
            if (id != title_code.ot_id)
            {
                return BadRequest();
            }

            // Marking the whole entity Modified makes the save write every mapped column from the
            // body, not only changed ones.
            _context.Entry(title_code).State = EntityState.Modified;

            try
            {
                await this._context.SaveChangesAsync();
            }
            catch (DbUpdateConcurrencyException)
            {
                // A conflict with no matching row means it was deleted meanwhile and becomes 404;
                // any other conflict is rethrown.
                if (!Title_codeExists(id))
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

        // POST: api/Title_code
        [HttpPost]
        public async Task<ActionResult<Title_code>> PostTitle_code([FromBody]Title_code title_code)
        {
            this._context.Title_code.Add(title_code);
            await this._context.SaveChangesAsync();

            // ot_id is read after saving, so a database-generated key is in place for the Location
            // link to the GET-by-id action.
            return CreatedAtAction("GetTitle_code", new IdHolder<int>(title_code.ot_id), title_code);
        }

        // DELETE: api/Title_code/5
        [HttpDelete("{id}")]
        public async Task<ActionResult<Title_code>> DeleteTitle_code(int id)
        {
            var title_code = await _context.Title_code.FindAsync(id);
            if (title_code == null)
            {
                return NotFound();
            }

            this._context.Title_code.Remove(title_code);
            await this._context.SaveChangesAsync();

            return title_code;
        }

        private bool Title_codeExists(int id)
        {
            // Runs a separate existence query against the database instead of relying on tracked
            // state.
            return this._context.Title_code.Any(e => e.ot_id == id);
        }
    }
}
