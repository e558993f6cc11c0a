/*
 * Exercises the payment API end to end against the shared app fixture. The first test seeds a
 * cashier user and a notice through DatabaseContext, then posts payments as that cashier. It reads
 * them back through the per-notice, per-year, single, daily JSON, daily spreadsheet and PDF
 * receipt endpoints, cancels one, and checks that payments posted together still get distinct
 * numbers. The second test seeds owners, notices and partial payments for one year and compares
 * the kk1 and kk2 report rows. Each test uses its own tax year (2625, 2624), so that rows other
 * tests leave in the shared database stay out of its counts.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.payment;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>
    /// xUnit gives every class in the "app" collection one shared LTaxApp fixture and does not run
    /// those classes in parallel, so the tests share one database.
    /// </summary>
    [Collection("app")]
    public class PaymentTests
    {
        private readonly LTaxApp app;
        public PaymentTests(LTaxApp app) { this.app = app; }

        /// <summary>
        /// Splits rec_no on '-' and parses the second piece as an int, so a number such as X-17
        /// gives 17. A rec_no without a '-' or with a non-numeric second piece throws.
        /// </summary>
        private static int RunningNumber(JToken pay) => int.Parse(((string)pay["rec_no"]).Split('-')[1]);

        [Fact]
        public async Task NoticeIsPaidListedCancelledAndItsReceiptSaysTheAmountInWords()
        {
            const int year = 2625;
            // The generated keys are copied out before the context is disposed, because they only
            // exist after SaveChanges.
            int uid, pa_id;
            using (var db = new DatabaseContext())
            {
                var user = new User_table { username = "cashier" + year, first_name = "สมชาย", last_name = "เก็บเงิน", role = 100 };
                var pa = new PropertyAssessment { annual = year, owner_id = 1, pa_no = "P" + year, net_tax = 1500, pa_date = new DateTime(2019, 3, 5) };
                db.AddRange(user, pa);
                db.SaveChanges();
                (uid, pa_id) = (user.uid, pa.pa_id);
            }
            // The client is built from role "100" and the cashier's uid, and staff_name on the
            // payment is expected to be that user's first and last name.
            var client = app.Client("100", uid);
            async Task<JToken> Pay(double tax, double total) => await (await client.PostAsync("api/Pay/", Api.Body(new
            {
                tax_year = year, owner_id = 1, flname = "นายผู้ จ่ายภาษี", ref_pa_id = pa_id, tax, total_pay = total, rec_date = "2031-07-09"
            }))).Json();
            // 1201.51 and 1200.25 are picked so the receipt has non-zero satang in both total_pay
            // (51) and tax (25).
            var first = await Pay(1200.25, 1201.51);
            var second = await Pay(21, 21);
            Assert.StartsWith("ชก", (string)first["rec_no"]);
            // Consecutive payments take consecutive running numbers. flag 0 marks a payment that
            // has not been cancelled.
            Assert.Equal((RunningNumber(first) + 1, "สมชาย เก็บเงิน", 0), (RunningNumber(second), (string)first["staff_name"], (int)first["flag"]));
            int id = (int)first["pay_id"], other = (int)second["pay_id"];

            // Both lookups return exactly the two payments because no other test uses this notice
            // or year 2625.
            Assert.Equal(2, (await (await client.GetAsync($"api/Pay/list/{pa_id}")).Json()).Count());
            Assert.Equal(2, (await (await client.GetAsync($"api/Pay/annual/{year}")).Json()).Count());
            Assert.Equal(1201.51, (double)(await (await client.GetAsync($"api/Pay/{id}")).Json()).Single()["total_pay"]);
            var daily = Api.Body(new { Date = "2031-07-09" });
            // The daily report is selected by rec_date, 2031-07-09, not by tax_year.
            Assert.Contains(await (await client.PostAsync("api/Pay/daily/json", daily)).Json(), p => (int)p["pay_id"] == other);
            var cells = await (await client.PostAsync("api/Pay/daily/xls", Api.Body(new { Date = "2031-07-09" }))).Cells();
            Assert.Contains(cells, r => r.Contains((string)first["rec_no"]));

            var receipt = await (await client.GetAsync($"api/Pay/pdf/{id}")).PdfText();
            Assert.Contains("total_pay_text: หนึ่งพันสองร้อยเอ็ดบาทห้าสิบเอ็ดสตางค์", receipt);
            Assert.Contains("total_pay_satang: 51", receipt);
            Assert.Contains("tax_satang: 25", receipt);
            // The receipt year is rec_date 2031 in the Buddhist era (2031 + 543 = 2574), not
            // tax_year 2625. Likewise pa_date 5 March 2019 shows as 2562 below.
            Assert.Contains("year: 2574", receipt);
            Assert.Contains("ref_notice_date: 05 มี.ค. 2562", receipt);
            receipt = await (await client.GetAsync($"api/Pay/pdf/{other}")).PdfText();
            // 21.00 has no satang, so the amount in words has no satang part and tax_satang is 0.
            Assert.Contains("total_pay_text: ยี่สิบเอ็ดบาทถ้วน", receipt);
            Assert.Contains("tax_satang: 0", receipt);

            // The last path segment is the cancellation remark, which is stored on the row below.
            await client.PutAsync($"api/Pay/{other}/ออกผิด", null);
            // After cancellation, the per-notice list drops the cancelled payment and returns only
            // the first.
            Assert.Equal(id, (int)(await (await client.GetAsync($"api/Pay/list/{pa_id}")).Json()).Single()["pay_id"]);
            using (var db = new DatabaseContext())
            {
                var cancelled = db.Payment.Find(other);
                Assert.Equal((1, "ออกผิด"), (cancelled.flag, cancelled.remark));
                Assert.NotNull(cancelled.cancel_date);
            }
            // Payments saved at once each get a receipt number of their own.
            var together = await Task.WhenAll(Enumerable.Range(0, 4).Select(_ => Pay(1, 1)));
            // Four concurrent posts must yield four different running numbers. A repeated number
            // would make Distinct count fewer than 4.
            Assert.Equal(4, together.Select(RunningNumber).Distinct().Count());
        }

        [Fact]
        public async Task KkListsGiveEachOwnersTaxPaidAndOwing()
        {
            const int year = 2624;
            using (var db = new DatabaseContext())
            {
                // Each tuple is (name, owner type, net tax, amount paid). ง has no tax and no
                // payment and is expected in neither list.
                foreach (var (name, type, tax, paid) in new[] { ("ก", 1, 100.0, 40.0), ("ข", 1, 50.0, 50.0), ("ค", 2, 70.0, 0.0), ("ง", 1, 0.0, 0.0) })
                {
                    var owner = new Owner { o_type = type, prefix = "นาย", fname = name + year, lname = "กข", codept4 = "KK" + year + name, pop_id = name };
                    db.Add(owner);
                    // Saved per owner so that owner_id is assigned before the notice refers to it.
                    // The same holds for pa_id before the payment.
                    db.SaveChanges();
                    var pa = new PropertyAssessment { annual = year, owner_id = owner.owner_id, net_tax = tax };
                    db.Add(pa);
                    db.SaveChanges();
                    if (paid > 0) db.Add(new Payment { ref_pa_id = pa.pa_id, tax = paid });
                }
                // Flushes the payment added in the last loop pass. Earlier payments are saved by
                // the next pass's SaveChanges.
                db.SaveChanges();
            }
            var client = app.Client();
            async Task<(string, double, double, double)[]> List(string kk, int type, string text)
            {
                // search_type filters on owner type. search_text "KK2624" matches this test's
                // codept4 values, and a null text is expected to give the same rows.
                var rows = await (await client.PostAsync($"/api/report/{kk}/json", Api.Body(new { annual = year, search_type = type, search_text = text }))).Json();
                return rows.Select(r => ((string)r["pop_id"], (double)r["net_tax"], (double)r["pay_tax"], (double)r["diff_tax"])).ToArray();
            }
            // kk1 lists each owner of the type with tax assessed, with diff_tax 0, whether or not
            // they paid.
            var kk1 = new[] { ("ก", 100.0, 40.0, 0.0), ("ข", 50.0, 50.0, 0.0) };
            Assert.Equal(kk1, await List("kk1", 1, "KK" + year));
            Assert.Equal(kk1, await List("kk1", 1, null));
            Assert.Equal(new[] { ("ค", 70.0, 0.0, 0.0) }, await List("kk1", 2, null));
            // kk2 lists only owners still owing, with diff_tax = net_tax − paid, e.g. 100 − 40 =
            // 60. ข paid 50 of 50 and drops out.
            Assert.Equal(new[] { ("ก", 100.0, 40.0, 60.0) }, await List("kk2", 1, "KK" + year));
            Assert.Equal(new[] { ("ก", 100.0, 40.0, 60.0) }, await List("kk2", 1, null));
            // ค is type 2 and paid nothing, so all 70 is owing.
            Assert.Equal(new[] { ("ค", 70.0, 0.0, 70.0) }, await List("kk2", 2, null));
        }
    }
}
