/*
 * Exercises the land endpoints end to end through the app fixture. Assets helpers create an owner
 * and a parcel, then each test reads, reprices, checks or deletes them over HTTP and compares the
 * answers with worked totals. Each test uses its own year and its own parcel codes and deed
 * numbers, so duplicate and search checks see only what that test made. One test reads the land
 * table with raw SQL to confirm the stored columns differ from what the API returns.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Helper;
using LTax4.Models;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class LandTests
    {
        private readonly LTaxApp app;
        public LandTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task ParcelIsStoredEncryptedAndReadBackPlainWithItsOwners()
        {
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3300000000003");
            var posted = await Assets.Land(client, 2572, "34B56ทดสอบ", "8001", owner_id);
            // Assets.Land posts 1 rai 2 ngan 50 wah at price 100: (400 + 200 + 50) × 100 = 65000.
            Assert.Equal(65000, (double)posted["land"]["total_price"]);
            int lid = (int)posted["land"]["lid"];
            using (var db = new DatabaseContext())
            {
                // Raw SQL bypasses the model so the columns are seen as stored. The expected value
                // is built with TextEncrypt.Encrypt, so the match needs Encrypt to give the same
                // output for the same input every time.
                var stored = db.Database.SqlQueryRaw<string>("SELECT CONCAT(parcel_code, '|', dn) AS Value FROM land WHERE lid = {0}", lid).Single();
                Assert.Equal(TextEncrypt.Encrypt("34B56ทดสอบ") + "|" + TextEncrypt.Encrypt("8001"), stored);
            }

            var got = await (await client.GetAsync("/api/lands/" + lid)).Json();
            Assert.Equal("34B56ทดสอบ", (string)got["land"]["parcel_code"]);
            Assert.Equal("8001", (string)got["land"]["dn"]);
            // The name is the prefix and first name from the Assets.Owner defaults joined
            // directly, then a space and the last name.
            Assert.Equal("นายสมชาย ใจดี", (string)got["landOwner"].Single()["owner_detail"]["name"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/lands/999999")).StatusCode);
            var badCode = new { land = new { annual = 2572, parcel_code = "bad code" }, landOwner = new object[0] };
            // A parcel code containing a space is refused with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/lands", Api.Body(badCode))).StatusCode);
        }

        [Fact]
        public async Task LandUsesArePricedAndRepricedWithTheParcel()
        {
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3400000000004");
            var land = (await Assets.Land(client, 2573, "56C78ราคา", "9001", owner_id))["land"];
            int lid = (int)land["lid"];
            // With u_r 1 and u_y 1 and u_w empty, the area is 400 + 100 = 500 wah; at price 100
            // this gives the 50000 below, so the empty wah counts as zero.
            var created = await client.PostAsync("/api/lands/lu", Api.Body(new { lid, lu_type = 1, u_r = "1", u_y = "1", u_w = "" }));
            int luid = (int)(await created.Json())["luid"];
            Assert.EndsWith("/api/lands/lu/" + luid, created.Headers.Location.ToString());
            Assert.Equal(50000, (double)(await (await client.GetAsync("/api/lands/lu/" + luid)).Json())["lu"]["total_price"]);

            // The land read back earlier is resent with price 300, and its owner line leaves out
            // line_no.
            land["price"] = "300";
            var update = new { land, landOwner = new[] { new { landOwner = new { owner_id } } } };
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/lands/" + lid, Api.Body(update))).StatusCode);
            var got = await (await client.GetAsync("/api/lands/" + lid)).Json();
            // The parcel is 650 wah × 300 = 195000, and its land use is repriced with it at 500 ×
            // 300 = 150000. The owner line comes back numbered 1 though no number was sent.
            Assert.Equal(195000, (double)got["land"]["total_price"]);
            Assert.Equal(150000, (double)got["landused"].Single()["land_asset_price"]);
            Assert.Equal(1, (int)got["landOwner"].Single()["landOwner"]["line_no"]);

            // 0 rai, 2 ngan, 0 wah is 200 wah, and at the parcel's current price of 300 that is
            // 60000.
            var changed = await (await client.PutAsync("/api/lands/lu/" + luid, Api.Body(new { luid, lid, lu_type = 1, u_r = "0", u_y = "2", u_w = "0" }))).Json();
            Assert.Equal(60000, (double)changed["total_price"]);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/lands/lu/" + luid)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/lands/lu/" + luid)).StatusCode);
            // A second delete of the same use is 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/lands/lu/" + luid)).StatusCode);
        }

        [Fact]
        public async Task DuplicateChecksFindTheParcelAndItsUse()
        {
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3500000000005");
            int lid = (int)(await Assets.Land(client, 2574, "78D90ซ้ำ", "9101", owner_id))["land"]["lid"];
            int luid = (int)(await (await client.PostAsync("/api/lands/lu", Api.Body(new { lid, lu_type = 2, sub_lu_type = 3, u_r = "1", u_y = "0", u_w = "0" }))).Json())["luid"];

            // A duplicate is reported in the body: status 400 with the matching land under data.
            var byCode = await (await client.PostAsync("/api/land/check/dup/pc", Api.Body(new { sText = "78D90ซ้ำ", annual = 2574 }))).Json();
            Assert.Equal(400, (int)byCode["status"]);
            Assert.Equal(lid, (int)byCode["data"]["lid"]);
            Assert.Equal(lid, (int)(await (await client.PostAsync("/api/land/check/dup/dn", Api.Body(new { sText = "9101", annual = 2574, lType = "1" }))).Json())["data"]["lid"]);
            // The same code in year 2575 is free and answered with value 200.
            Assert.Equal(200, (int)(await (await client.PostAsync("/api/land/check/dup/pc", Api.Body(new { sText = "78D90ซ้ำ", annual = 2575 }))).Json())["value"]);
            Assert.Equal(lid, (int)(await (await client.GetAsync("/api/land/search/2574/9101")).Json())["lid"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/land/search/2574/0000")).StatusCode);

            // Land-use duplicates match on parcel, lu_type and sub_lu_type, so the same type with
            // another sub type is 404.
            Assert.Equal(luid, (int)(await (await client.GetAsync($"/api/land/check/lu/duplicate/{lid}/2/3")).Json())["id"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"/api/land/check/lu/duplicate/{lid}/2/1")).StatusCode);
        }

        [Fact]
        public async Task ParcelsAreDeletedOneOrSeveral()
        {
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3600000000006");
            var lids = new int[3];
            // Codes and deed numbers take the loop index so the three parcels are distinct.
            for (int i = 0; i < 3; i++) lids[i] = (int)(await Assets.Land(client, 2576, "90E1" + i + "ลบ", "930" + i, owner_id))["land"]["lid"];

            // A single delete answers value success, and deleting again is 404.
            Assert.Equal("success", (string)(await (await client.DeleteAsync("/api/lands/" + lids[0])).Json())["value"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/lands/" + lids[0])).StatusCode);
            // The bulk form takes a list of objects each carrying a lid.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/lands/del", Api.Body(new[] { new { lid = lids[1] }, new { lid = lids[2] } }))).StatusCode);
            foreach (var lid in lids) Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/lands/" + lid)).StatusCode);
        }
    }
}
