/*
 * Builds and prices the yearly land and building tax roll rows held in PDS3_NEW, grouped into
 * numbered batches kept in PDS3Management. createPDS3P or getLastPDS3Number supplies a batch
 * number. createPDS3Table or createPDS3Table2 then picks the year's parcels, and createPDS3Bylid
 * writes each parcel's rows and hands them to calUsedPrice17, which sets prices, reductions, rates
 * and tax and saves them. Every call goes through the one DatabaseContext owned by the instance,
 * so calls on one instance share its change tracker and must not run at the same time. The
 * remaining methods read owner lists for the roll and convert values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LTax4.Controllers;
using LTax4.Models;
using LTax4.Models.report;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.FileProviders;
using Microsoft.EntityFrameworkCore;


namespace LTax4.Helper
{
    public class ReportHelper
    {
        /// <summary>
        /// The one context made by the constructor. Every query and SaveChanges of this helper goes
        /// through it, and createPDS3Bylid clears its tracker after each parcel.
        /// </summary>
        private DatabaseContext Context;
        private LandHelper lHelp;
        private BuildingHelper bHelp;
        private General gen;


        /// <summary>
        /// Each helper builds its own context and helpers, so two ReportHelper instances never
        /// share tracked entities.
        /// </summary>
        public ReportHelper()
        {
            Context = new DatabaseContext();
            lHelp = new LandHelper();
            bHelp = new BuildingHelper();
            gen = new General();
        }
        /// <summary>
        /// Maps a status code from 1 to 13 to its fixed Thai message for display. Any other code,
        /// including 0 and negatives, gives an empty string.
        /// </summary>
        private string msgErrStatus(int status)
        {
            if(status == 1)
            {
                return "ยืนยันเรียบร้อย";
            }
            else if (status == 2)
            {
                return "ที่ดินไม่ถูกต้อง";
            }
            else if (status == 3)
            {
                return "ไม่พบข้อมูลที่ดิน";
            }
            else if (status == 4)
            {
                return "ราคาที่ดินไม่ถูกต้อง";
            }
            else if (status == 5)
            {
                return "ไม่พบรหัสประเภทที่ดิน";
            }
            else if (status == 6)
            {
                return "ไม่พบเนื้อที่ที่ดิน";
            }
            else if (status == 7)
            {
                return "เนื้อที่ที่ดินไม่ถูกต้อง";
            }
            else if (status == 8)
            {
                return "ไม่พบข้อมูลเจ้าของที่ดิน";
            }
            else if (status == 9)
            {
                return "ไม่พบข้อมูลประเภทเจ้าของที่ดิน";
            }
            else if (status == 10)
            {
                return "ไม่พบราคาสิ่งปลูกสร้าง กรุณาคำนวนใหม่";
            }
            else if (status == 11)
            {
                return "ราคาสิ่งปลูกสร้างอสังหาฯฯคลาดเคลื่อน";
            }
            else if (status == 12)
            {
                return "ราคาสิ่งปลูกสร้างไม่ถูกต้อง";
            }
            else if (status == 13)
            {
                return "เนื้อที่ที่ดินติดลบ กรุณาเช็คใหม่";
            }
            return "";
        }
        /// <summary>
        /// Prices each roll row in place and saves them all. A land part runs for rows with a land
        /// use, then a building part runs for rows with a building and overrides asset_price, then
        /// final zeroing and exemption rules apply. The rows of ds are the ones changed and
        /// returned. ds is also searched for another row of the same parcel, so callers must pass
        /// all of a parcel's rows together. Rates are percentages: total_tax is net_asset_price
        /// times tax_rate divided by 100.
        /// </summary>
        public List<PDS3_NEW> calUsedPrice17(List<PDS3_NEW> ds)
        {
            var newDS = new List<PDS3_NEW>();
            // These working values are shared across the loop. price_per_wa and lOwner_Type are
            // reset at the top of each row and the area values before each parse, so no value
            // carries from one row into the next.
            double price_per_wa = 0;
            double agri = 0;
            double living = 0;
            double other = 0;
            double waste = 0;
            double mixed = 0;
            int lOwner_Type = 0;
            double noTax = 0;
            foreach (var d in ds)
            {
                int luid = d.luid;
                int bid = d.bid;
                price_per_wa = 0;
                // Owner type defaults to 1 for rows without a land use, so the exemption check
                // near the end treats them as owner type 1.
                lOwner_Type = 1;
                if (luid != 0)
                {
                    // The land price is stored as text. A missing parcel gives null and skips the
                    // whole land part, leaving the row's land fields as they were. The owner
                    // lookup gives 0 when l_owner_id has no Owner row, which fails every
                    // owner-type-1 test.
                    var landPrice = Context.Land.Where(p => p.lid == d.lid).Select(p => p.price).FirstOrDefault();
                    lOwner_Type = Context.Owner.Where(p => p.owner_id == d.l_owner_id).Select(p => p.o_type).FirstOrDefault();
                    if (landPrice != null)
                    {
                        // Text that does not parse leaves price_per_wa at 0, so the land is valued
                        // at 0.
                        double.TryParse(landPrice, out price_per_wa);
                        d.price_per_wa = price_per_wa;
                        agri = 0;
                        double.TryParse(d.agri.ToString(), out agri);
                        living = 0;
                        double.TryParse(d.living.ToString(), out living);
                        other = 0;
                        double.TryParse(d.other.ToString(), out other);
                        waste = 0;
                        double.TryParse(d.wasteland.ToString(), out waste);
                        mixed = 0;
                        double.TryParse(d.mixused.ToString(), out mixed);
                        // createPDS3Bylid fills only the area column matching the land use. If
                        // every area is empty or zero the land is valued at 0; otherwise it is
                        // price per wa times lu_area. Example: 12,000 per wa on 250 wa gives
                        // total_price 3,000,000.
                        if ((agri + living + other + waste + mixed) > 0.00)
                        {
                            d.total_price = price_per_wa * (double)d.lu_area;
                        }
                        else
                        {
                            d.total_price = 0.00;
                        }

                        d.asset_price = d.total_price;
                        // For lu_type 1 the reduction equals the value capped at 50,000,000, but
                        // only for owner type 1 with l_type_id 1 or 9; the rate is 0.01. Example:
                        // a value of 80,000,000 gives reduce 50,000,000, net 30,000,000 and tax
                        // 3,000.
                        if (d.lu_type == 1)
                        {
                            if (lOwner_Type == 1 && (d.l_type_id == 1 || d.l_type_id == 9))
                            {
                                if (d.asset_price <= 50000000.00)
                                {
                                    d.reduce = d.asset_price;
                                }
                                else
                                {
                                    d.reduce = 50000000.00;
                                }
                            }
                            else
                            {
                                d.reduce = 0;
                            }
                            d.tax_rate = 0.01;
                        }
                        // lu_type 2 tests l_type, not l_type_id; rows from createPDS3Bylid hold
                        // the same parsed number in both. For types other than 1 and 9 only the
                        // rate is set, so reduce keeps whatever value the row already had.
                        if (d.lu_type == 2)
                        {
                            if ((d.l_type == 1 || d.l_type == 9))
                            {
                                if (d.asset_price <= 50000000.00)
                                {
                                    d.reduce = d.asset_price;
                                }
                                else
                                {
                                    d.reduce = 50000000.00;
                                }
                                d.tax_rate = 0.03;
                            }
                            else
                            {
                                d.tax_rate = 0.02;
                            }

                        }
                        // lu_type 6 always gets the 10,000,000 cap, whatever the owner or land
                        // type. Types 3 and 4 get no reduction and a rate of 0.30, so 1,000,000
                        // gives tax 3,000. Types not listed, such as 5, keep the row's earlier
                        // reduce and tax_rate.
                        if (d.lu_type == 6)
                        {
                            if (d.asset_price <= 10000000.00)
                            {
                                d.reduce = d.asset_price;
                            }
                            else
                            {
                                d.reduce = 10000000.00;
                            }
                            d.tax_rate = 0.02;
                        }
                        if (d.lu_type == 7)
                        {
                            d.reduce = 0;
                            d.tax_rate = 0.02;
                        }
                        if (d.lu_type == 3)
                        {
                            d.reduce = 0;
                            d.tax_rate = 0.30;
                        }
                        if (d.lu_type == 4)
                        {
                            d.reduce = 0;
                            d.tax_rate = 0.30;
                        }
                        d.net_asset_price = d.asset_price - d.reduce;
                        d.total_tax = (d.net_asset_price * d.tax_rate) / 100;
                    }
                }
                // The building part also runs for rows that went through the land part. It
                // replaces asset_price with land plus building value before the use rules below
                // choose the taxed amount.
                if (bid != 0)
                {
                    Building building = Context.Building.Find(bid);
                    if (building != null)
                    {
                        d.depreciation_rate = building.depreciation ?? 0;
                        d.depreciation_price = building.depreciation_price ?? 0;
                        d.price_per_meter = building.price_per_meter ?? 0;
                        // b_price is the built area times the building's own price_per_meter, not
                        // the 0-defaulted copy on the row; the net value subtracts
                        // depreciation_price. Example: 120 m² at 7,000 with 168,000 depreciation
                        // gives b_price 840,000 and b_net_price 672,000.
                        d.b_price = building.all_area * building.price_per_meter;
                        d.b_net_price = d.b_price - d.depreciation_price;


                    double total_price =0.0;
                    // Passing total_price through text turns a null land value into 0 before it is
                    // added to the building value; a number is kept as it is.
                    double.TryParse(d.total_price.ToString(),out total_price);
                    d.total_price = total_price ;

                        d.asset_price = d.total_price + d.b_net_price;
                        // When same_used is 1 and there is no building use type, lu_type 2 taxes
                        // only the land, 7 taxes land plus building and 6 taxes only the building.
                        // Each of these sets reduce to null and keeps the land part's net and tax.
                        // Rows with a use type go to the mixed-use handling.
                        if (d.same_used == 1)
                        {
                            if (d.bu_type == null && d.lu_type == 2)
                            {
                                d.reduce = null;
                                d.asset_price = d.total_price;
                                d.net_price_by_ratio = 0;
                            }
                            else if (d.bu_type == null && d.lu_type == 7)
                            {

                                d.reduce = null;
                                d.asset_price = d.total_price + d.b_net_price; ;
                                d.net_price_by_ratio = 0;
                            }
                            else if (d.bu_type == null && d.lu_type == 6)
                            {

                                d.reduce = null;
                                d.asset_price = d.b_net_price;
                                d.net_price_by_ratio = 0;
                            }
                            else
                            {
                                // Looks for the first row in ds with the same parcel and a
                                // different bid. In createPDS3Bylid's rows this can be a land-only
                                // row (bid 0) or another building's row. If none is found, the row
                                // keeps the land-plus-building asset_price from above and the land
                                // part's tax.
                                var beforeRow = ds.Where(p => p.lid == d.lid).Where(p => p.bid != d.bid).FirstOrDefault();
                                if (beforeRow != null)
                                {
                                    // When that other row's land use is 2, 6 or 7, the share is
                                    // mix_ratio percent of its building net value. For lu_type 5
                                    // it is mix_ratio percent of this row's own value. Example:
                                    // b_net_price 672,000 with mix_ratio 25 gives 168,000. Only
                                    // asset_price changes on these paths.
                                    if (beforeRow.lu_type == 2)
                                    {
                                        d.asset_price = (beforeRow.b_net_price * d.mix_ratio) / 100;
                                    }
                                    else if (beforeRow.lu_type == 6)
                                    {
                                        d.asset_price = (beforeRow.b_net_price * d.mix_ratio) / 100;
                                    }
                                    else if (beforeRow.lu_type == 7)
                                    {
                                        d.asset_price = (beforeRow.b_net_price * d.mix_ratio) / 100;
                                    }
                                    else if (d.lu_type == 5)
                                    {
                                        d.asset_price = (d.asset_price * d.mix_ratio) / 100;
                                    }
                                    else
                                    {
                                        // Otherwise the taxed amount is mix_ratio percent of the
                                        // other row's asset_price. It is kept in
                                        // net_price_by_ratio while asset_price is cleared.
                                        // Example: 2,000,000 at 40 gives 800,000.
                                        d.net_price_by_ratio = (beforeRow.asset_price * d.mix_ratio) / 100;
                                        d.asset_price = null;

                                        if (d.bu_type == 1)
                                        {
                                            if ((d.l_type_id == 1 || d.l_type_id == 9))
                                            {
                                                d.b_price = null;
                                                d.b_net_price = null;
                                                d.reduce = d.net_price_by_ratio;
                                            }
                                            else
                                            {
                                                // The building share is subtracted while b_net_price
                                                // still holds its value; clearing it first would
                                                // make the reduction null. Example: 800,000 less 40
                                                // percent of 672,000 gives reduce 531,200.
                                                d.reduce = d.net_price_by_ratio - ((d.b_net_price * d.mix_ratio) / 100);
                                                d.b_price = null;
                                                d.b_net_price = null;
                                            }
                                            d.tax_rate = 0.01;
                                        }
                                        if (d.bu_type == 2)
                                        {
                                            d.b_price = null;
                                            d.b_net_price = null;
                                            // Use type 2 deducts the whole share, so its net comes
                                            // to 0 and the final rule then zeroes the rate and
                                            // tax.
                                            d.reduce = d.net_price_by_ratio;
                                            d.tax_rate = 0.03;
                                        }
                                        if (d.bu_type == 6)
                                        {
                                            d.reduce = d.net_price_by_ratio - ((d.b_net_price * d.mix_ratio) / 100);
                                            d.b_price = null;
                                            d.b_net_price = null;
                                            d.tax_rate = 0.02;
                                        }
                                        if (d.bu_type == 7)
                                        {
                                            d.b_price = null;
                                            d.b_net_price = null;
                                            d.reduce = 0;
                                            d.tax_rate = 0.02;
                                        }
                                        if (d.bu_type == 3)
                                        {
                                            d.b_price = null;
                                            d.b_net_price = null;
                                            d.reduce = 0;
                                            d.tax_rate = 0.30;
                                        }
                                        if (d.bu_type == 4)
                                        {
                                            d.b_price = null;
                                            d.b_net_price = null;
                                            d.reduce = 0;
                                            d.tax_rate = 0.30;
                                        }
                                        // Use types not listed keep the row's earlier reduce and
                                        // tax_rate.
                                        d.net_asset_price = d.net_price_by_ratio - d.reduce;
                                        d.total_tax = (d.net_asset_price * d.tax_rate) / 100;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For separate use, reduce starts at 0 and each land-use type applies
                            // its own rule. For lu_type 1, 6, 3 and 4 the land-use type is also
                            // copied into bu_type. The 50,000,000 caps here apply to the land plus
                            // building value.
                            d.reduce = 0;
                            if (d.lu_type == 1)
                            {
                                d.bu_type = d.lu_type;
                                if (lOwner_Type == 1 && (d.l_type == 1 || d.l_type == 9))
                                {
                                    {
                                        if (d.asset_price <= 50000000.00)
                                        {
                                            d.reduce = d.asset_price;
                                        }
                                        else
                                        {
                                            d.reduce = 50000000.00;
                                        }
                                    }
                                }
                                else
                                {
                                    d.reduce = 0;
                                }
                                d.tax_rate = 0.01;
                            }
                            if (d.lu_type == 2)
                            {
                                if ((d.l_type == 1 || d.l_type == 9))
                                {
                                    if (d.asset_price <= 50000000.00)
                                    {
                                        d.reduce = d.asset_price;
                                    }
                                    else
                                    {
                                        d.reduce = 50000000.00;
                                    }
                                    d.tax_rate = 0.03;
                                }
                                else
                                {
                                    // For other land types the reduction depends on the building's
                                    // use. Use 2 gets its building net value capped at 10,000,000
                                    // and use 7 gets none. Any other use keeps reduce 0 and the
                                    // earlier tax_rate. Example: b_net_price 672,000 gives reduce
                                    // 672,000.
                                    if (d.bu_type == 2)
                                    {
                                        if (d.b_net_price <= 10000000.00)
                                        {
                                            d.reduce = d.b_net_price;
                                        }
                                        else
                                        {
                                            d.reduce = 10000000.00;
                                        }
                                        d.tax_rate = 0.02;
                                    }
                                    else if (d.bu_type == 7)
                                    {
                                        d.reduce = 0;
                                        d.tax_rate = 0.02;
                                    }
                                }
                            }
                            if (d.lu_type == 6)
                            {
                                d.bu_type = d.lu_type;
                                // For land type 1 or 9 the 10,000,000 cap applies to the whole
                                // land-plus-building value; otherwise it applies only to the
                                // building's net value.
                                if (d.l_type_id == 1 || d.l_type_id == 9)
                                {
                                    if (d.asset_price <= 10000000.00)
                                    {
                                        d.reduce = d.asset_price;
                                    }
                                    else
                                    {
                                        d.reduce = 10000000.00;
                                    }
                                }
                                else
                                {
                                    if (d.b_net_price <= 10000000.00)
                                    {
                                        d.reduce = d.b_net_price;
                                    }
                                    else
                                    {
                                        d.reduce = 10000000.00;
                                    }
                                }
                                d.tax_rate = 0.02;
                            }
                            if (d.lu_type == 7)
                            {
                                d.reduce = 0;
                                d.tax_rate = 0.02;
                            }
                            if (d.lu_type == 3)
                            {
                                d.bu_type = d.lu_type;
                                d.reduce = 0;
                                d.tax_rate = 0.30;
                            }
                            if (d.lu_type == 4)
                            {
                                d.bu_type = d.lu_type;
                                d.reduce = 0;
                                d.tax_rate = 0.30;
                            }
                            d.net_asset_price = d.asset_price - d.reduce;
                            d.total_tax = (d.net_asset_price * d.tax_rate) / 100;
                        }
                    }

                    }
                // A zero or negative net, including the fully reduced cases above, drops rate and
                // tax to 0. A null net fails this test and is left as it is.
                if (d.net_asset_price <= 0.00)
                {
                    d.tax_rate = 0.00;
                    d.total_tax = 0.00;
                }
                d.flag_pds7 = 0;
                // lu_type 1 rows (the agri column) in years up to 2565 are fully reduced when the
                // owner type is 1 and the land type is 1 or 9. reduce takes the whole asset_price,
                // and net, rate and tax become 0, overriding everything above.
                if(d.lu_type == 1 && d.annual <= 2565 && lOwner_Type == 1)
                {
                    if(d.l_type_id == 1 || d.l_type_id == 9)
                    {
                        d.net_asset_price = 0.00;
                        d.reduce = d.asset_price;
                        d.total_tax = 0.00;
                        d.tax_rate = 0.00;
                    }
                }
                if (d.b_net_price != null)
                {
                    noTax = 0.00;
                    d.b_net_price = noTax + d.b_net_price;
                }
                newDS.Add(d);

            }
            // UpdateRange marks every row for saving, changed or not, so one SaveChanges writes
            // them all.
            Context.UpdateRange(newDS);
            Context.SaveChanges();
            return newDS;
        }
        private void saveErrLog(string code)
        {
        }
        /// <summary>
        /// The queued form of POST api/report/pds3/{year}: adds the next PDS3 batch of the year in
        /// the job's param and writes its rows.
        /// </summary>
        public void createPDS3P(int jobid)
        {
            // The task row must exist and its param must hold the year as integer text; otherwise
            // this throws before any batch is made.
            int year = Convert.ToInt32(Context.LtaxTask.Find(jobid).param);
            var report = new PDS3Management { annual = year, create_at = DateTime.Now };
            // create_no counts batches within the year: 1 for the first, then the current maximum
            // plus 1. The batch is saved before its PdsNumber is read and rows are written under
            // it.
            report.create_no = (Context.PDS3Management.Where(x => x.annual == year).Max(x => (int?)x.create_no) ?? 0) + 1;
            Context.PDS3Management.Add(report);
            Context.SaveChanges();
            createPDS3Table(year, report.PdsNumber);
        }
        /// <summary>
        /// Writes the roll rows of every parcel of the year into batch pdsNo, priced.
        /// </summary>
        public void createPDS3Table(int year, int pdsNo)
        {
            // ToList finishes the parcel query before each createPDS3Bylid call runs its own
            // queries and saves on the same context. Each parcel is saved and priced on its own,
            // so a failure partway leaves the earlier parcels written.
            foreach (var lid in Context.Land.Where(p => p.annual == year).Select(p => p.lid).ToList())
            {
                createPDS3Bylid(year, pdsNo, lid);
            }
        }
        /// <summary>
        /// Like createPDS3Table, for the parcels of the year that have no active row in its roll yet.
        /// </summary>
        public void createPDS3Table2(int year, int pdsNo)
        {
            // A parcel is skipped if the year has any flag-0 row for it in any batch; rows with
            // other flag values do not count. Distinct removes repeated lids, since a parcel has
            // several rows.
            var inRoll = Context.PDS3_NEW.Where(p => p.annual == year && p.flag == 0).Select(p => p.lid).Distinct().ToList();
            foreach (var lid in Context.Land.Where(p => p.annual == year && !inRoll.Contains(p.lid)).Select(p => p.lid).ToList())
            {
                createPDS3Bylid(year, pdsNo, lid);
            }
        }
        /// <summary>
        /// Writes the roll rows of one parcel into batch pdsNo and prices them: a row for each land
        /// use, one more for each use of a building on it (mix_ratio its share), with the parcel's
        /// line-1 owner and the building's owner. The parcel takes the next number of the batch.
        /// </summary>
        public List<PDS3_NEW> createPDS3Bylid(int year, int pdsNo, int lid)
        {
            // The parcel is read without tracking. An unknown lid writes nothing and returns an
            // empty list.
            var land = Context.Land.AsNoTracking().FirstOrDefault(p => p.lid == lid);
            if (land == null)
            {
                return new List<PDS3_NEW>();
            }
            int l_owner_id = Context.LandOwner.Where(p => p.lid == lid && p.line_no == 1).Select(p => p.owner_id).FirstOrDefault();
            // Every row of this parcel shares one number: one above the highest in the batch, or 1
            // for an empty batch.
            int no = (Context.PDS3_NEW.Where(p => p.pds_no == pdsNo).Max(p => (int?)p.no) ?? 0) + 1;
            int l_type;
            // A non-numeric l_type text gives 0, which matches none of the type-1-or-9 rules in
            // calUsedPrice17.
            int.TryParse(land.l_type, out l_type);
            string org_name = gen.getMunicipal();
            var rows = new List<PDS3_NEW>();
            // b_order counts buildings across the whole parcel, not per land use, starting at 1.
            int b_order = 0;
            foreach (var lu in Context.Landused.AsNoTracking().Where(p => p.lid == lid).OrderBy(p => p.luid).ToList())
            {
                // DefaultIfEmpty yields one null when a land use has no building, so that use
                // still gets one land-only row with bid 0. The same is done for buildings with no
                // use records.
                foreach (var b in Context.Building.AsNoTracking().Where(p => p.ref_luid == lu.luid).OrderBy(p => p.bid).ToList().DefaultIfEmpty())
                {
                    if (b != null) b_order++;
                    var uses = b == null ? new List<BuildingUsed>() : Context.BuildingUsed.AsNoTracking().Where(p => p.bid == b.bid).OrderBy(p => p.buid).ToList();
                    foreach (var u in uses.DefaultIfEmpty())
                    {
                        // Example: a parcel with two land uses, where the first holds one building
                        // with two uses, gives three rows. The first two have the building's bid,
                        // b_order 1 and mix_ratio from each use, with b_first 1 only on the first.
                        // The third is a land-only row for the second use. l_first is 1 only on
                        // the very first row. Only the area column matching lu_type holds
                        // total_wa, and location joins the non-empty moo, soi and road with
                        // spaces.
                        var d = new PDS3_NEW
                        {
                            lid = lid, luid = lu.luid, bid = b?.bid ?? 0, buid = u?.buid ?? 0,
                            l_owner_id = l_owner_id, b_owner_id = b?.oid ?? 0,
                            no = no, org_name = org_name, land_type = lHelp.getLandType(land.l_type),
                            l_type_id = l_type, l_type = l_type, parcel_code = land.parcel_code,
                            dn = land.dn, ln = land.ln, sn = land.sn,
                            location = string.Join(" ", new[] { land.moo, land.soi, land.road }.Where(s => !string.IsNullOrEmpty(s))),
                            rai = land.Rai, yawn = land.Ngan, wa = land.Wah,
                            agri = lu.lu_type == 1 ? lu.total_wa : null, living = lu.lu_type == 2 ? lu.total_wa : null,
                            other = lu.lu_type == 3 ? lu.total_wa : null, wasteland = lu.lu_type == 4 ? lu.total_wa : null,
                            mixused = lu.lu_type == 5 ? lu.total_wa : null,
                            lu_type = lu.lu_type, lu_area = lu.total_wa, remark = land.notes,
                            l_first = rows.Count == 0 ? 1 : 0, b_first = b != null && (u == null || u == uses[0]) ? 1 : 0,
                            pds_no = pdsNo, flag = 0, flag_pds7 = 0, annual = year
                        };
                        if (b != null)
                        {
                            d.b_order = b_order;
                            d.address = b.address;
                            d.b_type = Context.BuildingType.Where(p => p.aid == b.b_type).Select(p => p.bt_desc).FirstOrDefault();
                            d.b_mat = b.b_material.ToString();
                            d.b_area = b.all_area;
                            // A building's age counts as at least 1, so a building recorded in its
                            // own build year is 1 year old.
                            d.b_age = Math.Max(b.annual - b.build_year, 1);
                            d.same_used = b.same_used;
                        }
                        if (u != null)
                        {
                            d.bu_type = u.used_type;
                            d.mix_ratio = u.used_ratio;
                            d.b_agri = u.used_type == 1 ? u.area : null;
                            d.b_living = u.used_type == 2 ? u.area : null;
                            d.b_other = u.used_type == 3 ? u.area : null;
                            d.b_waste = u.used_type == 4 ? u.area : null;
                        }
                        rows.Add(d);
                    }
                }
            }
            // Rows are inserted and saved before pricing. calUsedPrice17 then updates these same
            // objects and saves again, and only this parcel's rows are in its list when it looks
            // for another row of the parcel.
            Context.PDS3_NEW.AddRange(rows);
            Context.SaveChanges();
            calUsedPrice17(rows);
            // The callers price the rows again, loaded by their own contexts.
            Context.ChangeTracker.Clear();
            return rows;
        }
        /// <summary>
        /// Returns start minus end plus 1 in both branches, so equal values give 1. Example: 10 and
        /// 3 give 8.
        /// </summary>
        private int inclusiveCount(int start, int end)
        {
            int row = start - end;
            if (row == 0)
            {
                row = 1;
            }
            else
            {
                row = row + 1;
            }
            return row;
        }
        /// <summary>
        /// Returns the parsed value, or 0 for null or for text that does not parse in the current
        /// culture.
        /// </summary>
        public double convertString2Double(String val)
        {
            if (val != null)
            {
                double value = 0;
                if (double.TryParse(val, out value))
                {
                    return value;
                }
                else
                {
                    return 00;
                }
            }
            else
            {
                return 00;
            }
        }
        /// <summary>
        /// Convert.ToString gives an empty string for null and otherwise the value's text in the
        /// current culture.
        /// </summary>
        public String convertNumber2String(Object val)
        {
            return System.Convert.ToString(val);
        }
        /// <summary>
        /// Only null returns false; an empty string counts as present.
        /// </summary>
        public Boolean checkNotNullOrNotEmpty(String val)
        {
            if (val != null)
            {
                return true;
               
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Owner ids come from the year's active (flag 0) rows, with land and building owners
        /// merged. Union drops duplicates in the database. Rows without a building add id 0, which
        /// only matches an owner whose id is 0. The ids then serve as an IN list for the details
        /// query.
        /// </summary>
        public List<OwnerDetailsView> getPds3OwnerID(int annual)
        {
            var ownerID = Context.PDS3_NEW.Where(p => p.annual == annual)
                .Where(p => p.flag == 0)
                .Select(p => new { owner_id = p.l_owner_id })
                    .Union(Context.PDS3_NEW.Where(p => p.annual == annual)
                    .Where(p => p.flag == 0)
                    .Select(p => new { owner_id = p.b_owner_id }));
            var ownerIds = new List<int>();
            foreach (var a in ownerID)
            {
                ownerIds.Add(a.owner_id);
            }
            return Context.OwnerDetailsView.AsNoTracking().Where(p => ownerIds.Contains(p.owner_id)).ToList();
        }
        /// <summary>
        /// Owners are joined to the year's active (flag_pds4 0) PDS4_NEW rows. The join returns one
        /// entry per matching row, so an owner with several rows appears more than once.
        /// </summary>
        public List<OwnerDetailsView> getPds4OwnerID(int annual)
        {
            return Context.OwnerDetailsView
                .Join(Context.PDS4_NEW, c => c.owner_id, d => d.owner_id, (c, d) => new { c, d })
                .Where(p => p.d.annual == annual)
                .Where(p => p.d.flag_pds4 == 0)
                .Select(p => p.c).AsNoTracking().ToList();
        }
        /// <summary>
        /// Returns the year's highest batch number. When the year has none, it creates and saves
        /// batch create_no 1 and returns its number, so even this read can write.
        /// </summary>
        public int getLastPDS3Number(int annual)
        {
            var no = Context.PDS3Management.Where(p => p.annual == annual).Select(p => new { PdsNumber = p.PdsNumber }).AsNoTracking().ToList();
            if (no.Count > 0)
            {
                return no.Max(p => p.PdsNumber);
            }
            else
            {
                var d = new PDS3Management();
                d.annual = annual;
                d.create_no = 1;
                Context.PDS3Management.Add(d);
                Context.SaveChanges();
                return d.PdsNumber;
            }
        }
    }
}
