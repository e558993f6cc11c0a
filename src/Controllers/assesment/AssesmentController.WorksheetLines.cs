using System.Collections.Generic;
using System.Linq;
using LTax4.Models.assesment;

namespace LTax4.Controllers.assesment
{
    public partial class AssesmentController
    {
        /// <summary>
        /// The worksheet's lines for an owner and year, none chosen yet (as_flag "N"): one for each
        /// use of the owner's lands (lid, luid, the use's land price), one for each of the owner's
        /// buildings on a land use (bid, its price split by use as getBuildingUsePrices gives it) and
        /// one for each condo room the owner has (cdrid, the room price). totalPrice is the sum of
        /// the line.
        /// </summary>
        private List<PropertiesAssessment> getOwnerPropertyLines(int owner_id, int annual)
        {
            var lines = new List<PropertiesAssessment>();
            var lids = _context.LandOwner.Where(o => o.owner_id == owner_id).Select(o => o.lid).ToList();
            var luids = _context.Building.Where(b => b.oid == owner_id).Select(b => b.ref_luid).ToList();
            var uses = (from lu in _context.Landused
                        join l in _context.Land on lu.lid equals l.lid
                        where l.annual == annual && (lids.Contains(lu.lid) || luids.Contains(lu.luid))
                        select lu).ToList();
            foreach (var lu in uses)
            {
                var bps = getBuildingUsePrices(lu.luid, owner_id, lu.lu_type ?? 0);
                if (lids.Contains(lu.lid))
                {
                    var line = new PropertiesAssessment { lid = lu.lid, luid = lu.luid, as_flag = "N" };
                    putUsagePrice(line, lu.lu_type, bps.Any(b => b.living1 > 0), lu.total_price ?? 0);
                    lines.Add(line);
                }
                foreach (var b in bps)
                {
                    lines.Add(new PropertiesAssessment
                    {
                        lid = lu.lid, luid = lu.luid, bid = b.bid, as_flag = "N",
                        agriUsagePrice = b.agri, homeP1UsagePrice = b.living1, homeP2UsagePrice = b.living2,
                        homeO_UsagePrice = b.living3, otherUsagePrice = b.other, emptyUsagePrice = b.waste,
                        totalPrice = b.agri + b.living1 + b.living2 + b.living3 + b.other + b.waste
                    });
                }
            }
            var rooms = (from co in _context.CondoOwner
                         join r in _context.CondoRoom on co.cdr_id equals r.cdrid
                         where co.owner_id == owner_id && r.annual == annual
                         select r).ToList();
            foreach (var r in rooms)
            {
                var line = new PropertiesAssessment { cdrid = r.cdrid, as_flag = "N" };
                putUsagePrice(line, r.use_type, r.main_building == 1, r.total_price ?? 0);
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// Puts a price under its use (1 agriculture, 2 living: the main home or another, 3 other,
        /// 4 empty, 5 mixed) and into the line's total.
        /// </summary>
        private static void putUsagePrice(PropertiesAssessment line, int? type, bool mainHome, double price)
        {
            switch (type)
            {
                case 1: line.agriUsagePrice = price; break;
                case 2: if (mainHome) line.homeP1UsagePrice = price; else line.homeO_UsagePrice = price; break;
                case 3: line.otherUsagePrice = price; break;
                case 4: line.emptyUsagePrice = price; break;
                case 5: line.mixUsagePrice = price; break;
            }
            line.totalPrice = price;
        }
    }
}
