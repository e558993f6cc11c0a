/*
 * Serves the HTTP endpoints for payment records tied to property assessments. It lists payments,
 * records a new payment, cancels one, and exports a receipt PDF or a daily Excel sheet. Every
 * action reads or writes through the injected DatabaseContext. Save also keeps a per-year Recp
 * counter row that supplies the running part of each receipt number. Cancelling sets flag to 1 and
 * deletes nothing, and only the per-assessment listing filters on flag 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.payment;
using LTax4.reports;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using OfficeOpenXml;

namespace LTax4.Controllers.assesment
{
    /// <summary>
    /// Applies to every action. Save also depends on the signed-in user's name, which it decrypts
    /// into a numeric uid.
    /// </summary>
    [Authorize]
    [ApiController]
    public class PaymentController : ControllerBase
    {
        private DatabaseContext context;
        /// <summary>
        /// The context arrives through dependency injection and is shared by every action of this
        /// controller instance.
        /// </summary>
        public PaymentController(DatabaseContext _context)
        {
            this.context = _context;
        }

        [HttpGet("api/Pay/list/{pa_id}")]
        public ActionResult getListPayment(int pa_id)
        {
            // Only active payments are returned, so rows cancelled by updatePay drop out. The
            // query is returned without being run, so it executes while the result is serialized.
            var paymentQuery =
                from p in this.context.Payment
                where p.ref_pa_id == pa_id
                where p.flag == 0
                select p
            ;   

            return Ok(paymentQuery);
        }

        [HttpPost("api/Pay/")]
        public ActionResult Save([FromBody] Payment pay)
        {
            //admin
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));

            General general = new General();
            // The same year value selects the counter row and is also written into the receipt
            // number.
            int year = general.getCurrentYear();

            // The counter row stays locked until the payment and its number are committed.
            using var tx = this.context.Database.BeginTransaction();
            //get recep
            var recep = this.context.Recp.FromSqlInterpolated($"SELECT * FROM recp WHERE year = {year} FOR UPDATE").AsEnumerable().FirstOrDefault();

            // A new payment always starts as active, whatever flag the client sent.
            pay.flag = 0;
            // With no counter row for the year, one is created with run 0. The first payment then
            // gets run 1, padded to "000001".
            if (recep == null)
            {
                Recp re = new Recp();
                re.current = 1;
                re.year = year;
                re.run = 0;
                this.context.Recp.Add(re);
                this.context.SaveChanges();

                recep = re;
            }

            //get user_table
            User_table user = (
                from u in this.context.user_table
                where u.uid == uid
                select u
            ).FirstOrDefault();

            //insert recep & payment
            recep.run = recep.run + 1;
            // For example, run 41 becomes 42 and is padded to "000042", giving "ชก" + year +
            // "-000042". PadLeft only pads, so a run above six digits stays longer.
            string rNumber = recep.run.ToString().PadLeft(6, '0');
            pay.rec_no = "ชก" + year.ToString() + "-" + rNumber;
            pay.create_at = DateTime.Now;
            // The staff name is copied as text when the payment is saved and does not follow later
            // changes to the user row.
            pay.staff_name = user.first_name + " " + user.last_name;
            pay.uid = uid;
            this.context.Payment.Add(pay);
            // The payment and the counter are saved separately but commit together. A failure
            // before Commit rolls back both, so no receipt number is used without its payment.
            this.context.SaveChanges();

            this.context.Recp.Update(recep);
            this.context.SaveChanges();
            tx.Commit();

            return Ok(pay);
        }

        /// <summary>
        /// There is no flag filter here, so cancelled payments for the tax year are included.
        /// </summary>
        [HttpGet("api/Pay/annual/{annual}")]
        public ActionResult getListByAnnual(int annual)
        {
            var paymentQuery =
               from p in this.context.Payment
               where p.tax_year == annual
               select p
           ;

            return Ok(paymentQuery);
        }
 
        [HttpGet("api/Pay/{pay_id}")]
        public ActionResult getPayByID(int pay_id)
        {
            // Returns a sequence, which is empty for an unknown id, rather than a single object.
            var paymentQuery =
               from p in this.context.Payment
               where p.pay_id == pay_id
               select p
           ;

            return Ok(paymentQuery);
        }

        [HttpGet("api/Pay/pdf/{pay_id}")]
        public ActionResult getPayByIDPDF(int pay_id)
        {
            Receipt rep = new Receipt();

            Payment pay = (
                from p in this.context.Payment
                where p.pay_id == pay_id
                select p
            ).FirstOrDefault();


            // The assessment may be missing. In that case the notice date stays at the current
            // time.
            PropertyAssessment pa = (
                from p in this.context.PA
                where p.pa_id == pay.ref_pa_id
                select p
            ).FirstOrDefault();

            System.Globalization.CultureInfo th_culture =
                new System.Globalization.CultureInfo("th-TH");

            DateTime recDate = DateTime.Now;
            // When parsing fails, TryParse leaves recDate at DateTime.MinValue, not at the current
            // time set above.
            DateTime.TryParse(pay.rec_date.ToString(), out recDate);
            recDate.ToString("d", th_culture);

            DateTime NoticeDate = DateTime.Now;
            if (pa!= null)
            {
                DateTime.TryParse(pa.pa_date.ToString(), out NoticeDate); 
            }
            NoticeDate.ToString("d", th_culture);

            // The th-TH culture formats with the Thai Buddhist calendar, so "yyyy" gives the
            // Buddhist-era year and "MMM" gives the abbreviated Thai month.
            rep.ref_notice_date = NoticeDate.ToString("dd", th_culture) + " " + NoticeDate.ToString("MMM", th_culture) + " " + NoticeDate.ToString("yyyy", th_culture);

            rep.date = recDate.ToString("dd", th_culture);
            rep.month = recDate.ToString("MMM", th_culture);
            rep.year = recDate.ToString("yyyy", th_culture);
            rep.tax_year = pay.tax_year;
            rep.flname = pay.flname;
            rep.address = pay.address;
            rep.moo = pay.moo;
            rep.road = pay.road;
            rep.tambon = pay.tambon;
            rep.amphoe = pay.amphoe;
            rep.province = pay.province;
            rep.ref_notice_no = pay.ref_notice_no;
            // Whole baht are floored here, and the satang are taken separately from the
            // two-decimal text below.
            rep.total_pay = Math.Floor(pay.total_pay);
            rep.staff_name = pay.staff_name;
            rep.tax = Math.Floor(pay.tax);
            Decimal number = Convert.ToDecimal(pay.total_pay);
            // Writes the amount out in Thai words with two decimal places.
            rep.total_pay_text = GreatFriends.ThaiBahtText.ThaiBahtTextUtil.ThaiBahtText(
                number,
                GreatFriends.ThaiBahtText.UsesEt.Use,
                GreatFriends.ThaiBahtText.Unit.Baht,
                2,
                true
            );
            rep.rec_no = pay.rec_no;

            // For example, 1234.5 formats as "1234.50", the text after the dot is "50", and
            // total_pay_satang becomes 50.
            var sNo = String.Format("{0:0.00}", number);
            int index = sNo.IndexOf('.') + 1;
            sNo = sNo.Substring(index, sNo.Length - index);
            rep.total_pay_satang = Convert.ToInt32(sNo);
            var sNo2 = String.Format("{0:0.00}", Convert.ToDecimal(pay.tax));
            int index2 = sNo2.IndexOf('.') + 1;
            sNo2 = sNo2.Substring(index2, sNo2.Length - index2);
            rep.tax_satang = Convert.ToInt32(sNo2);


            var data = new List<Receipt>();
            data.Add(rep);

            // The report is bound to a one-item list holding this receipt.
            PDS11Report1 report = new PDS11Report1();
            report.DataSource = data;

			// Create a filename and ExportToPdf method output of the report.
            var fileName = "payout_" + Guid.NewGuid().ToString();
            // A GUID in the file name keeps concurrent requests from writing the same file. The
            // file is then reopened and streamed back.
            report.ExportToPdf(@"wwwroot/pdf/"+fileName+".pdf");

            var fileStream = new FileStream(@"wwwroot/pdf/"+ fileName +".pdf", FileMode.Open);
            return new FileStreamResult(fileStream, "application/pdf");
        }

        [HttpPost("api/Pay/daily/json")]
        public ActionResult getPayDate([FromBody] SearchDaily s)
        {
            // The match is exact against midnight of the given day, so only rows whose rec_date
            // carries no time part are returned.
            DateTime date = Convert.ToDateTime(s.Date);
            var paymentQuery =
               from p in this.context.Payment
               where p.rec_date == date.Date
               select p
            ;

            return Ok(paymentQuery);
        }

        [HttpPost("api/Pay/daily/xls")]
        public ActionResult getPayDateXls([FromBody] SearchDaily s)
        {
            DateTime date = Convert.ToDateTime(s.Date);
            var paymentQuery =
               from p in this.context.Payment
               where p.rec_date == date.Date
               select p;

            var stream = new MemoryStream();
            using (var xlPackage = new ExcelPackage(stream))
            {
                var worksheet = xlPackage.Workbook.Worksheets.Add("rowset");
                var startRow = 1;
                // The true argument writes property names as a header row. This call is where the
                // query actually runs.
                worksheet.Cells[startRow, 1].LoadFromCollection(paymentQuery, true);

                xlPackage.Save();
            }

			// Save leaves the position at the end, so without rewinding the response would be
			// empty.
			stream.Position = 0;
            // "H" is the hour without a leading zero, so the length of the name varies.
            string excelName = "Excel-"+DateTime.Now.ToString("yyyyMMddHmmss")+".xlsx";
            return File(stream, "application/octet-stream", excelName);
        }

        [HttpPut("api/Pay/{pay_id}/{remark}")]
        public ActionResult updatePay([FromRoute] int pay_id, string remark)
        {
            // The row is read untracked. Update then attaches it and marks every column modified,
            // so the whole row is written back.
            Payment pay = (
                from p in this.context.Payment.AsNoTracking()
                where p.pay_id == pay_id
                select p
            ).FirstOrDefault();

            // An unknown id does nothing and still returns 200 OK.
            if (pay != null)
            {
                pay.flag = 1;
                pay.cancel_date = DateTime.Now;
                pay.remark = remark;
                this.context.Payment.Update(pay);
                this.context.SaveChanges();
            }

            return Ok();
        }

        /// <summary>
        /// Request body for both daily endpoints. They use only the date part of Date.
        /// </summary>
        public class SearchDaily
        {
            public DateTime Date { get; set; }
            public int stype { get; set; }
        }
    }
}
