/*
 * Exposes ad hoc HTTP endpoints that build property assessments (PropertyAssessment rows) and the
 * PA_PDS_LIST link rows tying each assessment to PDS3_NEW and PDS4_NEW asset records, using the
 * fixed annual value 2563. UpdatePA deletes an assessment's links, recreates them from the lists
 * PAHelper returns, and then recomputes the assessment's tax through PAHelper. createToPA walks
 * condo owners and saves a new assessment for each one. It then refreshes that owner's PDS4_NEW
 * rows through updatePDS4Tax and derives per-row and summed tax, applying a 90% reduction on every
 * row except residential rooms whose real_used_type is not 7. All work goes through the injected
 * DatabaseContext, mixing ordinary SaveChanges with the bulk operations from
 * Z.EntityFramework.Extensions.
 */
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.report;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using Z.EntityFramework.Extensions;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System.ComponentModel.DataAnnotations;
using LTax4.Models.assesment;

namespace LTax4.Controllers.addHoc
{
    [ApiController]
    public class AdhocController : ControllerBase
    {
        private DatabaseContext db;
        private PAHelper paHelper;
        private ReportHelper reportHelper;

        public AdhocController(DatabaseContext context)
        {
            this.db = context;
            this.paHelper = new PAHelper();
            this.reportHelper = new ReportHelper();
        }

        /// <summary>
        /// Route with no body: it only returns 200 OK and changes nothing.
        /// </summary>
        [HttpGet("adhoc/upa")]
        public ActionResult updateBuilding()
        {
           
            return Ok();
        }

        /// <summary>
        /// Rebuilds all PDS3 and PDS4 links of one assessment for one owner; the route gives pa_id
        /// before owner_id, and both are bound by name regardless of the parameter order.
        /// </summary>
        [HttpGet("adhoc/upa/{pa_id}/{owner_id}")]
        public ActionResult UpdatePA([FromRoute] int owner_id, [FromRoute] int pa_id)
        {
            //สร้างใหม่
            List<PA_PDS_LIST> pdsList = db.PA_PDS_LIST.Where(m => m.paid == pa_id).ToList();
            // Deleting and saving first makes a repeat call for the same pa_id replace the links
            // rather than add duplicates.
            db.PA_PDS_LIST.RemoveRange(pdsList);
            db.SaveChanges();
            // PAHelper returns the owner's PDS3_NEW rows for annual 2563; each becomes a link with
            // asset_type 3, and the PDS4 rows below get asset_type 4.
            List<PDS3_NEW> pds3 = paHelper.updatePDS3_PRICE(2563, owner_id);
            List<PA_PDS_LIST> pds3PAlist = new List<PA_PDS_LIST>();
            PA_PDS_LIST pds3PA;
            foreach (PDS3_NEW x in pds3)
            {
                pds3PA = new PA_PDS_LIST();
                pds3PA.paid = pa_id;
                pds3PA.pds_id = x.id;
                pds3PA.asset_type = 3;
                pds3PAlist.Add(pds3PA);
            }

            // BulkInsert writes immediately rather than waiting for SaveChanges, so the links are
            // already stored when calNetTax runs below.
            db.BulkInsert(pds3PAlist);

            List<PDS4_NEW> pds4 = paHelper.updatePDS4_PRICE(2563, owner_id);
            List<PA_PDS_LIST> pds4PAlist = new List<PA_PDS_LIST>();
            PA_PDS_LIST pds4PA;
            foreach (PDS4_NEW x in pds4)
            {
                pds4PA = new PA_PDS_LIST();
                pds4PA.paid = pa_id;
                pds4PA.pds_id = x.id;
                pds4PA.asset_type = 4;
                pds4PAlist.Add(pds4PA);
            }

            db.BulkInsert(pds4PAlist);

            // Expects an assessment with this pa_id to exist; only its pa_tax is replaced, and its
            // other tax fields are left as they are.
            PropertyAssessment pa = db.PA.Where(m => m.pa_id == pa_id).FirstOrDefault();
            pa.pa_tax = paHelper.calNetTax(pa_id);
            db.PA.Update(pa);
            db.SaveChanges();

            return Ok();
        }

