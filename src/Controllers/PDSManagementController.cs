/*
 * Authenticated API for PDS3 and PDS4 batches: it checks whether a land or condo record already
 * appears in a year's data, lists a year's management rows, and deletes a batch with its detail
 * rows. Every query goes through the injected DatabaseContext. The check endpoints report their
 * result as a code inside a ValueHolder: 200 when nothing matches and 400 when something does.
 */
using CsvHelper;
using LTax4.Models;
using LTax4.Models.report;

using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;


using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;

using Z.EntityFramework.Extensions;


namespace LTax4.Controllers
{
    [Authorize]
    [ApiController]
    public class PDSManagementController : ControllerBase
    {
        private readonly DatabaseContext _context;

        public PDSManagementController(DatabaseContext context)
        {
            _context = context;
        }



        [HttpPost]
        [Route("api/pds3/{annual}/{lid}")]
        public ActionResult checkLandToPDS3(int annual, int lid)
        {
            // Only rows with flag 0 count, so rows with any other flag don't block a land id. For
            // example, two flag-0 rows for the same annual and lid give cnt 2, which returns 400.
            var cnt = (from t in _context.PDS3_NEW where t.annual == annual && t.flag == 0 && t.lid == lid select new { t.id }).Count();

            // The 200/400 is the response body, while the HTTP status itself is always 200 OK.
            return Ok(new ValueHolder<int>((cnt > 0) ? 400 : 200));
        }

        [Route("api/pds4/{annual}/{cdrid}")]
        [HttpPost]
        public ActionResult checkCondoHaveToPDS4(int annual, int cdrid)
        {
            // Unlike the PDS3 check, there is no flag filter, so any row with this annual and
            // ref_cdr_id gives 400.
            var cnt = (from t in _context.PDS4_NEW where t.annual == annual && t.ref_cdr_id == cdrid select new { t.id }).Count();

            return Ok(new ValueHolder<int>((cnt > 0) ? 400 : 200));
        }


        [HttpGet("api/pds3/{annual}")]
        public ActionResult getReportList(int annual)
        {
            var report = _context.PDS3Management.Where(p => p.annual ==annual).ToList ();

            return Ok(report);
        }

        [HttpDelete("api/pds3/{create_no}")]
        public ActionResult deletePDS3([FromRoute] int create_no)
        {
            if (!ModelState.IsValid){
                return BadRequest(ModelState);
            }

            // The batch is matched on PdsNumber, but its detail rows are matched on pds_no.
            var report = _context.PDS3Management.Where(p => p.PdsNumber == create_no ).FirstOrDefault();

            if (report == null){
                return NotFound();
            }


            // The batch's PDS3_NEW rows go with its management row, in the same SaveChanges.
            _context.PDS3_NEW.RemoveRange(_context.PDS3_NEW.Where(p => p.pds_no == create_no));
            _context.PDS3Management.Remove (report);
            _context.SaveChanges();

            return Ok(new ValueHolder<string>("Deleted"));
        }


     


        [HttpGet("api/pds4/{annual}")]
        public ActionResult getReportList4(int annual)
        {
            var report = _context.PDS4Management.Where(p => p.annual ==annual).ToList ();

            return Ok(report);
        }


        [HttpDelete("api/pds4/{create_no}")]
        public ActionResult deletePDS4([FromRoute] int create_no)
        {
            if (!ModelState.IsValid){
                return BadRequest(ModelState);
            }

            // For PDS4, both the management row and its detail rows are matched on pds_no.
            var report = _context.PDS4Management.Where(p => p.pds_no == create_no ).FirstOrDefault();

            if (report == null){
                return NotFound();
            }

            var pds4 = _context.PDS4_NEW.Where(p => p.pds_no == create_no ).ToList();


            _context.PDS4Management.Remove (report);

            // BulkDelete runs at once, so the detail rows are gone before SaveChanges removes the
            // management row.
            _context.BulkDelete(pds4);
          
            _context.SaveChanges();

            return Ok(new ValueHolder<string>("Deleted"));
        }

    }
}
