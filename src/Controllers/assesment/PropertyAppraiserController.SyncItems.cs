/*
 * Reconciles an appraisal's asset links in PA_PDS_LIST with current land and building records, for
 * land (asset_type 3, checked against PDS3_NEW) and then buildings (asset_type 4, checked against
 * PDS4_NEW). Each pass first drops links whose target row is gone, rereads what remains, asks
 * PAHelper for the owner's records for the given year, and bulk-inserts a link for each returned
 * id not yet linked. Only records the helper returns gain links; existing links are never removed
 * for being absent from that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.AspNetCore.Authorization; // New for Token Authorization
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using LTax4.Models.assesment;
using Z.BulkOperations;
using LTax4.Helper;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using LTax4.Models.report;


namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {
        /// <summary>
        /// paid keys every link read, removed or created; owner_id and annual are passed only to
        /// the helper calls.
        /// </summary>
        private void SyncPropertyItems(int paid, int owner_id, int annual)
        {
            var pds3s = dbContext.PA_PDS_LIST.Where(w => w.paid == paid && w.asset_type == 3).AsNoTracking().ToList();
            foreach (var pds in pds3s)
            {
                // A land link is stale when no PDS3_NEW row has its pds_id; each stale link is
                // removed and saved at once, one save per link.
                if (dbContext.PDS3_NEW.Where(wx => wx.id == pds.pds_id).AsNoTracking().ToList().Count <= 0)
                {
                    dbContext.PA_PDS_LIST.Remove(pds);
                    dbContext.BulkSaveChanges();
                }
            }
            // Read only after the deletions so removed links are not treated as present. This list
            // holds the appraisal's land (type 3) links only.
            var olds3s = dbContext.PA_PDS_LIST.Where(w => w.paid == paid && w.asset_type == 3).AsNoTracking().ToList();

            var helper = new PAHelper();
            // The returned records are the candidates to link, matched to existing links by their
            // id against pds_id.
            var results = helper.updatePDS3_PRICE(annual, owner_id);

            var assignList = new List<PA_PDS_LIST>();
            foreach (var item in results)
            {
                // With no land links at all, every returned record is linked.
                if (olds3s.Count != 0)
                {
                    // Example: with links for pds_id 5 and 7 and returned ids 5 and 8, only id 8
                    // gets a new link.
                    var newList = olds3s.Where(w => w.pds_id == item.id).ToList();
                    if (newList != null && newList.Count <= 0)
                    {
                        var newAssign = new PA_PDS_LIST()
                        {
                            paid = paid,
                            pds_id = item.id,
                            asset_type = 3
                        };
                        assignList.Add(newAssign);
                    }
                }
                else
                {
                    var newAssign = new PA_PDS_LIST()
                    {
                        paid = paid,
                        pds_id = item.id,
                        asset_type = 3
                    };
                    assignList.Add(newAssign);

                }
                Console.WriteLine("PDS3 Net Price : " + item.b_net_price);
            }
            // New links are written in one bulk call after the loop; duplicates among the returned
            // ids would each get a link.
            dbContext.BulkInsert(assignList);

            // Delete PDS4 not exist
            var pds4s = dbContext.PA_PDS_LIST.Where(w => w.paid == paid && w.asset_type == 4).ToList();
            foreach (var pds in pds4s)
            {
                // Same staleness rule against PDS4_NEW, but these rows are read tracked and each
                // removal is saved with SaveChanges.
                if (dbContext.PDS4_NEW.Where(wx => wx.id == pds.pds_id).ToList().Count <= 0)
                {
                    Console.WriteLine("PDS 4 Net Price 00 ");
                    dbContext.PA_PDS_LIST.Remove(pds);
                    dbContext.SaveChanges();
                }
            }
            // Read after the type 4 deletions, so it excludes the ones removed; it holds the
            // appraisal's building (type 4) links only.
            var olds4s = dbContext.PA_PDS_LIST.Where(w => w.paid == paid && w.asset_type == 4).ToList();

            // Building candidates come from the same owner and year as the land pass.
            var results4 = helper.updatePDS4_PRICE(annual, owner_id);

            var assignList4 = new List<PA_PDS_LIST>();
            foreach (var item in results4)
            {
                if (olds4s.Count != 0)
                {
                    var newList = olds4s.Where(w => w.pds_id == item.id).ToList();
                    if (newList != null && newList.Count <= 0)
                    {
                        var newAssign = new PA_PDS_LIST()
                        {
                            paid = paid,
                            pds_id = item.id,
                            asset_type = 4
                        };
                        assignList4.Add(newAssign);
                    }
                }
                else
                {
                    var newAssign = new PA_PDS_LIST()
                    {
                        paid = paid,
                        pds_id = item.id,
                        asset_type = 4
                    };
                    assignList4.Add(newAssign);

                }
            }
            // Mirrors the land insert; both branches above build the same type 4 link.
            dbContext.BulkInsert(assignList4);
        }
    }
}
