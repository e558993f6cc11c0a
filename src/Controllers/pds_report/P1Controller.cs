/*
 * Serves two authorized API endpoints for a yearly report built from PDS3_NEW rows. The POST
 * bulk-deletes PDS3_NEW rows whose pds_no is not listed in PDS3Management, then loads the year's
 * flag-0 rows and passes them to the report helper. The GET sums positive total_tax per land id
 * for the year and adds owner name, address and area from Land.
 */
using System;
using System.Linq;
using LTax4.Models;
using Z.EntityFramework.Extensions;
using LTax4.Models.report;
using System.Collections.Generic;
using LTax4.Helper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;

namespace LTax4.Controllers.pds_report
{
    [Authorize]
    [ApiController]
    public class P1Controller:ControllerBase
    {
        private readonly DatabaseContext _context;

        LTax4.Helper.ReportHelper reportHelper;
        LTax4.Helper.LandHelper landHelper;

        public P1Controller(DatabaseContext context)
        {
            _context = context;
            landHelper = new LTax4.Helper.LandHelper();
            reportHelper = new LTax4.Helper.ReportHelper();
        }

        [HttpPost("/api/report/pds1/{year}")]
        public ActionResult CreatePDS1Table(int year)
        {
            // This delete covers every year, not only the requested one, and runs before the load,
            // so unlisted rows never reach the helper.
            _context.PDS3_NEW.BulkDelete(_context.PDS3_NEW.Where(l => !_context.PDS3Management
                            .Select(b => b.PdsNumber)
                            .Contains(l.pds_no)));

            List<PDS3_NEW> datas = _context.PDS3_NEW.Where(l => l.flag == 0).Where(l => l.annual == year)
                                                    .Select(p => p).ToList();

            reportHelper.calUsedPrice17(datas);
            return Ok();
        }

        [HttpGet("/api/report/pds1/{year}/owner")]
        public ActionResult getPDS1Name(int year)
        {
            // Rows with total_tax of zero or less are filtered out, so a land whose rows sum to
            // nothing never appears in the result.
            var taxByLand = (from p in _context.PDS3_NEW.Where(l => l.annual == year)
                                                .Where(l => l.flag == 0)
                                                .Where(l => l.total_tax > 0)
                     group p by p.lid into g
                     select new
                     {
                         lid = g.Key,
                         l_owner = g.First().l_owner_id,
                         tax = g.Sum(items => items.total_tax)
                     }).ToList();

            // The join is an inner join, so a taxed lid with no matching Land row is left out of
            // the response.
            return Ok((from p in taxByLand
                       join q in _context.Land on p.lid equals q.lid
                       select new
                       {
                           lid = p.lid,
                           l_owner = p.l_owner,
                           name = q.full_name,
                           address = q.address,
                           land_area = q.total_wa,
                           tax = p.tax
                       }).ToList());

        }
    }
}
