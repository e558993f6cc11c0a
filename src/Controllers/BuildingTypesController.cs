/*
 * Exposes create, read, update and delete HTTP endpoints for BuildingType rows, plus a lookup by
 * the annual column, all working through the injected DatabaseContext. Each action reads or writes
 * the BuildingType set directly. PUT and DELETE look a row up by its aid key before changing it.
 * The private existence check is used only to sort a concurrency failure on update into a 404 or a
 * rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;

namespace LTax4.Controllers
{
    /// <summary>
    /// Authorize on the class applies to every action, so unauthenticated requests never reach
    /// these methods.
    /// </summary>
    [ApiController]
    [Authorize]
    public class BuildingTypesController : ControllerBase
    {
        private readonly DatabaseContext _context;

        public BuildingTypesController(DatabaseContext context)
        {
            _context = context;
        }

        // GET: api/BuildingTypes
        [HttpGet("api/BuildingTypes")]
        public IEnumerable<BuildingType> GetBuildingType()
        {
            // Returns the DbSet itself, so the query runs while the response is serialized and
            // every row is sent, with no paging or filter.
            return _context.BuildingType;
        }

        // GET: api/BuildingTypes/5
        [HttpGet("api/BuildingTypes/{id}")]
        public async Task<IActionResult> GetBuildingType([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var buildingType = await _context.BuildingType.FindAsync(id);

            if (buildingType == null)
            {
                return NotFound();
            }

            return Ok(buildingType);
        }

        // PUT: api/BuildingTypes/5
        [HttpPut("api/BuildingTypes/{id}")]
        public IActionResult PutBuildingType([FromRoute] int id, [FromBody] BuildingType buildingType)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The route id and the body's aid must match; a request to /5 whose body carries aid 6
            // is rejected before any database read.
            if (id != buildingType.aid)
            {
                return BadRequest();
            }

            // Loads the stored row so that only the four copied fields change; annual is not
            // copied, so it keeps its stored value.
            var _build = _context.BuildingType.FirstOrDefault(p => p.aid == id);
            if (_build == null)
            {
                return NotFound();
            }

            if (_build != null)
            {
                _build.aid = buildingType.aid;
                _build.bt_code = buildingType.bt_code;
                _build.bt_desc = buildingType.bt_desc;
                _build.bt_price = buildingType.bt_price;
            }

            try
            {
                _context.BuildingType.Update(_build);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Reached when saving hits a concurrency conflict; if the row no longer exists the
                // caller gets 404, otherwise the exception propagates.
                if (!BuildingTypeExists(id))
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

        // POST: api/BuildingTypes
        [HttpPost("api/BuildingTypes")]
        public async Task<IActionResult> PostBuildingType([FromBody] BuildingType buildingType)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            _context.BuildingType.Add(buildingType);
            await _context.SaveChangesAsync();

            // The Location header points at the single-item GET, using the aid the entity holds
            // after saving.
            return CreatedAtAction("GetBuildingType", new { id = buildingType.aid }, buildingType);
        }

        // DELETE: api/BuildingTypes/5
        [HttpDelete("api/BuildingTypes/{id}")]
        public async Task<IActionResult> DeleteBuildingType([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var buildingType = await _context.BuildingType.FindAsync(id);
            if (buildingType == null)
            {
                return NotFound();
            }

            _context.BuildingType.Remove(buildingType);
            await _context.SaveChangesAsync();

            return Ok();
        }

        private bool BuildingTypeExists(int id)
        {
            return _context.BuildingType.Any(e => e.aid == id);
        }

        [HttpGet("api/BuildingTypes/year/{id}")]
        public ActionResult<BuildingType> getBuildingTypeByYear(int id)
        {
            // Filters on annual equal to the route value, not on aid; with no match the response
            // is 200 with an empty list.
            var _data = _context.BuildingType.Where(p => p.annual == id).ToList();
            if (_data == null)
            {
                return NotFound();
            }
            else
            {
                return Ok(_data);
            }

        }
    }
}
