/*
 * Builds the property-tax report lines for one owner, year and pa_id by joining PDS3_NEW rows to
 * their PA_PDS_LIST entries and turning each joined row into a PropertyTaxLine. Each row takes one
 * of three paths: the owner holds only the land, the owner holds both land and building, or the
 * owner holds only the building. Each path picks how asset price, reduction and tax are filled in,
 * with separate handling for mixed-use ratios and land use type 5. Land and building lines are
 * numbered with two separate counters, lines valued at zero are dropped, and every kept line is
 * given the same Owner record.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using LTax4.Models.report;
using LTax4.Helper;
using LTax4.Models.assesment;

namespace LTax4.Controllers
{
    public partial class Report17Controller : ControllerBase
    {
        /// <summary>
        /// Returns lines in the order the query yields rows; with no matching rows the result is
        /// empty but the Owner lookup still runs.
        /// </summary>
        private List<PropertyTaxLine> BuildReport(int annual, int owner_input, int pa_id)
        {
            // Read once before the loop; only the two land-owning paths put it on a line as
            // org_name.
            var municipal_name = (new General()).getMunicipal();

            // Rows are included only if they are unflagged (flag 0), belong to the given year and
            // pa_id (linked as asset_type 3), and name the owner as either land owner or building
            // owner. They are read without tracking because they are never saved.
            var pds_list = dbContext.PDS3_NEW
                .Join(dbContext.PA_PDS_LIST,
                      pds => pds.id,
                      parent => parent.pds_id,
                      (pds, parent) => new { p1 = pds, p2 = parent })
                .Where(x => x.p2.paid == pa_id && x.p2.asset_type == 3)
                .Where(x => x.p1.annual == annual)
                .Where(x => x.p1.l_owner_id == owner_input || x.p1.b_owner_id == owner_input)
                .Where(x => x.p1.flag == 0)
                .Select(x => new
                {
                    p1 = x.p1,
                    p2 = x.p2
                })
                .AsNoTracking()
                .ToList();

            // Land numbers start at 1 and advance only on rows with l_first == 1, so the other
            // rows of a split land unit carry no number.
            int land_no = 1;
            // Building numbers run on their own counter and advance only on rows with b_first ==
            // 1, in the two paths that include a building.
            int building_no = 1;

            List<PropertyTaxLine> return_pds = new List<PropertyTaxLine>();

            foreach (var pds in pds_list)
            {
                // The zone is the first fetched row on the same land unit (luid) that is flagged
                // as the first row of its land. It is searched only among the rows already
                // filtered by owner, year and pa_id, so its land use type decides how mixed-use
                // rows are treated; with no such row, the row itself, which carries the same land
                // use type, stands in for it.
                var zone = pds_list.Where(x => x.p1.luid == pds.p1.luid).Where(x => x.p1.l_first == 1).FirstOrDefault() ?? pds;

                // The first-row flags are copied first because the numbering checks below read
                // them from the new line.
                PropertyTaxLine temp_pds = new PropertyTaxLine
                {
                    l_first = pds.p1.l_first,
                    b_first = pds.p1.b_first,

                };

                //Land 1. only land, 2. land L_ID owner 3. Land B_ID owner
                if ((pds.p1.l_owner_id != pds.p1.b_owner_id) && pds.p1.l_owner_id == owner_input)
                {
                    // The owner holds the land here while someone else holds the building, so only
                    // land figures are filled in.
                    temp_pds.org_name = municipal_name;
                    if (temp_pds.l_first == 1)
                    {
                        temp_pds.no = land_no;
                      
                        land_no += 1;
                    }
                    // Land details are copied as they are; the price fields set just below act as
                    // defaults that the branches may overwrite.
                    temp_pds.land_type = pds.p1.land_type;
                    temp_pds.dn = pds.p1.dn;
                    temp_pds.lu_type = pds.p1.lu_type;
                    temp_pds.rai = pds.p1.rai;
                    temp_pds.yawn = pds.p1.yawn;
                    temp_pds.wa = pds.p1.wa;
                    temp_pds.lu_area = pds.p1.lu_area;
                    temp_pds.price_per_wa = pds.p1.price_per_wa;
                    temp_pds.total_price = pds.p1.total_price;
                    temp_pds.lu_type = pds.p1.lu_type;
                    // A mixed-use row whose zone has lu_type 2, 6 or 7 matches no inner branch, so
                    // it keeps these full-price defaults.
                    temp_pds.asset_price = pds.p1.total_price;
                    temp_pds.reduce = pds.p2.usageReduce;
                    temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                    temp_pds.total_tax = pds.p2.totalTax;
                    temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;

                    // In this path a null ratio is not treated as mixed use and goes on to the
                    // lu_type checks.
                    if (pds.p1.mix_ratio != 100 && pds.p1.mix_ratio != null)
                    {
                        if (zone.p1.lu_type != 2 && zone.p1.lu_type != 6 && zone.p1.lu_type != 7)
                        {
                            // The land value is scaled by the usage share, e.g. lu_area 400 at
                            // price_per_wa 1,000 with mix_ratio 60 gives 400,000 × 60 / 100 =
                            // 240,000.
                            temp_pds.asset_price = (pds.p1.lu_area * pds.p1.price_per_wa * pds.p1.mix_ratio) / 100;
                            temp_pds.b_type = pds.p1.mix_ratio + " %";
                            temp_pds.reduce = pds.p2.usageReduce;
                            temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                            temp_pds.total_tax = pds.p2.totalTax;
                            temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                            // The line shows the building use type and drops the per-area land
                            // figures, since the value is now a share rather than area times
                            // price.
                            temp_pds.lu_type = pds.p1.bu_type;
                            temp_pds.lu_area = null;
                            temp_pds.price_per_wa = null;
                            temp_pds.total_price = null;
                        }
                    }
                    else if (pds.p1.lu_type == 5)
                    {
                        // Land use type 5 keeps its full price as asset value but shows a fixed
                        // label and rate text, with reduction, net value and tax all zero.
                        temp_pds.b_type       = "ที่ดินของรัฐ (ไม่ต้องเสียๆ ภาษี)";
                        temp_pds.asset_price  = pds.p1.total_price;
                        temp_pds.reduce       = 0;
                        temp_pds.net_asset_price = 0;
                        temp_pds.total_tax       = 0;
                        temp_pds.tax_rate_text = "อัตราภาษี 1.2";
                    }
                    else
                    {
                        // Plain land sets the same values as the defaults above.
                        temp_pds.asset_price = pds.p1.total_price;
                        temp_pds.reduce = pds.p2.usageReduce;
                        temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                        temp_pds.total_tax = pds.p2.totalTax;
                        temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                    }
                }
                else if (pds.p1.l_owner_id == pds.p1.b_owner_id && pds.p1.l_owner_id == owner_input)//same owner both land and building
                {
                    // Land and building belong to the same owner, so one line carries both land
                    // and building figures.
                    temp_pds.org_name = municipal_name;
                    if (temp_pds.l_first == 1)
                    {
                        temp_pds.no = land_no;               
                        land_no += 1;
                    }
                    temp_pds.land_type = pds.p1.land_type;
                    temp_pds.dn = pds.p1.dn;
                    temp_pds.lu_type = pds.p1.lu_type;
                    temp_pds.rai = pds.p1.rai;
                    temp_pds.yawn = pds.p1.yawn;
                    temp_pds.wa = pds.p1.wa;
                    temp_pds.lu_area = pds.p1.lu_area;
                    temp_pds.price_per_wa = pds.p1.price_per_wa;
                    temp_pds.total_price = pds.p1.total_price;
                    temp_pds.lu_type = pds.p1.lu_type;
                    temp_pds.lu_type = pds.p1.lu_type;


                    // Only the first row of a building gets a building number and the address.
                    if (temp_pds.b_first == 1)
                    {
                        temp_pds.b_order = building_no;
                        building_no += 1;
                        temp_pds.address = pds.p1.address;
                    }
                    temp_pds.b_type = pds.p1.b_type;
                    temp_pds.b_area = pds.p1.b_area;
                    temp_pds.price_per_meter = pds.p1.price_per_meter;
                    temp_pds.b_price = pds.p1.b_price;
                    temp_pds.b_age = pds.p1.b_age;
                    temp_pds.depreciation_price = pds.p1.depreciation_price;
                    temp_pds.b_net_price = pds.p1.b_net_price;
                    // A null ratio also differs from 100, so in this path it counts as mixed use.
                    if (pds.p1.mix_ratio != 100)
                    {
                        // For zones with lu_type 2, 6 or 7 the stored asset_price is used; other
                        // zones use net_price_by_ratio. Both branches clear the area and
                        // unit-price fields.
                        if (zone.p1.lu_type == 2 || zone.p1.lu_type == 6 || zone.p1.lu_type == 7)
                        {
                            temp_pds.asset_price = pds.p1.asset_price;
                            temp_pds.reduce = pds.p2.usageReduce;
                            temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                            temp_pds.total_tax = pds.p2.totalTax;
                            temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                            temp_pds.depreciation_price = null;
                            temp_pds.b_area = null;
                            temp_pds.price_per_meter = null;
                            temp_pds.lu_area = null;
                            temp_pds.price_per_wa = null;
                            temp_pds.total_price = null;
                            temp_pds.b_net_price = null;
                            temp_pds.lu_type = pds.p1.bu_type;
                            temp_pds.b_type = pds.p1.b_type + ": " + pds.p1.mix_ratio + " %";

                        }
                        else
                        {
                            temp_pds.asset_price = pds.p1.net_price_by_ratio;
                            temp_pds.reduce = pds.p2.usageReduce;
                            temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                            temp_pds.total_tax = pds.p2.totalTax;
                            temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                            temp_pds.depreciation_price = null;
                            temp_pds.b_area = null;
                            temp_pds.price_per_meter = null;
                            temp_pds.lu_area = null;
                            temp_pds.price_per_wa = null;
                            temp_pds.total_price = null;
                            temp_pds.lu_type = pds.p1.bu_type;
                            temp_pds.b_type = pds.p1.b_type + ": " + pds.p1.mix_ratio + " %";

                        }
                    }
                    else if (pds.p1.lu_type == 5)
                    {
                        // total_price here is the land price copied above, so the asset value is
                        // land plus building net value, while tax is zero.
                        temp_pds.asset_price = temp_pds.total_price + pds.p1.b_net_price;
                        temp_pds.reduce = 0;
                        temp_pds.net_asset_price = 0;
                        temp_pds.total_tax = 0;
                        temp_pds.tax_rate_text = "อัตราภาษี 1.2";

                    }
                    else
                    {
                        temp_pds.asset_price = pds.p1.asset_price;
                        temp_pds.reduce = pds.p2.usageReduce;
                        temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                        temp_pds.total_tax = pds.p2.totalTax;
                        temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                    }
                }
                else//differ owner 
                {
                    // The query keeps only rows where the owner is land or building owner, so
                    // reaching this path means the owner holds only the building. No land number,
                    // org_name or land details are set.
                    temp_pds.lu_type = pds.p1.lu_type;
                    if (temp_pds.b_first == 1)
                    {
                        temp_pds.b_order = building_no;
                        building_no += 1;
                        temp_pds.address = pds.p1.address;
                    }

                    temp_pds.b_type = pds.p1.b_type;
                    temp_pds.b_area = pds.p1.b_area;
                    temp_pds.price_per_meter = pds.p1.price_per_meter;
                    temp_pds.b_price = pds.p1.b_price;
                    temp_pds.b_age = pds.p1.b_age;
                    temp_pds.depreciation_price = pds.p1.depreciation_price;
                    temp_pds.b_net_price = pds.p1.b_net_price;

                    // A null ratio also reaches this branch, and the ?? 100 below then counts it
                    // as the full value.
                    if (pds.p1.mix_ratio != 100)
                    {

                        // This is the building value less depreciation by percentage, taken at the
                        // mix ratio's share (a null ratio as the full value). For example, 200 m² at
                        // 5,000 per m² with a rate of 10 gives 1,000,000 - 100,000 = 900,000, and a
                        // mix ratio of 40 gives 360,000.
                        temp_pds.asset_price = ((pds.p1.b_area * pds.p1.price_per_meter) - (((pds.p1.b_area * pds.p1.price_per_meter) * pds.p1.depreciation_rate) / 100)) * (pds.p1.mix_ratio ?? 100) / 100;
                        temp_pds.reduce = pds.p2.usageReduce;
                        temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                        temp_pds.total_tax = pds.p2.totalTax;
                        temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                        temp_pds.depreciation_price = null;
                        temp_pds.b_area = null;
                        temp_pds.price_per_meter = null;
                        temp_pds.lu_type = pds.p1.bu_type;
                        temp_pds.b_type = pds.p1.b_type + ": " + pds.p1.mix_ratio + " %";

                    }
                    else
                    {
                        if (pds.p1.lu_type == 5)
                        {
                            temp_pds.asset_price = pds.p1.b_net_price;
                            temp_pds.reduce = 0;
                            temp_pds.net_asset_price = 0;
                            temp_pds.total_tax = 0;
                            temp_pds.tax_rate_text = "อัตราภาษี 1.2";

                        }
                        else
                        {

                            // This is the same depreciated value without the ratio, so the 200 m²
                            // example above gives 900,000.
                            temp_pds.asset_price = ((pds.p1.b_area * pds.p1.price_per_meter) - (((pds.p1.b_area * pds.p1.price_per_meter) * pds.p1.depreciation_rate) / 100));
                            temp_pds.reduce = pds.p2.usageReduce;
                            temp_pds.net_asset_price = temp_pds.asset_price - temp_pds.reduce;
                            temp_pds.total_tax = pds.p2.totalTax;
                            temp_pds.tax_rate_text = pds.p2.tax_rate_text;
                        }
                    }
                    

                }
                // Lines where both asset value and net value are zero are left out. A null value
                // does not equal 0, so those lines are kept.
                if (temp_pds.asset_price == 0 && temp_pds.net_asset_price == 0)
                {
                    continue;
                }
                return_pds.Add(temp_pds);
            }

            // The owner is looked up once after the loop; if no Owner row matches, null is
            // attached.
            Owner from_owner = dbContext.Owner
                    .Where(owner => owner.owner_id == owner_input)
                    .FirstOrDefault();
            // All lines share the same Owner object.
            return_pds.ToList().ForEach(pds => pds.Owner = from_owner);


            return return_pds;

        }
        
    }
}