        /// <summary>
        /// Refreshes an existing PDS4_NEW row for one condo room and year from the room, its condo,
        /// district, condo land and owner, then saves it. The row, room and condo must exist;
        /// district, land and owner are optional, and their fields are copied only when found.
        /// </summary>
        private void creatNewPDS4(int annual, int ref_cdr_id)
        {
            // Loaded without tracking, so the Update call at the end attaches the row and marks
            // all its columns modified.
            PDS4_NEW pds = db.PDS4_NEW.AsNoTracking().Where(m => m.annual == annual).Where(m => m.ref_cdr_id == ref_cdr_id).Select(m => m).AsNoTracking().FirstOrDefault();
            Cd_room cd_room = db.CondoRoom.AsNoTracking().Where(m => m.cdrid == ref_cdr_id).Select(m => m).FirstOrDefault();
            Condo condo = db.Condo.AsNoTracking().Where(m => m.cdid == cd_room.cdid).Select(m => m).FirstOrDefault();
            // The district is matched on the condo's tambon_id, and the land on CondoDistrictId
            // equal to the condo id.
            Districts districts = db.Districts.Where(m => m.district_code == condo.tambon_id).Select(m => m).FirstOrDefault();
            CondoLand cdLand = db.CondoLand.Where(m => m.CondoDistrictId == condo.cdid).Select(m => m).FirstOrDefault();
            Condo_owner cd_owner = db.CondoOwner.Where(m => m.cdr_id == cd_room.cdrid).Select(m => m).FirstOrDefault();
            pds.annual = annual;
            pds.ref_cdr_id = cd_room.cdrid;
            pds.condo_name = condo.cd_name + condo.bld_name;
            pds.reg_no = condo.reg_no;
            if(cdLand != null)
            {
                pds.DisplayName = cdLand.DocumentNumber;
                pds.SurName = cdLand.SerialNumber;
            }
            pds.condo_no = cd_room.address;
            pds.total_area = cd_room.total_area;
            if(districts != null)
            {
                pds.tambon = districts.district;
                pds.amphoe = districts.amphoe;
            }
            if (cd_owner != null)
            {
                pds.owner_id = cd_owner.owner_id;
            }
            // main_building 1 and 3 pick the remark text; other values keep the row's existing
            // remark.
            if (cd_room.main_building == 1)
            {
                pds.remark = "ห้องชุดเลขที่ ";
            }
            else if (cd_room.main_building == 3)
            {
                pds.remark = "ห้องชุดอาคารจอดรถ เลขที่ ";
            }
            // use_type 2 fills the living area, 3 fills the other area, and 4 sets only the type
            // codes; for use_type 2, a main_building of 3 gives real_used_type 7 and anything else
            // gives 2.
            if (cd_room.use_type == 2)
            {
                pds.real_used_type = 2;
                if (cd_room.main_building == 1)
                {
                    pds.real_used_type = 2;
                }
                else if (cd_room.main_building == 3)
                {
                    pds.real_used_type = 7;
                }
                pds.living = pds.total_area;
                pds.used_type = 2;
            }
            if (cd_room.use_type == 3)
            {
                pds.other = pds.total_area;
                pds.used_type = 3;
                pds.real_used_type = 3;
            }
            if(cd_room.use_type == 4)
            {
                pds.used_type = 4;
                pds.real_used_type = 4;
            }
            pds.total_area = cd_room.total_area;
            pds.price_per_meter = cd_room.price_per_meter;
            pds.total_price = cd_room.total_price;
            this.db.Update(pds);
            this.db.SaveChanges();
            return;
        }



