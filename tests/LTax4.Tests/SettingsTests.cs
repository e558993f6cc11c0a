/*
 * Tests the settings endpoints over HTTP with the client from the shared LTaxApp: document-config
 * rows by year, tax rates per type and year, and the building-type and signboard-config rate rows.
 * Rows are seeded or counted directly through DatabaseContext and read back through the API. Other
 * rows may sit in the same tables, so assertions pick out each test's own rows by id or year
 * instead of checking totals.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, so these tests never run in
    /// parallel with the other "app" classes.
    /// </summary>
    [Collection("app")]
    public class SettingsTests
    {
        private readonly LTaxApp app;
        public SettingsTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task DocumentConfigIsListedByYearAndItsValueUpdated()
        {
            // The row under test goes to year "2571" and a second row to "2572", so the by-year
            // read can be shown to leave other years out.
            var doc = new DocumentConfig { lt_desc = "หัวหนังสือ", lt_val = "เดิม", annual = "2571" };
            using (var db = new DatabaseContext())
            {
                db.DocumentConfig.AddRange(doc, new DocumentConfig { lt_desc = "อื่น", lt_val = "x", annual = "2572" });
                db.SaveChanges();
            }
            var client = app.Client();
            // SaveChanges filled in doc.lt_id, which the full list must now contain.
            Assert.Contains(await (await client.GetAsync("/api/documentConfig")).Json(), d => (int)d["lt_id"] == doc.lt_id);
            var year = await (await client.GetAsync("/api/documentConfig/2571")).Json();
            Assert.Contains(year, d => (int)d["lt_id"] == doc.lt_id);
            Assert.All(year, d => Assert.Equal("2571", (string)d["annual"]));

            // The body also sends a new lt_desc, but the read-back expects only lt_val to change
            // and lt_desc to keep its seeded value.
            var put = await client.PutAsync("/api/documentConfig/" + doc.lt_id, Api.Body(new { lt_id = doc.lt_id, lt_val = "ใหม่", lt_desc = "ไม่ใช้" }));
            Assert.Equal(HttpStatusCode.NoContent, put.StatusCode);
            var saved = (await (await client.GetAsync("/api/documentConfig/2571")).Json()).Single(d => (int)d["lt_id"] == doc.lt_id);
            Assert.Equal("ใหม่", (string)saved["lt_val"]);
            Assert.Equal("หัวหนังสือ", (string)saved["lt_desc"]);
        }

        [Fact]
        public async Task DocumentConfigUpdateRefusesAnotherOrUnknownId()
        {
            var client = app.Client();
            // A route id that differs from the body id gives 400, and matching ids for a row that
            // does not exist give 404.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsync("/api/documentConfig/5", Api.Body(new { lt_id = 6, lt_val = "x" }))).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsync("/api/documentConfig/999999", Api.Body(new { lt_id = 999999, lt_val = "x" }))).StatusCode);
        }

        [Fact]
        public async Task TaxRatesAreReplacedAndReadBackInOrder()
        {
            var client = app.Client();
            // The two posts use different rates for type 1, year 2571, and the second set must
            // replace the first rather than add to it.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/taxSetting/1/2571", Api.Body(new { rate1 = "1", rate2 = "2", rate3 = "3", rate4 = "4", rate5 = "5" }))).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/taxSetting/1/2571", Api.Body(new { rate1 = "0.01", rate2 = "0.02", rate3 = "0.03", rate4 = "0.04", rate5 = "0.05" }))).StatusCode);
            var rates = await (await client.GetAsync("/api/taxSetting/1/2571")).Json();
            Assert.Equal(new[] { "0.01", "0.02", "0.03", "0.04", "0.05" }, Enumerable.Range(1, 5).Select(i => (string)rates["rate" + i]));
            using (var db = new DatabaseContext())
            {
                // Five rows for this year and type show the replacement, because two appended sets
                // would leave ten.
                Assert.Equal(5, db.TaxSetting.Count(t => t.annual == 2571 && t.used_type == 1));
            }

            // Type 2 takes fifteen keys, rate11 to rate53: x runs from 1 to 5 and y from 1 to 3,
            // giving rate11, rate12, rate13, rate21 and so on. Each value equals its key, so a
            // value stored under the wrong key shows up.
            var fifteen = Enumerable.Range(1, 5).SelectMany(x => Enumerable.Range(1, 3).Select(y => "rate" + x + y)).ToList();
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/taxSetting2/2571", Api.Body(fifteen.ToDictionary(k => k, k => k)))).StatusCode);
            // Type 2 is written through taxSetting2 but read through the same
            // taxSetting/{type}/{year} route as type 1.
            var rates2 = await (await client.GetAsync("/api/taxSetting/2/2571")).Json();
            Assert.All(fifteen, k => Assert.Equal(k, (string)rates2[k]));
        }

        [Fact]
        public async Task TaxRatesRefuseAnUnknownTypeOrAnEmptyYear()
        {
            var client = app.Client();
            // Type 2 is refused on the five-rate route, and so is type 7 below. Year 1999 has no
            // stored rates, and reading it gives 400, not an empty object.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/taxSetting/2/2571", Api.Body(new { rate1 = "1" }))).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("/api/taxSetting/1/1999")).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("/api/taxSetting/7/2571")).StatusCode);
        }

        [Theory]
        [InlineData("/api/BuildingTypes", "bt_price")]
        [InlineData("/api/SignboardConfigs", "fee")]
        public async Task RateRowsAreCreatedListedByYearUpdatedAndDeleted(string path, string price)
        {
            var client = app.Client();
            // One body carries the fields of both row kinds, so either path can take it: bt_price
            // is a number and fee a string.
            var created = await client.PostAsync(path, Api.Body(new { annual = 2571, bt_code = "1", bt_desc = "ตึก", sign_desc = "ป้ายไทย", sign_type = 1, bt_price = 5000, fee = "3" }));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            int aid = (int)(await created.Json())["aid"];
            Assert.EndsWith(path + "/" + aid, created.Headers.Location.ToString());
            Assert.Contains(await (await client.GetAsync(path)).Json(), r => (int)r["aid"] == aid);
            var year = await (await client.GetAsync(path + "/year/2571")).Json();
            Assert.Contains(year, r => (int)r["aid"] == aid);
            Assert.All(year, r => Assert.Equal(2571, (int)r["annual"]));

            // Both prices become 6000, so whichever field the price argument names reads back as
            // "6000". A numeric JSON value casts to that same string.
            var put = await client.PutAsync(path + "/" + aid, Api.Body(new { aid, annual = 2571, bt_code = "2", bt_desc = "บ้าน", sign_desc = "ป้ายอื่น", sign_type = 1, bt_price = 6000, fee = "6000" }));
            Assert.Equal(HttpStatusCode.NoContent, put.StatusCode);
            Assert.Equal("6000", (string)(await (await client.GetAsync(path + "/" + aid)).Json())[price]);

            // Delete answers 200, not 204, and a later read of the id gives 404.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync(path + "/" + aid)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(path + "/" + aid)).StatusCode);
        }

        [Theory]
        [InlineData("/api/BuildingTypes")]
        [InlineData("/api/SignboardConfigs")]
        public async Task RateRowsRefuseAnotherOrUnknownId(string path)
        {
            var client = app.Client();
            // Update with route 5 and body aid 6 gives 400. An unknown id gives 404 for both
            // update and delete.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsync(path + "/5", Api.Body(new { aid = 6, annual = 2571 }))).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsync(path + "/999999", Api.Body(new { aid = 999999, annual = 2571 }))).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync(path + "/999999")).StatusCode);
        }
    }
}
