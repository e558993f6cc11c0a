/*
 * Serves two endpoints over property appraisal (PA) records: a search that returns appraisals with
 * a positive net tax joined to their owners, and a delete that removes one appraisal along with
 * its asset links. The search picks its filter from search_type: an owner first-name substring or
 * an exact match on the owner's pop_id. The delete runs in a fixed order: remove and save the PA,
 * read its PA_PDS_LIST links, reset flag_pds7 on linked land records in one bulk update, then
 * bulk-delete the links. A private nested row type holds display fields for one appraisal line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using LTax4.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;
using Z.EntityFramework.Extensions;
using LTax4.Helper;
using OfficeOpenXml;
using LTax4.Models.report;
using LTax4.Models.assesment;

namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {
        [HttpPost("api/PropertyAppraiser/search/{annual}/{search_type}/{search_text}")]
        public ActionResult searchPAforpayment(int search_type, string search_text)
        {
            // Only types 1 and 2 are handled; any other value falls through to 404.
            if (search_type == 1)
            {
                // The query is deferred and runs when Ok's result is serialized; Contains matches
                // anywhere in fname, so "som" matches "Somchai" and "Pasom".
                var list = from a in dbContext.PA
                           join b in dbContext.Owner on a.owner_id equals b.owner_id
                           where b.fname.Contains(search_text) && a.net_tax > 0.0
                           select new
                           {
                               // Both branches project the same anonymous shape, so callers get
                               // identical JSON whichever search type they use.
                               a.pa_id,
                               a.pa_no,
                               a.net_tax,
                               b.owner_id,
                               b.prefix,
                               b.fname,
                               b.lname
                           };


                return Ok(list);
            }

            if (search_type == 2)
            {
                // Unlike type 1, this needs the whole pop_id to equal search_text; a partial value
                // returns an empty list, not 404.
                var list = from a in dbContext.PA
                           join b in dbContext.Owner on a.owner_id equals b.owner_id
                           where b.pop_id.Equals(search_text) && a.net_tax > 0.0
                           select new
                           {
                               a.pa_id,
                               a.pa_no,
                               a.net_tax,
                               b.owner_id,
                               b.prefix,
                               b.fname,
                               b.lname
                           };

                return Ok(list);
            }

            // An empty result is still 200 with an empty array; 404 only signals an unknown
            // search_type.
            return NotFound();
        }

        [HttpDelete("api/PropertyAppraiser/{pa_id}")]
        public ActionResult<Land> deletePA([FromRoute] int pa_id) 
        {
            // A pa_id that cannot bind to an int fails here before any database access.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

     
           

            // Find looks up by primary key and returns an already tracked entity without a query
            // if one exists.
            var p_a = dbContext.PA.Find(pa_id);
            if (p_a == null)
            {
                return NotFound();
            }

            dbContext.PA.Remove(p_a);
            // The PA delete is committed here on its own, so if the link cleanup below throws, the
            // appraisal stays deleted while its links remain.
            dbContext.SaveChanges();


            var hash_lists = dbContext.PA_PDS_LIST.Where(b => b.paid.Equals(pa_id)).ToList(); //hash lists


            List<PDS3_NEW> list_update_pds3 = new List<PDS3_NEW>();
            PDS3_NEW pds3;
            // Every link row is deleted later; this loop only decides which survey records also
            // get updated.
            foreach (var i in hash_lists)
            {

                // A land link's (type 3) pds_id is the PDS3_NEW key. Other links and links with no
                // matching survey record are skipped, but they are still deleted below.
                pds3 = dbContext.PDS3_NEW.Find(i.pds_id);
                if (pds3 != null && i.asset_type == 3)
                {
                    // The change is only collected here; it is written by the bulk update, not by
                    // SaveChanges.
                    pds3.flag_pds7 = 0;
                    list_update_pds3.Add(pds3);
                }

            }
            // The bulk calls write straight to the database in one batch each, so no further
            // SaveChanges is needed.
            dbContext.BulkUpdate(list_update_pds3);
            dbContext.BulkDelete(hash_lists);

            // Returns a fixed success message; nothing reports how many links or survey records
            // were touched.
            return Ok(new
            {
                success = "ลบข้อมูลทรัพย์สินนี้ เรียบร้อย"
            }
            );



        }

        private sealed partial class AppraisalRow
        {
            private int indexValue;
            private string nameValue;
            private string assetTypeValue;
            private string dnValue;
            private string landAreaValue;
            private string bAreaValue;
            private string paNoValue;
            private int paIdValue;
            private string paDateValue;
            private string buildingType;
            private string usedValue;
            private string realUsedValue;
            private double? assetPriceValue;
            private double? assetPriceRatioValue;
            private double? reduceValue;
            private double? netAssetPriceValue;
            private double? rateValue;
            private double? taxValue;
            private double? reduceTaxValue;
            private double? netTaxValue;
            private int idValue;
            private int lFirstValue;
            private int lidValue;
            private int assetGroupValue;
            private int sameUsedValue;
            private int bFirstValue;
            private int cdridValue;
            private int ownerIdValue;
            /// <summary>
            /// This is the only nullable double that starts at 0.0; the others default to null
            /// until set.
            /// </summary>
            private double? notReduceValue = 0.0;

            /// <summary>
            /// Each property only wraps its backing field, with no validation or conversion.
            /// </summary>
            public int index
            {
                get { return indexValue; }
                set { indexValue = value; }
            }

            public string Name
            {
                get { return nameValue; }
                set { nameValue = value; }
            }

            public string asset_type
            {
                get { return assetTypeValue; }
                set { assetTypeValue = value; }
            }

            public string Dn
            {
                get { return dnValue; }
                set { dnValue = value; }
            }

            public string land_area
            {
                get { return landAreaValue; }
                set { landAreaValue = value; }
            }

            public string b_area
            {
                get { return bAreaValue; }
                set { bAreaValue = value; }
            }

            public string PaNo
            {
                get { return paNoValue; }
                set { paNoValue = value; }
            }

            public int PaId
            {
                get { return paIdValue; }
                set { paIdValue = value; }
            }
        }
      
    }
}