        /// <summary>
        /// Creates one new assessment per condo owner for annual 2563 and fills in its PDS4 links
        /// and tax totals. Each owner is saved separately, so a failure partway through leaves the
        /// earlier owners' assessments stored.
        /// </summary>
        [HttpPost("adhoc/autoPDS8")]
        public ActionResult createToPA()
        {

            var query = db.CondoRoom
           .Join(
               db.CondoOwner,
               c => c.cdrid,
               d => d.cdr_id,
               (c, d) => new { c, d }
                   );

            // Only owners on line_no 1 of a room count; Distinct gives an owner holding several
            // rooms a single assessment, and Take caps the run at 100000 owners.
            List<int> ownerIds = query.Where(m => m.d.line_no == 1).Select(m=>m.d.owner_id).Distinct().Take(100000).ToList();

            int annual = 2563;
            foreach(int ownerId in ownerIds)
            {
                PropertyAssessment pa = new PropertyAssessment();
                pa.create_at = DateTime.Now;
                pa.pa_date = DateTime.Now;
                pa.create_by = 1;
                pa.annual = annual;
                pa.owner_id = ownerId;
                this.db.PA.Add(pa);
                // The assessment is saved before the links are built because each link's paid is
                // read from pa.pa_id.
                db.BulkSaveChanges();

                // Refreshes area, price and residential tax on this owner's PDS4 rows with
                // flag_pds4 0 and returns them as tracked entities.
                List<PDS4_NEW> PDS4_Query = updatePDS4Tax(annual, ownerId);

                List<PA_PDS_LIST> pdsTax = new List<PA_PDS_LIST>();
                PA_PDS_LIST pdss;

                // Running sums over this owner's rows, written to pa_tax, net_tax and reduce_tax
                // after the loop.
                double totalTax = 0, netTax = 0, reduceTax =0;

                foreach (PDS4_NEW y in PDS4_Query)
                {
                    pdss = new PA_PDS_LIST();
                    pdss.paid = pa.pa_id;
                    pdss.pds_id = y.id;
                    pdss.asset_type = 4;
                    if (y.used_type == 2)
                    {
                        // Rooms with real_used_type 7 are taxed at 0.02% of total_price with 90%
                        // reduced: a total_price of 1,000,000 gives totalTax 200, netTax 20 and
                        // reduceTax 180.
                        if (y.real_used_type == 7)
                        {
                            pdss.totalTax = (double)y.total_price * 0.02 / 100;
                            pdss.tax_rate_text = "0.02% (สำนักงาน)";
                            pdss.reduceTaxPercent = "90.00% (ห้องชุด)";
                            pdss.netTax = pdss.totalTax * .1;
                            pdss.reduceTax = pdss.totalTax - pdss.netTax;
                            pdss.reduceTaxCode = 8;
                            totalTax += pdss.totalTax;
                            netTax += pdss.netTax;

                            y.tax_rate = "0.02% (สำนักงาน)";
                            y.total_tax = pdss.totalTax;

                        }
                        else
                        {
                            // Other residential rooms take the total_tax computed in
                            // updatePDS4Tax, with no reduction on the link.
                            pdss.usageReduce = y.reduce ?? 0;
                            pdss.totalTax = y.total_tax ?? 0;
                            pdss.netTax = pdss.totalTax;
                            pdss.reduceTax = 0;
                            totalTax += pdss.totalTax;
                            netTax += pdss.netTax;
                        }
                    }
                    else
                    {
                        // used_type 3 is taxed at 0.3%, so 2,000,000 gives 6,000, or 600 net after
                        // the 90% reduction; other types keep the new link's initial totalTax.
                        if (y.used_type == 3)
                        {
                            pdss.totalTax = (double)y.total_price * 0.3 / 100;
                            pdss.tax_rate_text = "0.30%";
                            y.tax_rate = "0.30%";
                        }
                        pdss.reduceTaxPercent = "90.00% (ห้องชุด)";
                        pdss.netTax = pdss.totalTax * .1;
                        pdss.reduceTaxCode = 8;
                        pdss.reduceTax = pdss.totalTax - pdss.netTax;
                        totalTax += pdss.totalTax;
                        netTax += pdss.netTax;
                        y.total_tax = pdss.totalTax;
                    }
                    // The PDS row is tracked from updatePDS4Tax, so this Update and the edits
                    // above are written by the BulkSaveChanges at the end of the iteration.
                    y.net_price = y.total_price;
                    this.db.PDS4_NEW.Update(y);
                    reduceTax += pdss.reduceTax;
                    pdsTax.Add(pdss);

                }
                // Links go in by bulk insert, separately from the tracked changes to the
                // assessment and PDS rows.
                db.BulkInsert(pdsTax);

                pa.pa_tax = totalTax;
                pa.net_tax = netTax;
                Console.WriteLine(ownerId + ">>>>>>>>" + pa.pa_tax);
                pa.reduce_tax = reduceTax;
                this.db.PA.Update(pa);
                // Saves the assessment totals together with the PDS4 row updates made in the loop.
                db.BulkSaveChanges();


            }


            return Ok();

        }

