/*
 * Serves property-appraiser endpoints that list a year's land/building and condo-room records,
 * search owners in several modes, and save a computed tax result. The yearly listing joins
 * PDS3_NEW rows to owners, then calls ApplyPdsTaxes, which recomputes and bulk-saves PDS4_NEW tax
 * fields. Search merges two owner sets from ReportHelper, keeps notification types 0 and 3, and
 * then narrows them by the requested mode. The update endpoint saves the PA_PDS_LIST row first and
 * then, unless its asset_type is 3, copies the same figures to the PDS4_NEW row whose id equals
 * line_id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.report;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.EntityFrameworkCore;
using LTax4.Helper;

namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {
        /// <summary>
        /// Loads unflagged PDS4_NEW rows for one year and owner, refreshes area and price from the
        /// linked CondoRoom, recomputes tax for used_type 2, bulk-saves the rows and returns them;
        /// rows with no matching CondoRoom are neither returned nor saved.
        /// </summary>
        List<PDS4_NEW> ApplyPdsTaxes(int annual, int owner_id)
        {
            var pds4 = dbContext.PDS4_NEW.Where(x => x.flag_pds4 == 0)
            .Where(x => x.annual == annual)
            .Where(x => x.owner_id == owner_id).ToList();


            var cds = dbContext.CondoRoom;
            // pds4 is already a List, so this join runs in memory against the enumerated CondoRoom
            // rows.
            var pds = pds4.Join(cds, c => c.ref_cdr_id, d => d.cdrid, (c, d) => new { c, d
            }).ToList();

            var lpds = new List<PDS4_NEW>();

            foreach (var pd in pds)
            {
                // A null area or price on the room is stored as 0.
                pd.c.total_area = pd.d.total_area ?? 0;
                pd.c.total_price = pd.d.total_price ?? 0;

                // Rows with any other used_type keep their stored tax fields; only area and price
                // are refreshed.
                if(pd.c.used_type == 2 )
                {
                    if(pd.d.main_building == 3)
                    {
                        // main_building 3 sets a zero rate but leaves reduce and total_tax as they
                        // were.
                        pd.c.tax_rate = "0.0000";
                    }else
                    {
                        pd.c.tax_rate = "0.0003";
                        pd.c.reduce = pd.c.total_price;

                        // The reduce set above is overwritten in both branches. Example: a price
                        // of 80,000,000 gives reduce 50,000,000 and a tax of 30,000,000 × 0.0003 =
                        // 9,000; any price under 50,000,000 gives a tax of 0 with reduce equal to
                        // the price.
                        if ( pd.c.total_price< 50000000)
                        {
                            pd.c.total_tax = 0;
                            pd.c.tax_rate = "0.0000";
                            pd.c.reduce = pd.c.total_price;
                        }else
                        {
                            pd.c.reduce = 50000000;
                            pd.c.total_tax = (pd.c.total_price - pd.c.reduce) * 0.0003;
                            pd.c.tax_rate = "0.0003";

                        }

                    }
                    
                }

                lpds.Add(pd.c);
               
            }
            dbContext.BulkUpdate(lpds);
            return lpds;

        }

        [HttpGet("api/PropertyAppraiser/annual/{annual}")]
        public ActionResult getPAAnnaul(int annual)
        {

            // Keeps rows not flagged by flag_pds7 whose pda or pds report year matches, with
            // notification type 0 or 3.
            var pds3 = dbContext.PDS3_NEW.Where(x => x.flag_pds7 == 0)
            .Where(x => x.report_annual_pda == annual || x.report_annual_pds == annual)
            .Where(x => x.notification_type == 0 || x.notification_type == 3);

            var owner = dbContext.Owner;
            var pdsReport = new System.Collections.Generic.List<PDS3_NEW>();
            // The inner join drops rows with no owner, and it repeats a row once for each owner
            // that shares its guild_owner_id.
            var objArray = pds3.Join(owner, s => s.guild_owner_id, o => o.guild_owner_id, (s, o) => new { o, s }).ToList();
            foreach(var obj in objArray)
            {
                pdsReport.Add(obj.s);
            };


            // Passing 0 limits the condo part to rows whose owner_id is 0, and this GET also
            // writes the recomputed taxes.
            var pds4 = ApplyPdsTaxes(annual,0);
            return Ok(new
            {
                land_building = pdsReport,
                condo = pds4
            });
        }


        [HttpPost("api/PropertyAppraiser/search")]
        public ActionResult searchPDSForPA([FromBody]PASearch paS)
        {
            int annual = paS.annual;
            var searchType = paS.search_type;
            var searchText = paS.search_text;
         
            var helper = new ReportHelper();
            var pdsOwnerPData = helper.getPds3OwnerID(annual);
            var pdsOwnerPData4 = helper.getPds4OwnerID(annual);
            IEnumerable<OwnerDetailsView> ownerPDatas = pdsOwnerPData.Union(pdsOwnerPData4);

            // ToList runs the Select so every name is assigned as prefix, space, first name,
            // space, last name before Distinct.
            ownerPDatas = ownerPDatas.Where(c => c.notification_type == 0 || c.notification_type == 3).Select(x => { x.name = x.prefix + " " + x.fname + '\u0020' + x.lname; return x; }).ToList().Distinct();

            if (searchType == (int)PaPdsSearchType.PDS)
            {
                // Text without a space gives an empty list, so the whole text is matched against
                // name; for "A B C", only "A" (first name) and "B" (last name) are used.
                var splitList = searchText.Contains('\u0020') ? searchText.Split('\u0020').ToList() : new List<string>(); ;

                if (splitList.Count > 1)
                {
                    // Results in this and the following modes rebuild name with no space after the
                    // prefix.
                    var tmpSearch = ownerPDatas.Where(c => c.fname.Contains(splitList[0])).Where(c => c.lname.Contains(splitList[1])).Select(x => { x.name = x.prefix + x.fname + '\u0020' + x.lname; return x; });

                    return Ok(tmpSearch);
                }else if(ownerPDatas != null)
                {
                    List<OwnerDetailsView> tmpSearch = ownerPDatas.Where(c => c.name.Contains(searchText)).ToList();
                    return Ok(tmpSearch);
                }
                return NotFound();

            }
            else if (searchType == (int)PaPdsSearchType.DN)
            {
                var ownerIds = ownerPDatas.Select(c => c.owner_id).ToList();
                // The database side filters to lands with a dn that belong to the listed owners;
                // the substring match on dn then runs in memory.
                var dnOwners = (from lo in dbContext.LandOwner join l in dbContext.Land on lo.lid equals l.lid where l.dn != null && ownerIds.Contains(lo.owner_id) select new { lo.owner_id, l.dn })
                    .AsEnumerable().Where(x => x.dn.Contains(searchText)).Select(x => x.owner_id).ToList();
                var tmpSearch = ownerPDatas.Where(c => dnOwners.Contains(c.owner_id)).Select(x => { x.name = x.prefix + x.fname + '\u0020' + x.lname; return x; });
                return Ok(tmpSearch);

            }
            else if (searchType == (int)PaPdsSearchType.NAME)
            {
                // This mode ignores search_text and returns every filtered owner.
                var tmpSearch = ownerPDatas.Select(x => { x.name = x.prefix + x.fname + '\u0020' + x.lname; return x; });
                return Ok(tmpSearch);
            }
            else if (searchType == (int)PaPdsSearchType.CONDO)
            {
                // Needs an exact dn match; when no land matches, control falls through to
                // NotFound.
                var land = dbContext.Land.Where(l => l.dn == searchText).FirstOrDefault();
                if (land != null)
                {
                    var condo = dbContext.LandOwner.Where(lo => lo.lid == land.lid && lo.line_no == 1).FirstOrDefault();
                    var tmpSearch = ownerPDatas.Where(c => c.guild_owner_id == condo.guild_owner_id).Select(x => { x.name = x.prefix + x.fname + '\u0020' + x.lname; return x; });
                    return Ok(tmpSearch);
                }
            }

            return NotFound();

        }




        //update PA list
        [HttpPut("api/PropertyAppraiser/pds/{pa_id}/{line_id}")]
        public ActionResult updatePDSLine([FromRoute] int line_id, [FromRoute] int pa_id, ResultTax result, [FromQuery] int asset_type = 0)
        {
            // asset_type 0 accepts any asset type. Because the row is untracked, Update attaches
            // it and marks every column as modified.
            var pa_list = dbContext.PA_PDS_LIST.Where(x => x.paid ==  pa_id)
            .Where(x => x.pds_id == line_id && (asset_type == 0 || x.asset_type == asset_type)).AsNoTracking()
            .FirstOrDefault();

            pa_list.netTax = result.netTax;
            pa_list.reduceTax = result.reduceTax;
            pa_list.reduceTaxCode = result.reduceTaxCode;
            pa_list.reduceTaxPercent = result.reduceTaxPercent;
            pa_list.totalTax = result.totalTax;
            pa_list.usageReduce = result.usageReduce;
            pa_list.asset_group = result.asset_group;
            // Several rates are stored as "first - last", one rate as itself, and no rates as
            // "0.0003".
            if (result.taxRate.Count() > 1) {
                pa_list.tax_rate_text = result.taxRate[0].rate + " - " + result.taxRate[result.taxRate.Count()-1].rate;
            
            } else if (result.taxRate.Length > 0 ){
                pa_list.tax_rate_text = result.taxRate[0].rate.ToString();
            } else
            {
                pa_list.tax_rate_text = "0.0003";
            }
           
            dbContext.PA_PDS_LIST.Update(pa_list);

            dbContext.SaveChanges();

            if (pa_list.asset_type != 3)
            {
                var pds4 = dbContext.PDS4_NEW.Where(x => x.id == line_id).FirstOrDefault();
                pds4.reduce_tax = result.reduceTax;
                pds4.reduce = result.usageReduce;
                // Example: a total price of 80,000,000 with a usage reduction of 50,000,000 stores
                // a net price of 30,000,000.
                pds4.net_price = pds4.total_price - pds4.reduce;
                pds4.tax_rate = pa_list.tax_rate_text;
                pds4.total_tax = result.totalTax;

                dbContext.PDS4_NEW.Update(pds4);
                dbContext.SaveChanges();
            }
           

            return Ok(pa_list);


        }
    }
}
