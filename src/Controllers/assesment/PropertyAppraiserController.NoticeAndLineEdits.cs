/*
 * Serves HTTP endpoints that create, read and edit property assessment headers and their line
 * rows. createPA saves a new header first to get its id, then bulk-inserts asset type 3 lines from
 * GetUsedPropertyPrices and type 4 lines from ApplyPdsTaxes, and finally stores the tax summed by
 * SumTotalTaxByPaid. The line endpoints find a PA_PDS_LIST row by assessment id and pds id,
 * optionally narrowed by asset type, and overwrite its group or reduction fields. savePA replaces
 * a stored header with the posted one but keeps the original creator.
 */
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.assesment;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {
        [HttpPut("api/paList/group/{pa_id}/{line_id}/{gid}")]
        public ActionResult updatePDSLineGroup([FromRoute] int line_id, [FromRoute] int pa_id, int gid)
        {
            // Only asset type 3 rows match, so a group id can be set only on type 3 lines; gid is
            // bound from the route template.
            var line = dbContext.PA_PDS_LIST.Where(w => w.paid == pa_id && w.pds_id == line_id && w.asset_type == 3).FirstOrDefault();
            if (line.asset_type == 3)
            {
                line.asset_group = gid;
                dbContext.PA_PDS_LIST.Update(line);
                dbContext.SaveChanges();
            }

            return Ok();
        }
        [HttpPut("api/paList/reduceTax/{pa_id}/{line_id}")]
        public ActionResult updateReduceTax([FromRoute] int line_id, [FromRoute] int pa_id, ResultTax result, [FromQuery] int asset_type = 0)
        {
            // The row is loaded untracked, so Update attaches it and marks every column modified,
            // writing the whole row. An asset_type of 0, the default, turns the type filter off,
            // so the first row of any type with these ids is used.
            var line = dbContext.PA_PDS_LIST.AsNoTracking()
                .Where(w => w.paid == pa_id && w.pds_id == line_id && (asset_type == 0 || w.asset_type == asset_type)).FirstOrDefault();
            if (line == null)
            {
                return NotFound();
            }
            line.reduceTaxCode = result.reduceTaxCode;
            line.reduceTaxPercent = result.reduceTaxPercent;
            line.reduceTax = result.reduceTax;
            line.netTax = result.netTax;
            line.reduce_text = result.remark;
            dbContext.PA_PDS_LIST.Update(line);
            dbContext.BulkSaveChanges();

            return Ok(line);
        }
        [HttpGet("api/paList/reduceTax/{pa_id}/{line_id}")]
        public ActionResult getInfoReduce([FromRoute] int line_id, [FromRoute] int pa_id, [FromQuery] int asset_type = 0)
        {
            // Uses the same lookup rule as updateReduceTax; when nothing matches, the response is
            // Ok with a null body instead of NotFound.
            var line = dbContext.PA_PDS_LIST.Where(w => w.paid == pa_id && w.pds_id == line_id && (asset_type == 0 || w.asset_type == asset_type)).FirstOrDefault();
            return Ok(line);
        }
        [HttpGet("api/test/pa")]
        public ActionResult test()
        {
            var pds_list = this.GetUsedPropertyPrices(2563, 4165);
            return Ok(pds_list);

        }
        [Authorize(Roles = "100,200,300,400,500,600")]
        [HttpPost("api/PropertyAppraiser/{annual}/{owner_id}")]
        public ActionResult createPA(int annual, int owner_id)
        {
            // Only one assessment is allowed per annual and owner pair; the 400 response carries
            // the first existing pa_id so the caller can open that one.
            var check = dbContext.PA.Where(w => w.annual == annual && w.owner_id == owner_id).Select(s => s).ToList();
            if (check != null && check.Count > 0)
            {
                return BadRequest(new IdHolder<int>(check.First().pa_id));
            }
            else
            {
                PropertyAssessment pa = new PropertyAssessment();
                // The identity name holds the encrypted numeric user id; decrypting it and
                // converting it to an integer gives create_by.
                var create_by = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
                pa.create_at = DateTime.Now;
                pa.pa_date = DateTime.Now;
                pa.create_by = create_by;
                pa.annual = annual;
                pa.owner_id = owner_id;
                dbContext.PA.Add(pa);

                // The header is saved before any lines are built so that pa.pa_id is assigned and
                // every line can reference it.
                dbContext.BulkSaveChanges();


                /////add pds3
                List<PA_PDS_LIST> pdsS3 = new List<PA_PDS_LIST>();
                var arrPds3 = GetUsedPropertyPrices(annual, owner_id);
                foreach (var row in arrPds3)
                {
                    PA_PDS_LIST item = new PA_PDS_LIST();
                    item.paid = pa.pa_id;
                    item.pds_id = row.id;
                    item.asset_type = 3;
                    // Type 3 lines also copy the source row's l_first into land_first, while type
                    // 4 lines store only the pds id.
                    item.land_first = row.l_first;

                    pdsS3.Add(item);
                }
                dbContext.BulkInsert(pdsS3);

                /////add pds4
                List<PA_PDS_LIST> pdsS4 = new List<PA_PDS_LIST>();
                var arrPds4 = ApplyPdsTaxes(annual, owner_id);
                foreach (var row in arrPds4)
                {
                    PA_PDS_LIST item = new PA_PDS_LIST();
                    item.paid = pa.pa_id;
                    item.pds_id = row.id;
                    item.asset_type = 4;

                    pdsS4.Add(item);
                }
                dbContext.BulkInsert(pdsS4);
                ///< sum tax to PA
                pa.pa_tax = SumTotalTaxByPaid(pa.pa_id);
                dbContext.PA.Update(pa);
                dbContext.SaveChanges();
                return Ok(pa);

            }
        }

        [HttpGet("api/PropertyAppraiser/{pa_id}")]
        public ActionResult getPA(int pa_id)
        {
            PropertyAssessment pa = (from x in dbContext.PA
                     where x.pa_id == pa_id
                     select x).FirstOrDefault();
            return Ok(pa);
        }
        [HttpPut("api/PropertyAppraiser/{pa_id}")]
        public ActionResult savePA(int pa_id, [FromBody] PropertyAssessment pa)
        {
            var uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            // The stored row is loaded untracked so the posted object with the same key can be
            // attached by Update without a tracking conflict.
            var find = dbContext.PA.AsNoTracking().Where(x => x.pa_id == pa.pa_id).FirstOrDefault();
            // When the posted date differs from the stored one, it is reparsed from its string
            // form and moved forward one day, so a date posted one day after the stored one is
            // saved two days after it.
            if (find.pa_date != pa.pa_date)
            {
                DateTime parsed;

                DateTime.TryParse(pa.pa_date.ToString(), out parsed);
                pa.pa_date = parsed.AddDays(1);
            }
            // The posted body replaces every field, except that create_by is copied back from the
            // stored row and modify_at is set to now.
            var create_by = find.create_by;
            find = pa;
            find.modify_at = DateTime.Now;
            find.create_by = create_by;
            dbContext.PA.Update(find);
            dbContext.BulkSaveChanges();
            return Ok(find);
        }
    }
}