        /// <summary>
        /// Sums total_tax over the PDS4 rows linked to an assessment, counting null as 0 and
        /// returning 0 when none are linked; the join and filter run in the database and the sum
        /// runs in memory.
        /// </summary>
        private double sumPDS4Tax(int paId)
        {
            var links = db.PA_PDS_LIST.Join(db.PDS4_NEW, a => a.pds_id, b => b.id, (a, b) => new { c = a, d = b });
            links = links.Where(m => m.c.paid == paId);
            IQueryable<PDS4_NEW> rows = links.Select(m => m.d);
            double sum = 0;
            foreach (PDS4_NEW pds in rows)
            {
                sum += pds.total_tax ?? 0;
            }
            return sum;
        }
        //ฟังชั่นภาษีอาคาร
        private List<PDS4_NEW> updatePDS4Tax(int annual, int ownerId)
        {
            // Loads this owner's PDS4 rows for the year with flag_pds4 0, each paired with its
            // condo room through ref_cdr_id; rows with no matching room are dropped by the join.
            var list = db.PDS4_NEW.Where(m => m.flag_pds4 == 0 & m.annual == annual).Where(m => m.owner_id == ownerId).Join(db.CondoRoom, m => m.ref_cdr_id, r => r.cdrid, (m, r) => new { c = m, d = r }).ToList();
            foreach (var row in list)
            {
                // Area and price always come from the room, with null counted as 0.
                row.c.total_area = row.d.total_area ?? 0.0;
                row.c.total_price = row.d.total_price ?? 0.0;
                if ((row.c.used_type ?? 0) == 2)
                {
                        // Only used_type 2 rows get tax set here; with main_building 3 they get
                        // only a rate label and keep their stored total_tax.
                        if (row.d.main_building == 3)
                        {
                            row.c.tax_rate = "0.02% (สำนักงาน)";
                        }
                        else {
                        row.c.tax_rate = "0.03% (ที่พัก)";
                        row.c.reduce = row.c.total_price;
                        // Residential rooms below 50,000,000 pay nothing here; at or above that
                        // value only the excess is taxed at 0.03%, so 80,000,000 gives reduce
                        // 50,000,000 and total_tax 9,000.
                        if ((double)row.c.total_price < 50000000.0)
                        {
                            row.c.total_tax = 0.0;
                            row.c.tax_rate = "0.02% ลดหย่อน 90% (ที่พัก)";
                            row.c.reduce = row.c.total_price;
                        }
                        else
                        {
                            row.c.reduce = 50000000.0;
                            row.c.total_tax = (row.c.total_price - row.c.reduce) * 0.0003;
                            row.c.tax_rate = "0.03% (ที่พัก)";
                            }
                    }
                }                
            }
            // BulkUpdate writes the changed rows at once; the same entities are returned so that
            // createToPA can keep editing them.
            this.db.BulkUpdate(from x in list
                                select x.c);
            return (from x in list
                    select x.c).ToList<PDS4_NEW>();
        }

    }
}
