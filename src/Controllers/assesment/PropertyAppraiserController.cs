/*
 * Recomputes the assessed land and building values and the tax for every PDS3_NEW row with flag 0,
 * then writes the rows back in one bulk update. createPA loads the rows and prices each one from
 * its Land record (by lid) and its Building record (by bid). It splits on same_used: shared
 * buildings take a percentage of another row's asset_price, and other rows are taxed on their own
 * asset_price less a type-based reduction. A final step zeroes the tax when the net value is not
 * positive. GetUsedPropertyPrices selects one year's open rows for an owner and hands them to
 * ReportHelper.calUsedPrice17.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Controllers.assesment {
    [Microsoft.AspNetCore.Authorization.Authorize]
    [ApiController]
    public partial class PropertyAppraiserController : ControllerBase {
        /// <summary>
        /// The injected context is the only data source here; rows it loads are tracked, so the
        /// changes below are made on those objects before the bulk write.
        /// </summary>
        private DatabaseContext dbContext;
        /// <summary>
        /// A new helper is built for each controller instance and is used only by
        /// GetUsedPropertyPrices.
        /// </summary>
        private ReportHelper reportHelper;
        public PropertyAppraiserController(DatabaseContext context) {
            dbContext = context;
            reportHelper = new ReportHelper();
        }

        /// <summary>
        /// Takes no input and recalculates all open rows, so a second call recomputes them again
        /// from the current Land and Building data.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpPost("api/PropertyAppraiser")]
        public ActionResult createPA () {
           
            // The same query is reused for the shared-building lookup, so that lookup is also
            // limited to flag 0 rows.
            var query = from pp in dbContext.PDS3_NEW
                        where pp.flag == 0
                        select pp;
            var rows = query.Select(p => p).ToList();
            List<PDS3_NEW> updated = new List<PDS3_NEW>();
            foreach (PDS3_NEW c in rows) {
                    int lid = c.lid;
                    int bid = c.bid;
                    // Land.price is stored as text; when TryParse fails, price_per_wa is 0 and so
                    // is total_price.
                    double price_per_wa = 0;
                    if (lid != 0) {
                        // Rows with lid 0 keep their stored price_per_wa and total_price, and the
                        // building step below still adds that stored total_price.
                        double.TryParse(dbContext.Land.Find(lid).price , out price_per_wa);
                        c.price_per_wa = price_per_wa;
                        if (c.mix_ratio != null) {
                            c.total_price = price_per_wa * c.lu_area;
                        } else
                            c.total_price = price_per_wa * c.lu_area;
                    }

                    // Rows with bid 0 skip all value and tax work and keep their stored
                    // net_asset_price, tax_rate and total_tax, subject only to the zero check
                    // below.
                    if (bid != 0) {
                        var bu = dbContext.Building.Find(bid);
                        // GetValueOrDefault turns missing building figures into 0, so the
                        // arithmetic below gets numbers rather than nulls.
                        c.depreciation_rate = bu.depreciation.GetValueOrDefault();
                        c.depreciation_price = bu.depreciation_price.GetValueOrDefault();
                        c.price_per_meter = bu.price_per_meter.GetValueOrDefault();
                        // Example: 5,000 per meter × 100 m² gives b_price 500,000; less 100,000
                        // depreciation gives b_net_price 400,000; with total_price 300,000,
                        // asset_price is 700,000.
                        c.b_price = c.price_per_meter * c.b_area;
                        c.b_net_price = c.b_price - c.depreciation_price;
                        c.asset_price = c.total_price + c.b_net_price;
                        // Each shared row runs its own database query to find the b_first row for
                        // its bid.
                        if (c.same_used == 1) {
                            // A shared building takes its value from the row marked b_first for
                            // the same bid; with no such row it takes its own value.
                            var sharedPrice = (query.Where(d => d.bid == c.bid)
                                       .Where(d => d.b_first == 1)
                                       .Where(d => d.flag == 0)
                                       .Select(d => d).FirstOrDefault() ?? c).asset_price;
                            // mix_ratio is a percentage: shared value 2,000,000 with mix_ratio 40
                            // gives 800,000.
                            c.net_price_by_ratio = (sharedPrice * c.mix_ratio) / 100;
                            // For the listed bu_type values the per-unit fields are cleared, so a
                            // shared row keeps only its ratio-based figures; any other bu_type
                            // keeps reduce and tax_rate as loaded.
                            if (c.bu_type == 1) {
                                //ตึก คอนกรีต หรือ ไม้ถาวร
                                c.depreciation_rate = null;
                                c.depreciation_price = null;
                                c.price_per_wa = null;
                                c.price_per_meter = null;
                                c.b_price = null;
                                c.b_net_price = null;
                                c.reduce = c.net_price_by_ratio;
                                c.tax_rate = 0.01;
                            }
                            if (c.bu_type == 2) {
                                //สิ่งปลูกสร้าง คอนกรีต ไม้ชั้นเดียว
                                c.depreciation_rate = null;
                                c.depreciation_price = null;
                                c.price_per_wa = null;
                                c.price_per_meter = null;
                                c.b_price = null;
                                c.b_net_price = null;
                                c.reduce = c.net_price_by_ratio;
                                c.tax_rate = 0.02;
                            }
                            if (c.bu_type == 6) {
                                //กระเบื้อง
                                c.depreciation_rate = null;
                                c.depreciation_price = null;
                                c.price_per_wa = null;
                                c.price_per_meter = null;
                                c.b_price = null;
                                c.b_net_price = null;
                                c.reduce = c.net_price_by_ratio;
                                c.tax_rate = 0.02;
                            }
                            if (c.bu_type == 7) {
                                //ไม้ไผ่
                                c.depreciation_rate = null;
                                c.depreciation_price = null;
                                c.price_per_wa = null;
                                c.price_per_meter = null;
                                c.b_price = null;
                                c.b_net_price = null;
                                c.reduce = 0;
                                c.tax_rate = 0.02;
                            }
                            if (c.bu_type== 3) {
                                //ทาวน์เฮาส์
                                c.depreciation_rate = null;
                                c.depreciation_price = null;
                                c.price_per_wa = null;
                                c.price_per_meter = null;
                                c.b_price = null;
                                c.b_net_price = null;
                                c.reduce = 0;
                                c.tax_rate = 0.3;
                            }
                            if (c.bu_type== 4){
                                //ห้องแถว
                                c.depreciation_rate = null;
                                c.depreciation_price = null;
                                c.price_per_wa = null;
                                c.price_per_meter = null;
                                c.b_price = null;
                                c.b_net_price = null;
                                c.reduce = 0;
                                c.tax_rate = 0.3;
                            }
                            // For bu_type 1, 2 and 6 the reduction equals the ratio value, so
                            // net_asset_price is 0 and the check below zeroes the tax.
                            c.net_asset_price = c.net_price_by_ratio - c.reduce;
                            // Tax here is on net_price_by_ratio, not net_asset_price: 800,000 at
                            // rate 0.3 gives 2,400.
                            c.total_tax = ((c.net_price_by_ratio * c.tax_rate) / 100);
                        } else {
                            // Non-shared rows copy lu_type into bu_type and choose the reduction
                            // and rate by lu_type; an lu_type outside 1, 2, 3, 4, 6 and 7 keeps a
                            // reduction of 0 and its loaded tax_rate.
                            c.bu_type = c.lu_type;
                            c.reduce = 0;
                            if(c.lu_type == 1){
                                //ตึก
                                if(c.l_type== 1){
                                    c.reduce = c.asset_price;
                                }
                                c.tax_rate = 0.01;
                            }
                            if(c.lu_type == 2){
                                //สิ่งปลูกสร้าง
                                c.reduce = c.asset_price; 
                                c.tax_rate = 0.02;
                            }
                            if(c.lu_type == 6){
                                //กระเบื้อง
                                c.reduce = c.b_net_price; 
                                c.tax_rate = 0.02;
                            }
                            if(c.lu_type == 7){
                                //ไม้ไผ่
                                c.reduce = 0; 
                                c.tax_rate = 0.02;
                            }
                            if(c.lu_type == 3){
                                
                                c.reduce = 0;
                                c.tax_rate = 0.3;
                            }
                            if(c.lu_type == 4){
                                
                                c.reduce = 0;
                                c.tax_rate = 0.3;
                            }
                            // Tax uses the rate as a percentage of what is left after the reduction.
                            c.net_asset_price = c.asset_price - c.reduce;
                            // Example: asset_price 1,000,000 with lu_type 3 gives 1,000,000 × 0.3
                            // / 100 = 3,000.
                            c.total_tax = ((c.net_asset_price * c.tax_rate) / 100);
                        }
                    }
                    // Covers rows reduced to zero as well as negative results, so no row ends with
                    // a tax on a non-positive value.
                    if (c.net_asset_price <= 0) {
                        c.tax_rate = 0;
                        c.total_tax = 0;
                    }
                    // The text copy is taken after the zero check, so it reads "0" for zeroed
                    // rows.
                    c.tax_rate_text = c.tax_rate.ToString();
                    c.flag_pds7 = 0;
                    updated.Add(c);
            } 
            // Nothing is saved until all rows are processed; every loaded row is written back,
            // including rows skipped by both the land and building steps.
            dbContext.BulkUpdate(updated);
            return Ok();
        }
   
        /// <summary>
        /// A row qualifies when the owner holds either its land or its building, so a row owned on
        /// both sides by the same owner appears once.
        /// </summary>
        private List<PDS3_NEW> GetUsedPropertyPrices (int annual, int owner_id) {
            var query = from pp in dbContext.PDS3_NEW
                        where pp.flag == 0
                        where pp.annual == annual
                        where pp.l_owner_id == owner_id || pp.b_owner_id == owner_id // ดึงเจ้าของที่ดิน กับ เจ้าของสิ่งปลูกสร้าง
                        select pp;
            var rows = query.Select(p => p).ToList();
            // The filtered rows are passed as loaded, with no recalculation from createPA.
            return this.reportHelper.calUsedPrice17(rows);
        }
    }
}
