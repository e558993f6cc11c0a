/*
 * Builds PDS6 records for one year's PA rows whose owner's first name starts with the given text.
 * Each PA row is joined to OwnerDetailsView by owner_id. For each pair the loop formats a Thai
 * date and a Thai text form of the tax amount, then counts linked land, building and condo records
 * found through PA_PDS_LIST. The list is returned as JSON and is empty when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using LTax4.Models.report;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        [HttpGet("/api/report/pds6/json/search/txt/{annual}/{text}")]
        [Authorize]
        public ActionResult searchPdsByText(string text, int annual)
        {
            // StartsWith is a prefix match, and one PDS6 is built per joined PA and owner pair, so
            // an owner with several PA rows that year appears several times.
            var data = (
                    from c in dbContext.PA.Where(b => b.annual == annual)
                    join o in dbContext.OwnerDetailsView on c.owner_id equals o.owner_id
                    where o.fname.StartsWith(text)
                    select new { c, o }
                ).AsNoTracking().ToList();
            var general = new General();
            var org_name = general.getMunicipal();
            var lst = new List<PDS6>();
            foreach(var b in data) {
                var a = b.c;
                var own = b.o;
                var landIds = new List<int>();
                var condoIds = new List<int>();
                var res = new PDS6();
                CultureInfo culture = new CultureInfo("th-TH");
                DateTime ndate = DateTime.Now;
                // When pa_date's text fails to parse, TryParse sets ndate to DateTime.MinValue,
                // overwriting the Now value set above.
                DateTime.TryParse(a.pa_date.ToString(), out ndate);
                // The th-TH culture formats the year in the Buddhist era, so a date in 2024 prints
                // its year as 2567.
                res.rec_date = "วันที่ " + ndate.ToString("%d", culture) + " " + ndate.ToString("MMMM", culture) + " พ.ศ. " + ndate.ToString("yyyy", culture);
                res.org_name = org_name;
                res.tax = a.net_tax;
                var amount= Convert.ToDecimal(a.net_tax);
                res.tax_text= GreatFriends.ThaiBahtText.ThaiBahtTextUtil.ThaiBahtText(amount, GreatFriends.ThaiBahtText.UsesEt.TensOnly, GreatFriends.ThaiBahtText.Unit.Baht, 2);
                res.annual = a.annual;
                res.name = own.prefix + own.fname + " "+  own.lname;
                res.rec_no = "ที่ " +  a.pa_no;
                res.pa_id = a.pa_id;
                res.pop_id = own.pop_id;
                // Ids with asset_type 3 are counted against PDS3_NEW below, and ids with
                // asset_type 4 against PDS4_NEW.
                landIds = (from d in dbContext.PA_PDS_LIST where d.paid==a.pa_id && d.asset_type==3 select d.pds_id).ToList();
                condoIds = (from e in dbContext.PA_PDS_LIST where e.paid == a.pa_id && e.asset_type == 4 select e.pds_id).ToList();

                // Land and building counts use the same ids but separate first-flags, and only
                // rows with flag 0 count.
                var num_land = (from d in dbContext.PDS3_NEW where landIds.Contains(d.id) && d.l_first == 1 && d.flag==0 select d).Count();
                var num_build = (from d in dbContext.PDS3_NEW where landIds.Contains(d.id) && d.b_first == 1 && d.flag == 0 select d).Count();
                var num_condo = (from d in dbContext.PDS4_NEW where condoIds.Contains(d.id) select d).Count();
                res.no_land = num_land.ToString();
                res.no_building = num_build.ToString();
                res.no_condo = num_condo.ToString();
                lst.Add(res);
            }

            return Ok(lst);
        }
    }
}
