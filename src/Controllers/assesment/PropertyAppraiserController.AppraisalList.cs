/*
 * Builds the appraisal list for one assessment record (PA) as a flat list of AppraisalRow objects
 * and returns it from a GET endpoint. The record is loaded by pa_id, and SyncPropertyItems runs
 * with its id, owner and year before any listing query executes. Building items of asset type 3
 * from PDS3_NEW for the same year are shaped into rows by one of three ownership cases, and each
 * case has its own path for mixed-use ratios. Unit items of asset type 4 from PDS4_NEW are then
 * copied across almost field for field. Tax, relief and net tax come from the linking PA_PDS_LIST
 * entry, while prices and areas come from the item record.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System;
using LTax4.Models.assesment;
using LTax4.Models;
using LTax4.Models.report;
using LTax4.Helper;

namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {
        /// <summary>
        /// Handles GET api/PropertyAppraiser/list/{pa_id} and answers 200 with the rows as the
        /// body; when no item matches, the body is an empty list.
        /// </summary>
        [Route("api/PropertyAppraiser/list/{pa_id}")]
        [HttpGet]
        public ActionResult getPAListByID([FromRoute] int pa_id)
        {
            // The PA record supplies the owner and tax year used by the sync call and by the year
            // filter on the first listing query.
            var pa = dbContext.PA.Where(p => p.pa_id == pa_id).FirstOrDefault();
            // Called before either listing query executes, so anything it writes to the item
            // tables is visible to them.
            SyncPropertyItems(pa_id, pa.owner_id, pa.annual);
            var owner = dbContext.Owner.Where(o => o.owner_id == pa.owner_id).Select(o => o.o_type).FirstOrDefault();
            // Deferred query over items whose flag_pds7 is 0, joined to their link entries on id =
            // pds_id and kept only for this PA, asset type 3 and the PA's year. Each pair carries
            // the item as c and the link entry as d, and nothing runs until ToList in the loop.
            var pds = dbContext.PDS3_NEW
                .Where(p => p.flag_pds7 == 0)
                .Join(dbContext.PA_PDS_LIST, p => p.id, pd => pd.pds_id, (p, pd) => new { c = p, d = pd })
                .Where(p => p.d.paid == pa_id && p.d.asset_type == 3 && p.c.annual == pa.annual)
                .Select(p => new { c = p.c, d = p.d })
            ;
            List<AppraisalRow> rows = new List<AppraisalRow>();
            // Second read of the same PA; its owner_id decides which ownership case each item
            // falls into.
            var pa1 = dbContext.PA.FirstOrDefault(p => p.pa_id == pa_id);
            // ToList loads the items once, so the loop can still build new queries on pds (see cd)
            // while iterating.
            foreach (var p in pds.ToList())
            {
                // Writes each item's building net price to the console.
                Console.WriteLine("net price => " + p.c.b_net_price);
                AppraisalRow pas = new AppraisalRow();
                var lh = new LandHelper();
                // cd is a separate database query for each item: the first item in the same list
                // that shares this item's luid and has a land-use area. Only the mixed-ratio path
                // of the same-owner case reads it, where its lu_type can make the row use the full
                // asset price.
                var cd = pds.Where(l => l.c.luid == p.c.luid && l.c.lu_area != null).FirstOrDefault();
                // Case one: the PA owner owns the land but not the building, so the row is valued
                // as land, area times price per wa.
                if (p.c.l_owner_id != p.c.b_owner_id && p.c.l_owner_id == pa1.owner_id)//ดินคนเสียภาษี
                {
                    pas.asset_type = "สิ่งปลูกสร้างของผู้เสียภาษี เนื้อที่ดิน " + lh.getLandType(p.c.l_type.ToString());
                    pas.Dn = p.c.dn;
                    pas.used = p.c.lu_type.ToString();
                    // Example: 100 wa at 2,000 per wa gives 200,000; with a usageReduce of 50,000
                    // the net asset price is 150,000.
                    pas.asset_price = p.c.lu_area * p.c.price_per_wa;
                    pas.reduce = p.d.usageReduce;
                    pas.rate = p.d.tax_rate;
                    pas.tax = p.d.totalTax;
                    pas.land_area = p.c.lu_area.ToString();
                    pas.net_asset_price = pas.asset_price - pas.reduce;
                    pas.id = p.c.id;
                    pas.reduce_tax = p.d.reduceTax;
                    pas.l_first = p.c.l_first;
                    pas.lid = p.c.lid;
                    pas.asset_group = p.d.asset_group;
                    // Total tax minus tax reduction, rounded to two decimals, or 0.00 when either
                    // is null. Every sub-path below then replaces it with netTax from the link
                    // entry.
                    pas.net_tax = Math.Round((pas.tax - pas.reduce_tax) ?? 0.00, 2);
                    pas.same_used = p.c.same_used;
                    // Land types other than 1 and 9 keep the whole land value in not_reduce.
                    if ((p.c.l_type != 1) && (p.c.l_type != 9))
                    {
                        pas.not_reduce = pas.asset_price;
                        if ((p.c.l_type == 1) || (p.c.l_type == 9))
                            pas.not_reduce = 0;
                    }

                    // Mixed use: only the ratio share of the land value is shown, so asset_price
                    // is cleared to 0 and the share goes into asset_price_ratio. Example: 2,000
                    // per wa × 100 wa × 60 / 100 = 120,000.
                    if (p.c.mix_ratio != 100 && p.c.mix_ratio != null)
                    {
                        pas.asset_price = 0;

                        pas.asset_price_ratio = (p.c.price_per_wa * p.c.lu_area * p.c.mix_ratio) / 100;
                        pas.reduce = p.d.usageReduce;
                        pas.net_asset_price = pas.asset_price_ratio - pas.reduce;
                        pas.rate = p.d.tax_rate;
                        pas.tax = p.d.totalTax;
                        pas.net_tax = p.d.netTax;
                        //ที่ดิน ถ.ไม่ว่างเปล่า
                        if (p.c.l_type_id != 1 && p.c.l_type != 9)
                        {
                            pas.not_reduce = pas.asset_price_ratio;
                            if ((p.c.l_type == 1) || (p.c.l_type == 9))
                                pas.not_reduce = 0;
                        }
                        //เปลี่ยนตามราคาประเมินร่วม เพราะยังไม่ลด
                        if (p.c.bu_type == 2 || p.c.bu_type == 6 || p.c.bu_type == 7)
                        {
                            // Building use types 2, 6 and 7 mark the row as shared use, with the
                            // taxpayer-building label as its real use, and keep the ratio share in
                            // not_reduce.
                            pas.not_reduce = pas.asset_price_ratio;
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                        }
                    }
                    else
                    {
                        // Land-use type 5 reports a net asset price of 0 but keeps the land value
                        // set earlier as asset_price.
                        if (p.c.lu_type == 5)
                        {
                            pas.reduce = p.d.usageReduce;
                            pas.net_asset_price = 0;
                            pas.rate = p.d.tax_rate;
                            pas.tax = p.d.totalTax;
                            pas.net_tax = p.d.netTax;
                        }
                        else
                        {
                            // Same land value as at the start of this case; the net is that value
                            // minus usageReduce.
                            pas.asset_price = p.c.lu_area * p.c.price_per_wa;
                            pas.reduce = p.d.usageReduce;
                            pas.net_asset_price = (pas.asset_price - pas.reduce);

                            pas.rate = p.d.tax_rate;
                            pas.tax = p.d.totalTax;
                            pas.net_tax = p.d.netTax;

                            //ที่ดิน ถ.ไม่ว่างเปล่า
                            if (p.c.l_type_id != 1 && p.c.l_type != 9)
                            {
                                pas.not_reduce = pas.asset_price;
                                if ((p.c.l_type == 1) || (p.c.l_type == 9))
                                //ไม่ว่างเปล่าในที่ดิน
                                {
                                    pas.not_reduce = 0;
                                }

                            }
                            // Land-use types 6 and 7 are shown as shared use and keep the full
                            // land value in not_reduce.
                            if (p.c.lu_type == 6)
                            {
                                pas.not_reduce = pas.asset_price;
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            }
                            if (p.c.lu_type == 7)
                            {
                                pas.not_reduce = pas.asset_price;
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            }

                        }


                    }

                }
                else if (p.c.l_owner_id == p.c.b_owner_id && p.c.l_owner_id == pa1.owner_id)
                {
                    // Case two: the PA owner owns both land and building. The price and ratio
                    // price come ready-made from the item record instead of being computed from
                    // area and rate.
                    pas.asset_type = "สิ่งปลูกสร้างของผู้เสียภาษี" + lh.getLandType(p.c.l_type.ToString());
                    pas.Dn = p.c.dn;
                    pas.used = p.c.lu_type.ToString();
                    pas.asset_price = p.c.asset_price;
                    pas.asset_price_ratio = p.c.net_price_by_ratio;
                    pas.building_type = p.c.b_type;
                    pas.land_area = p.c.lu_area.ToString();
                    pas.b_area = p.c.b_area.ToString();
                    pas.l_first = p.c.l_first;
                    pas.lid = p.c.lid;
                    pas.asset_group = p.d.asset_group;
                    pas.same_used = p.c.same_used;
                    pas.b_first = p.c.b_first;
                    pas.id = p.c.id;
                    // An item with land area and a positive building id is labelled with its land
                    // type; building use 7 also marks it shared and takes not_reduce from the
                    // item's net asset price.
                    if (p.c.lu_area > 0 && p.c.bid > 0)
                    {
                        pas.asset_type = "สิ่งปลูกสร้างของผู้เสียภาษี เนื้อที่ดิน " + lh.getLandType(p.c.l_type.ToString());
                        if (p.c.bu_type == 7)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                            pas.not_reduce = p.c.net_asset_price;
                        }
                    }
                    else
                    {
                        // Reached when the land area or the building id is not positive; with a
                        // land area this still labels by land type when bid is negative. Items
                        // without land area get the plain label, and building uses 2 and 7 mark
                        // them shared.
                        if (p.c.lu_area > 0 && p.c.bid != 0)
                        {
                            pas.asset_type = "สิ่งปลูกสร้างของผู้เสียภาษี เนื้อที่ดิน " + lh.getLandType(p.c.l_type.ToString());
                        }
                        else
                        {
                            pas.asset_type = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            if (p.c.bu_type == 2)
                            {
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                            }
                            if (p.c.bu_type == 7)
                            {
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                                pas.not_reduce = p.c.net_asset_price;
                            }
                        }
                    }
                    // Mixed ratio on a same-owner item. For land types other than 1 and 9,
                    // not_reduce is the ratio share of the land value, for example 100 wa × 2,000
                    // × 40 / 100 = 80,000.
                    if (p.c.mix_ratio != null && p.c.mix_ratio != 100)
                    {
                        //ผู้ใช้ ไม่เป็น ว
                        if (p.c.l_type != 1 && p.c.l_type != 9)
                            pas.not_reduce = (p.c.lu_area * p.c.price_per_wa * p.c.mix_ratio) / 100;

                        // If the matching land-use record (cd) or the building itself has use type
                        // 2, 6 or 7, the full asset price is shown rather than the ratio price;
                        // both branches set the same fields.
                        if (cd != null && (cd.c.lu_type == 2 || cd.c.lu_type == 6 || cd.c.lu_type == 7))
                        {
                            pas.asset_price = p.c.asset_price;
                            pas.reduce = p.d.usageReduce;
                            pas.net_asset_price = pas.asset_price - pas.reduce;
                            pas.reduce_tax = p.d.reduceTax;
                            pas.rate = p.d.tax_rate;
                            pas.tax = p.d.totalTax;
                            pas.net_tax = p.d.netTax;
                        }
                        else if (p.c.bu_type == 2 || p.c.bu_type == 6 || p.c.bu_type == 7)
                        {
                            pas.asset_price = p.c.asset_price;
                            pas.reduce = p.d.usageReduce;
                            pas.net_asset_price = pas.asset_price - pas.reduce;
                            pas.reduce_tax = p.d.reduceTax;
                            pas.rate = p.d.tax_rate;
                            pas.tax = p.d.totalTax;
                            pas.net_tax = p.d.netTax;
                        }
                        else
                        {
                            // Otherwise the row is valued at the item's ratio price, with the
                            // relief capped as described below.
                            pas.asset_price_ratio = p.c.net_price_by_ratio;
                            double red = p.d.usageReduce;
                            // Relief is the usageReduce, at most the ratio price. If the ratio
                            // price is 50,000, a usageReduce of 80,000 gives a relief of 50,000
                            // and a net of 0, while a usageReduce of 30,000 gives a relief of
                            // 30,000.
                            if (p.d.usageReduce > pas.asset_price_ratio)
                                red = pas.asset_price_ratio ?? 0;
                            pas.reduce = (red);
                            pas.net_asset_price = pas.asset_price_ratio - pas.reduce;
                            pas.reduce_tax = p.d.reduceTax;
                            pas.rate = p.d.tax_rate;
                            pas.tax = p.d.totalTax;
                            pas.net_tax = p.d.netTax;
                        }

                        // Building use types 6 and 7 set the shared-use labels after the price has
                        // been chosen; they do not change any amount.
                        if (p.c.bu_type == 6)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                        if (p.c.bu_type == 7)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                    }
                    else
                    {
                        // No mixed ratio (null or 100): the full asset price is used, and the
                        // ratio price is cleared so only asset_price decides whether the row is
                        // kept.
                        pas.asset_price = p.c.asset_price;
                        pas.reduce = p.d.usageReduce;
                        pas.reduce_tax = p.d.reduceTax;
                        pas.net_asset_price = pas.asset_price - pas.reduce;
                        pas.rate = p.d.tax_rate;
                        pas.tax = p.d.totalTax;
                        pas.net_tax = p.d.netTax;
                        pas.asset_price_ratio = null;
                        if (p.c.l_type != 1 && p.c.l_type != 9)
                        { //สิ่งปลูกสร้าง ที่ใช้ร่วม ไม่ ว 
                            // With mix_ratio null this product is null; with 100 it is the whole
                            // land value. The label checks that follow can replace it: the plain
                            // taxpayer-building label gives 0, and a shared-use label with a real
                            // use takes the net asset price.
                            pas.not_reduce = (p.c.lu_area * p.c.price_per_wa * p.c.mix_ratio) / 100;

                            if (pas.used == "สิ่งปลูกสร้างของผู้เสียภาษี")
                            {
                                pas.not_reduce = 0;
                            }
                            if (pas.used == "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม" && pas.real_used == "สิ่งปลูกสร้างของผู้เสียภาษี")
                            {
                                pas.not_reduce = pas.net_asset_price;
                            }

                            // These labels are set after not_reduce is settled, so a building use
                            // of 2, 6 or 7 applied here does not feed the label checks above.
                            if (p.c.bu_type == 2)
                            {
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                            }
                            if (p.c.bu_type == 6)
                            {
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                            }
                            if (p.c.bu_type == 7)
                            {
                                pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                                pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                            }
                        }

                    }


                }
                else
                {
                    // Case three covers every other item, such as a building on land the PA owner
                    // does not own. Its value starts from the building's net price.
                    pas.asset_type = "สิ่งปลูกสร้าง ถ.ผู้ครอบครอง";
                    pas.used = p.c.lu_type.ToString();
                    pas.Dn = p.c.dn;
                    pas.lid = p.c.lid;
                    pas.asset_price = p.c.b_net_price;
                    pas.reduce = p.d.usageReduce;
                    pas.rate = p.d.tax_rate;
                    pas.tax = p.d.totalTax;
                    pas.reduce_tax = p.d.reduceTax;
                    pas.building_type = p.c.b_type;
                    pas.b_area = p.c.b_area.ToString();
                    pas.net_asset_price = pas.asset_price - pas.reduce;
                    pas.id = p.c.id;
                    pas.tax = p.d.totalTax;
                    pas.net_tax = p.d.netTax;
                    pas.same_used = p.c.same_used;
                    pas.b_first = p.c.b_first;
                    if (p.c.mix_ratio != null && p.c.mix_ratio != 100)
                    {
                        // Mixed ratio: the ratio price is the building's gross price less its
                        // depreciation percentage, for example 5,000 per m² × 200 m² = 1,000,000,
                        // minus 20% = 800,000. A null price or area makes the gross 0.
                        var building_price = (p.c.price_per_meter * p.c.b_area) ?? 0;
                        pas.asset_price_ratio = building_price - (building_price * p.c.depreciation_rate) / 100;

                        if (p.c.bu_type == 2)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                        if (p.c.bu_type == 7)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                        if (p.c.bu_type == 6)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                        // asset_price is cleared so only the ratio price shows, while
                        // net_asset_price keeps the value computed earlier from the full building
                        // net price.
                        pas.asset_price = 0;
                        pas.reduce = p.d.usageReduce;
                        pas.reduce_tax = p.d.reduceTax;
                        pas.rate = p.d.tax_rate;
                        pas.tax = p.d.totalTax;
                        pas.net_tax = p.d.netTax;
                    }
                    else
                    {
                        // Without a ratio the amounts stay as set above; only the shared-use
                        // labels depend on building use 2, 6 or 7.
                        if (p.c.bu_type == 2)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                        if (p.c.bu_type == 7)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                        if (p.c.bu_type == 6)
                        {
                            pas.real_used = "สิ่งปลูกสร้างของผู้เสียภาษี";
                            pas.used = "สิ่งปลูกสร้างของผู้เสียภาษี ใช้ร่วม";
                        }
                    }


                }
                // Fallback: a row whose use text is still null or empty takes the building use
                // type, when there is one.
                if (p.c.bu_type != null)
                {
                    if (pas.used == null || pas.used.Equals(string.Empty))
                    {
                        pas.used = p.c.bu_type.ToString();
                    }
                }
                // A row is kept only if it has a full price or a ratio price; items with both null
                // are dropped.
                if (pas.asset_price != null || pas.asset_price_ratio != null)
                    rows.Add(pas);
            }
            // Second listing: unit items whose flag_pds2 is 0 and that are linked to this PA with
            // asset type 4. Unlike the first query there is no year filter, and amounts come
            // straight from the item and link records without being recomputed.
            var ld = dbContext.PDS4_NEW
                .Where(p => p.flag_pds2 == 0)
                .Join(dbContext.PA_PDS_LIST, p => p.id, pd => pd.pds_id, (p, pd) => new { c = p, d = pd })
                .Where(p => p.d.paid == pa_id && p.d.asset_type == 4)
                .Select(p => new { c = p.c, d = p.d })
            ;
            // Enumerates the query directly, reading results from the database as the loop runs,
            // and adds every unit item, with no price check.
            foreach (var p in ld)
            {
                AppraisalRow pas = new AppraisalRow();
                pas.asset_type = "สิ่งปลูกสร้าง แยกหน่วย โรงงาน";
                pas.Dn = p.c.condo_no;
                pas.used = p.c.used_type.ToString();
                pas.asset_price = p.c.total_price;
                pas.reduce = p.c.reduce;
                pas.rate = p.d.tax_rate;
                pas.tax = p.d.totalTax;
                pas.real_used = p.c.real_used_type.ToString();
                pas.b_area = p.c.total_area.ToString();
                pas.net_asset_price = p.c.net_price;
                pas.id = p.c.id;
                pas.reduce_tax = p.d.reduceTax;
                pas.net_tax = p.d.netTax;
                pas.cdrid = p.c.ref_cdr_id; //ref ของ cdr
                rows.Add(pas);
            }

            // Rows from the building items come first, in query order, followed by the unit items.
            return Ok(rows);
        }
    }
}
