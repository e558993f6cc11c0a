/*
 * Builds approval report rows for every property assessment in one tax year whose owner lives in
 * the given village number (moo). The query joins each assessment to its owner details. Each pair
 * becomes a PDS6 item with a Thai-formatted date, the net tax in figures and in Thai baht words,
 * and counts of linked land, buildings and condos. All items return together as JSON, and the list
 * is empty when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Helper;
using LTax4.Models.report;
using MySql.Data.MySqlClient;
using GreatFriends;
using GreatFriends.ThaiBahtText;
using CsvHelper;
using LTax4;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;

// For more information on enabling MVC for empty projects, visit https://go.microsoft.com/fwlink/?LinkID=397860

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        // reports
        [Authorize]
        [HttpGet("/api/report/pds6/json/search/moo/{annual}/{moo}")]
        public ActionResult searchPdsByMoo(int moo, int annual)
        {
            // The moo number is compared as text, so moo 5 matches MooNumber "5" but not "05". The
            // inner join drops any assessment that has no matching owner row.
            var query =
        from b in dbContext.PA
        where b.annual == annual
        join o in dbContext.OwnerDetailsView on b.owner_id equals o.owner_id
        where o.MooNumber == moo.ToString()
        select new
        {
            Left = b,
            Right = o
        };
            List<PDS6> pdsList;
            // The municipal name is looked up once and reused for every row.
            string orgName = new General().getMunicipal();

            pdsList = new List<PDS6>();

            foreach (var q in query.AsNoTracking().ToList())
            {
                PropertyAssessment pa = q.Left;
                OwnerDetailsView ow = q.Right;
                PDS6 item = new PDS6();
                CultureInfo thaiCulture = new CultureInfo("th-TH");
                DateTime recDate = DateTime.Now;
                // TryParse always overwrites recDate, so an unparseable date leaves
                // DateTime.MinValue, not the current time.
                DateTime.TryParse(pa.pa_date.ToString(), out recDate);
                // th-TH uses the Buddhist calendar, so a 2024 date prints its year as 2567.
                item.rec_date = "ขออนุมัติ  ณ  วันที่  " + recDate.ToString("dd", thaiCulture) + " " + recDate.ToString("MMMM", thaiCulture) + "  ปี  " + recDate.ToString("yyyy", thaiCulture);
                item.org_name = orgName;
                item.tax = pa.net_tax;
                decimal amount = Convert.ToDecimal(pa.net_tax);
                item.tax_text = GreatFriends.ThaiBahtText.ThaiBahtTextUtil.ThaiBahtText(amount, UsesEt.TensOnly, Unit.Baht, 2, true);
                item.annual = pa.annual;
                item.name = ow.prefix + ow.fname + " " + ow.lname;
                item.rec_no = "รายการเลขที่ : " + pa.pa_no;
                item.pa_id = pa.pa_id;
                item.pop_id = ow.pop_id;
                // Link rows of asset type 3 feed both the land and building counts below, and type
                // 4 feeds the condo count, so each assessment costs five more queries.
                var landIds = dbContext.PA_PDS_LIST.Where(a => a.paid == pa.pa_id && a.asset_type == 3).Select(a => a.pds_id).ToList();
                var condoIds = dbContext.PA_PDS_LIST.Where(a => a.paid == pa.pa_id && a.asset_type == 4).Select(a => a.pds_id).ToList();
                var landCount = dbContext.PDS3_NEW.Where(a => landIds.Contains(a.id)).Where(a => a.l_first == 1).Where(a => a.flag == 0).Select(a => new { a }).Count();
                // This uses the same ids as the land count but counts rows whose b_first is 1,
                // still only where flag is 0.
                var buildingCount = dbContext.PDS3_NEW.Where(a => landIds.Contains(a.id)).Where(a => a.b_first == 1).Where(a => a.flag == 0).Select(a => a).Count();
                var condoCount = dbContext.PDS4_NEW.Where(a => condoIds.Contains(a.id)).Select(a => new { a }).Count();
                item.no_land = landCount.ToString();
                item.no_building = buildingCount.ToString();
                item.no_condo = condoCount.ToString();
                pdsList.Add(item);
            }
            return Ok(pdsList);
        }

    }
}
