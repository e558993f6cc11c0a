using System.Collections.Generic;
using System.Linq;

using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Z.EntityFramework.Extensions;
using LTax4.Models;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Cors;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Authorization;
using Newtonsoft.Json.Linq;
using LTax4.Helper;

namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class TransferController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private readonly General _general;

        public TransferController(DatabaseContext context)
        {
            _context = context;
            _general = new General();
        }

        /// <summary>
        /// Type 4 replaces a condominium unit's owners and type 1 a land parcel's; any other type
        /// does nothing yet still returns 200.
        /// </summary>
        [HttpPut("api/transfer/{type}/{id}")]
        public ActionResult transfer(int type, int id, [FromBody] List<Transfer> olist)
        {
            using var transaction = _context.Database.BeginTransaction();
            if (type == 4)
            {
                var oldCondoOwners = _context.CondoOwner.Where(e => e.cdr_id == id);
                // BulkDelete runs straight against the database outside SaveChanges, so the old
                // owners are gone before any new row is added; the transaction restores them if
                // a later insert fails.
                _context.BulkDelete(oldCondoOwners);

                // Line numbers follow the request list order starting at 1, so a list of three
                // owners gets lines 1, 2 and 3.
                int condoLine = 1;
                foreach (Transfer item in olist)
                {
                    var condoOwner = new Condo_owner();
                    condoOwner.owner_id = item.owner_id;
                    condoOwner.line_no = condoLine;
                    condoLine++;
                    condoOwner.cdr_id = id;
                    _context.CondoOwner.Add(condoOwner);
                    // Saving inside the loop writes each owner separately; a failure part way
                    // rolls the whole transfer back.
                    _context.SaveChanges();
                }
            }

            if (type == 1)
            {
                var oldLandOwners = _context.LandOwner.Where(e => e.lid == id);
                _context.BulkDelete(oldLandOwners);

                int landLine = 1;
                foreach (Transfer item in olist)
                {
                    var landOwner = new LandOwner();
                    landOwner.owner_id = item.owner_id;
                    landOwner.line_no = landLine;
                    landLine++;
                    landOwner.lid = id;
                    _context.LandOwner.Add(landOwner);
                    _context.SaveChanges();
                }

                // Buildings are read without tracking because BulkUpdate writes them directly
                // rather than through change tracking.
                var buildings = _context.Building.Where(e => e.ref_lid == id).AsNoTracking();
                var updatedBuildings = new List<Building>();
                foreach (Building building in buildings)
                {
                    // Each building on the parcel goes to the first owner in the new list; an
                    // empty list throws here, and the parcel keeps its old owners.
                    building.oid = olist[0].owner_id;
                    updatedBuildings.Add(building);
                }
                _context.BulkUpdate(updatedBuildings);
            }

            transaction.Commit();

            return Ok();
        }
    }
}
