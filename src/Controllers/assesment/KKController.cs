/*
 * Builds two tax report lists for one assessment year. Each list comes from PA records with
 * positive net_tax joined to their Owner, with each record's Payment.tax values summed into
 * pay_tax. searchKK1 returns every matching record with its paid total. searchKK2 keeps only
 * records whose net_tax exceeds that total and puts the outstanding amount in diff_tax. In both
 * actions, search_type picks owners whose o_type is 1 or is not 1, and search_type 1 can also
 * filter by a codept4 prefix. The injected DatabaseContext serves both actions, and each joined
 * row issues its own Payment query inside the loop.
 */
using System.Collections.Generic;
using System.Linq;
using LTax4.Models;
using LTax4.Models.assesment;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using MySql.Data;
using MySql.Data.MySqlClient;
using System;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Authorization;
using System.Web;
using NetTopologySuite.Geometries;
using ProxyKit;
using System.Net.Http;
using NetTopologySuite.IO;
using LTax4.Models.payment;
using DevExpress.XtraReports.UI;

/// <summary>
/// KK Controller
/// </summary>
namespace LTax4.Controllers.assesment
{
    /// <summary>
    /// Callers must be authenticated to reach any action here, and ApiController returns 400 on its
    /// own when the JSON body fails to bind.
    /// </summary>
    [Authorize]
    [ApiController]
    public class KKController : ControllerBase
    {

        /// <summary>
        /// Holds the context passed in by the constructor; every query in both actions runs through
        /// this one instance.
        /// </summary>
        private DatabaseContext _context;

