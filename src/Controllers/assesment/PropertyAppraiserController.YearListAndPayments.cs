/*
 * Serves property appraisal data: it sums the tax of an appraisal's items, lists one year's
 * appraisals with owner names and Thai-calendar dates, and lists the payments recorded against an
 * appraisal. Every query runs through the controller's shared dbContext.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.payment;
using LTax4.Models.report;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {

        double SumTotalTaxByPaid(int paid) {
            var result = from pa in dbContext.PA_PDS_LIST join pd in dbContext.PDS3_NEW on pa.pds_id equals pd.id select new {pa, pd};
            // Joins each pds3 item (asset_type 3) of the appraisal (paid) to its PDS3_NEW row; an
            // appraisal with no items sums to 0.
            var r = result.Where(w => w.pa.paid == paid && w.pa.asset_type == 3).Select(w => w.pd);

            double sum = 0.0;
            foreach(var o in r){
                // Rows whose total_tax is null add 0 to the sum.
                sum += o.total_tax.GetValueOrDefault();
            }

            return sum;
        }



        [HttpGet("api/PropertyAppraiser/json/{annual}")]
        public ActionResult getPAByAnnualJSON(int annual)
        {

            // This is an inner join, so appraisals with no matching OwnerDetailsView row are left
            // out of the list.
            var result = from p in dbContext.PA
                join o in dbContext.OwnerDetailsView on p.owner_id equals o.owner_id
                select new {p, o};

            // The year filter is added before the loop, so it runs in the database query.
            result = result.Where(w => w.p.annual == annual);
            List<AppraisalRow> r = new List<AppraisalRow>();


            foreach (var o in result)
            {
                AppraisalRow t = new AppraisalRow();
                t.Name = (o.o.prefix + o.o.fname + " " + o.o.lname);
                t.PaNo = o.p.pa_no;
                t.PaId = o.p.pa_id;
                t.owner_id = o.o.owner_id;
                t.index = o.p.pa_id;
                CultureInfo thTH = new CultureInfo("th-TH");
                DateTime outDt = DateTime.Now;
                // The date goes through its string form; when parsing fails, TryParse sets outDt
                // to DateTime.MinValue.
                DateTime.TryParse(o.p.pa_date.ToString(), out outDt);
                // th-TH formats with the Thai Buddhist calendar, so 2024 is shown as 2567.
                t.pa_date = outDt.ToString("dd-MM-yyyy", thTH);
                t.tax = Convert.ToDouble(o.p.net_tax);
                r.Add(t);
            }
            
            return Ok(r);
        }


        [HttpGet("api/PropertyAppraiser/listPayment/{pa_id}")]
        public ActionResult getListPayment(int pa_id)
        {
            // Only payments with flag 0 are returned; the query runs when the response is
            // serialized.
            var result = dbContext.Payment.Where(w => w.ref_pa_id == pa_id).Where(w => w.flag == 0).Select(w => w);
            return Ok(result);
        }



    }
}
