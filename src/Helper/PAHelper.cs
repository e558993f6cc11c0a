/*
 * Recomputes and stores tax figures for two kinds of assessed asset, then totals them for one
 * assessment. Rows of the first kind, unflagged for a year and matched on either owner column, are
 * passed to ReportHelper.calUsedPrice17, which produces the result. Rows of the second kind are
 * joined to their condo room, given its area and price, assigned a rate and tax, and bulk-written
 * back. calNetTax sums total_tax over rows linked to an assessment through PA_PDS_LIST. All
 * methods share the one context made in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using LTax4.Models;
using LTax4.Models.report;
using Z.EntityFramework.Extensions;

namespace LTax4.Helper
{
    public class PAHelper
    {
        private readonly DatabaseContext ctx;
        private readonly ReportHelper helper;

        public PAHelper()
        {
            ctx = new DatabaseContext();
            helper = new ReportHelper();
        }

        public List<PDS3_NEW> updatePDS3_PRICE(int annual, int owner_id)
        {
            List<PDS3_NEW> datas = ctx.PDS3_NEW.Where(x => x.flag == 0 && x.annual == annual && (x.l_owner_id == owner_id || x.b_owner_id == owner_id)).Select(x => x).ToList();
            return helper.calUsedPrice17(datas);
        }

        public List<Models.PDS4_NEW> updatePDS4_PRICE(int annual, int owner_id)
        {

            var dataVec = ctx.PDS4_NEW.Where(x => x.flag_pds4 == 0 && x.annual == annual && x.owner_id == owner_id)
                .Join(ctx.CondoRoom, c => c.ref_cdr_id, d => d.cdrid, (c, d) => new { c, d });

            List<Models.PDS4_NEW> list = new List<Models.PDS4_NEW>();

            foreach (var x in dataVec)
            {
                // A null room area or price becomes 0; rows whose used_type is not 2 get only
                // these two copied values.
                x.c.total_area = x.d.total_area.GetValueOrDefault();
                x.c.total_price = x.d.total_price.GetValueOrDefault();
                if (x.c.used_type == 2)
                {
                    // With main_building 3 only the rate string changes; reduce and total_tax keep
                    // their stored values.
                    if (x.d.main_building == 3)
                    {
                        x.c.tax_rate = "0.1";
                    }
                    else
                    {
                        x.c.tax_rate = "0.3";
                        x.c.reduce = x.c.total_price;
                        if (x.c.total_price < 50000000)
                        {
                            x.c.total_tax = 0;

                            x.c.tax_rate = "-";
                            x.c.reduce = x.c.total_price;
                        }
                        else
                        {
                            x.c.reduce = 50000000;
                            // Example: price 60,000,000 gives reduce 50,000,000 and tax 10,000,000
                            // × 0.0003 = 3,000.
                            x.c.total_tax = (x.c.total_price - x.c.reduce) * 0.0003;
                            x.c.tax_rate = "0.3";
                        }


                    }
                }
                list.Add(x.c);
            }

            // Writes every changed row in one bulk operation instead of tracked SaveChanges.
            ctx.BulkUpdate(list);
            return list;

        }
        public double calNetTax(int pa_id)
        {
            var pds3_net = ctx.PA_PDS_LIST
                .Join(ctx.PDS3_NEW, c => c.pds_id, d => d.id, (c, d) => new { c, d })
                .Where(x => x.c.paid == pa_id && x.c.asset_type == 3)
                .Select(x => x.d);
            double total = 0;
            foreach (var pds in pds3_net)
            {
                // Null taxes count as 0, and an assessment with no linked rows returns 0.
                total += pds.total_tax.GetValueOrDefault();
            }
            var pds4_net = ctx.PA_PDS_LIST
                .Join(ctx.PDS4_NEW, c => c.pds_id, d => d.id, (c, d) => new { c, d })
                .Where(x => x.c.paid == pa_id && x.c.asset_type == 4)
                .Select(x => x.d);
            foreach (var pds in pds4_net)
            {
                total += pds.total_tax.GetValueOrDefault();
            }
            return total;
        }



    }
}
