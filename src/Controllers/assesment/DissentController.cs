/*
 * Exposes create, read, update and delete endpoints for Dissent records. Each action works
 * directly on the injected DatabaseContext's Dissent set, and each write saves at once, so every
 * request is its own unit of work. All routes require an authenticated caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Controllers.assesment
{
    [ApiController]
    [Authorize]
    public class DissentController : ControllerBase
    {
        private DatabaseContext _context;
        public DissentController(DatabaseContext context)
        {
            _context = context;
        }

        [HttpPost("/api/dissent")]

        public ActionResult createNew([FromBody] Dissent inVal)
        {
            // Add marks the posted entity as new, and SaveChanges inserts it, so any
            // store-generated key shows up in the returned object.
            _context.Dissent.Add(inVal);
            _context.SaveChanges();
            return Ok(inVal);
        }
        [HttpPut("/api/dissent/{id}")]
        public ActionResult update([FromRoute] Int32 id, [FromBody] Dissent inVal)
        {
            // Update marks the whole body as modified, so every column is overwritten; the row is
            // chosen by the key inside the body, not by the route id.
            _context.Dissent.Update(inVal);
            _context.SaveChanges();
            return Ok(inVal);
        }

        [HttpGet("/api/dissent/{id}")]

        public ActionResult getById([FromRoute] Int32 id)
        {
            var dissent = _context.Dissent.Where(s => s.ds_id == id).FirstOrDefault();

            return Ok(dissent);
        }

        [HttpGet("/api/dissents")]

        public ActionResult getAll([FromRoute] Int32 id)
        {
            // Returns the entire set unfiltered; the query runs when the result is serialized.
            var dissents = _context.Dissent;
            return Ok(dissents);
        }

        [HttpDelete("/api/dissent/{id}")]

        public ActionResult Delete([FromRoute] Int32 id)
        {
            // The row is loaded first so that a missing id returns 404 before anything is removed.
            var dissent = _context.Dissent.Where(s => s.ds_id == id).FirstOrDefault();
            if (dissent == null)
            {
                return NotFound();
            }
            _context.Dissent.Remove(dissent);
            _context.SaveChanges();
            return Ok(dissent);

        }
    }
}