        public KKController(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// ค้นหารายชื่อ KK1
        /// </summary>
        [HttpPost("/api/report/kk1/json")]
        public ActionResult searchKK1([FromBody]SearchKK search)
        {
            // If search_type is neither 1 nor 2, no branch runs and the response is an empty JSON
            // array.
            List<TaxReportRow> results = new List<TaxReportRow>();
            if (search.search_type == 1)
            {
                // A null or empty search_text skips the codept4 filter; this branch and the else
                // differ only in that filter.
                if (string.IsNullOrEmpty(search.search_text))
                {
                    // ToList loads the whole join before the loop, so the Payment queries inside
                    // run on the same context after this result is complete.
                    foreach (var query in _context.PA
                        .Where(a => a.annual == search.annual)
                        .Where(a => a.net_tax > 0)
                        .Join(_context.Owner, a => a.owner_id, b => b.owner_id, (a, b) => new { c = a, d = b })
                        .Where(a => a.d.o_type == 1)
                        .OrderBy(a => a.d.fname)
                        .Select(a => new { a.c, a.d }).ToList()
                    )
                    {
                        // flname joins prefix, fname and lname with single spaces, and a null part
                        // counts as empty, so a null prefix gives " John Smith" with a leading
                        // space.
                        var item = new TaxReportRow
                        {
                            flname = query.d.prefix + " " + query.d.fname + " " + query.d.lname,
                            pop_id = query.d.pop_id,
                            net_tax = query.c.net_tax
                        };
                        // Sum over an empty list gives 0, so a record with no payments shows
                        // pay_tax 0; payments of 300 and 200 give 500.
                        item.pay_tax = _context.Payment.Where(b => b.ref_pa_id == query.c.pa_id).Select(b => b.tax).ToList().Sum();
                        results.Add(item);
                    }
                }
                else
                {
                    // StartsWith is a prefix match, so search_text "10" matches codept4 "1001" but
                    // not "2100".
                    foreach (var query in _context.PA
                        .Where(a => a.annual == search.annual)
                        .Where(a => a.net_tax > 0)
                        .Join(_context.Owner, a => a.owner_id, b => b.owner_id, (a, b) => new { c = a, d = b })
                        .Where(a => a.d.codept4.StartsWith(search.search_text))
                        .Where(a => a.d.o_type == 1)
                        .OrderBy(a => a.d.fname)
                        .Select(a => new { a.c, a.d }).ToList()
                    )
                    {
                        var item = new TaxReportRow
                        {
                            flname = query.d.prefix + " " + query.d.fname + " " + query.d.lname,
                            pop_id = query.d.pop_id,
                            net_tax = query.c.net_tax
                        };
                        item.pay_tax = _context.Payment.Where(b => b.ref_pa_id == query.c.pa_id).Select(b => b.tax).ToList().Sum();
                        results.Add(item);
                    }
                }


            }
            // Type 2 ignores search_text and has no OrderBy, so rows come back in whatever order
            // the database yields.
            if (search.search_type == 2)
            {
                foreach (var query in _context.PA
                    .Where(a => a.annual == search.annual)
                    .Where(a => a.net_tax > 0)
                    .Join(_context.Owner, a => a.owner_id, b => b.owner_id, (a, b) => new { c = a, d = b })
                    .Where(a => a.d.o_type != 1)
                    .Select(a => new { a.c, a.d }).ToList()
                )
                {
                    var item = new TaxReportRow
                    {
                        flname = query.d.prefix + " " + query.d.fname + " " + query.d.lname,
                        pop_id = query.d.pop_id,
                        net_tax = query.c.net_tax
                    };
                    item.pay_tax = _context.Payment.Where(b => b.ref_pa_id == query.c.pa_id).Select(b => b.tax).ToList().Sum();
                    results.Add(item);
                }
            }
            return Ok(results);
        }

        /// <summary>
        /// ค้นหารายชื่อ KK2
        /// </summary>
        [HttpPost("/api/report/kk2/json")]
        public ActionResult searchKK2([FromBody]SearchKK search)
        {
            List<TaxReportRow> results = new List<TaxReportRow>();
            if (search.search_type == 1)
            {
                // The empty-text test sits inside the query here, so one loop covers both cases;
                // unlike searchKK1 there is no ordering by fname.
                foreach (var query in _context.PA
                    .Where(a => a.annual == search.annual)
                    .Where(a => a.net_tax > 0)
                    .Join(_context.Owner, a => a.owner_id, b => b.owner_id, (a, b) => new { c = a, d = b })
                    .Where(a => string.IsNullOrEmpty(search.search_text) || a.d.codept4.StartsWith(search.search_text))
                    .Where(a => a.d.o_type == 1)
                    .Select(a => new { a.c, a.d }).ToList()
                )
                {
                    var item = new TaxReportRow
                    {
                        flname = query.d.prefix + " " + query.d.fname + " " + query.d.lname,
                        pop_id = query.d.pop_id,
                        net_tax = query.c.net_tax
                    };
                    item.pay_tax = _context.Payment.Where(b => b.ref_pa_id == query.c.pa_id).Select(b => b.tax).ToList().Sum();
                    // With net_tax 1000 and payments totalling 400, diff_tax becomes 600 and the
                    // row is kept; a total of 1000 or more drops the row, so fully paid and
                    // overpaid records never appear.
                    if (item.net_tax > item.pay_tax)
                    {
                        item.diff_tax = item.net_tax - item.pay_tax;
                        results.Add(item);
                    }
                }
            }
            // Type 2 applies the same outstanding-balance test as type 1, but without any codept4
            // filter.
            if (search.search_type == 2)
            {
                foreach (var query in _context.PA
                    .Where(a => a.annual == search.annual)
                    .Where(a => a.net_tax > 0)
                    .Join(_context.Owner, a => a.owner_id, b => b.owner_id, (a, b) => new { c = a, d = b })
                    .Where(a => a.d.o_type != 1)
                    .Select(a => new { a.c, a.d }).ToList()
                )
                {
                    var item = new TaxReportRow
                    {
                        flname = query.d.prefix + " " + query.d.fname + " " + query.d.lname,
                        pop_id = query.d.pop_id,
                        net_tax = query.c.net_tax
                    };
                    item.pay_tax = _context.Payment.Where(b => b.ref_pa_id == query.c.pa_id).Select(b => b.tax).ToList().Sum();
                    if (item.net_tax > item.pay_tax)
                    {
                        item.diff_tax = item.net_tax - item.pay_tax;
                        results.Add(item);
                    }
                }
            }

            return Ok(results);
        }


        /// <summary>
        /// These actions never set address, so it serializes as null, and diff_tax stays 0 in every
        /// searchKK1 row.
        /// </summary>
        public class TaxReportRow
        {
            public string flname { get; set; }
            public string pop_id { get; set; }
            public string address { get; set; }
            public double net_tax { get; set; }
            public double pay_tax { get; set; }
            public double diff_tax { get; set; }
        }

        /// <summary>
        /// annual must equal PA.annual exactly; search_type 1 selects owners with o_type 1 and 2
        /// selects all other owners, while search_text is only read for type 1.
        /// </summary>
        public class SearchKK
        {
            public int annual { get; set; }
            public int search_type { get; set; }
            public string search_text { get; set; }
        }
    }
}
