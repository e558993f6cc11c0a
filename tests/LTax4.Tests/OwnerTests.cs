/*
 * Provides the Assets helpers that build owners, parcels and land uses through the API, and tests
 * the owner endpoints with them. The owner tests create an owner and attach parcels, a building, a
 * signboard and a condo room to it. They then check that the listing, detail, duplicate and search
 * endpoints find the owner with the right counts. Tambons, signboards and condo rooms are added
 * directly through DatabaseContext before the endpoints that read them are called.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>Owners, parcels and land uses made through the API for the tests.</summary>
    public static class Assets
    {
        /// <summary>
        /// Posts an individual owner with a fixed address and returns owner_id from the response
        /// body. Callers pass distinct pop_id values, and the duplicate check finds owners by that
        /// key.
        /// </summary>
        public static async Task<int> Owner(HttpClient client, string pop_id, string fname = "สมชาย", string lname = "ใจดี", string tambon_id = null)
        {
            var owner = new { o_type = 1, prefix = "นาย", fname, lname, pop_id, address = "9", moo = "2", tambon_id, zip_code = "95000" };
            return (int)(await (await client.PostAsync("/api/owners", Api.Body(owner))).Json())["owner_id"];
        }

        /// <summary>
        /// Posts a parcel of 1 rai 2 ngan 50 wah with one owner line and expects 200, not 201. It
        /// returns the whole response, whose land object carries lid and total_price.
        /// </summary>
        public static async Task<JToken> Land(HttpClient client, int annual, string parcel_code, string dn, int owner_id, string price = "100")
        {
            var land = new { annual, parcel_code, dn, l_type = "1", Rai = "1", Ngan = "2", Wah = "50", price };
            var response = await client.PostAsync("/api/lands", Api.Body(new { land, landOwner = new[] { new { landOwner = new { line_no = 1, owner_id } } } }));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return await response.Json();
        }

        /// <summary>
        /// Posts a use of u_r rai with no ngan or wah, expects 201 Created and returns the new
        /// luid.
        /// </summary>
        public static async Task<int> LandUse(HttpClient client, int lid, int lu_type, string u_r = "1")
        {
            var response = await client.PostAsync("/api/lands/lu", Api.Body(new { lid, lu_type, u_r, u_y = "0", u_w = "0" }));
            Assert.Equal(HttpStatusCode.Created, response.StatusCode);
            return (int)(await response.Json())["luid"];
        }
    }

    [Collection("app")]
    public class OwnerTests
    {
        private readonly LTaxApp app;
        public OwnerTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task OwnerIsCreatedReadUpdatedListedAndDeleted()
        {
            using (var db = new DatabaseContext())
            {
                // The tambon row lets the list join tambon_name and the detail build its
                // long_address.
                db.Sys_tambon.Add(new Sys_tambon { tambon_id = "950103", tambon_name = "ท่าสาป", amphoe_id = "9501" });
                db.SaveChanges();
            }
            var client = app.Client();
            var created = await client.PostAsync("/api/owners", Api.Body(new { o_type = 1, prefix = "นาง", fname = "มาลี", lname = "ดีงาม", pop_id = "3100000000001", tambon_id = "950103" }));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            int id = (int)(await created.Json())["owner_id"];
            Assert.EndsWith("/api/owners/" + id, created.Headers.Location.ToString());

            // The id in the path must equal owner_id in the body, and a mismatch is 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsync("/api/owners/" + (id + 1), Api.Body(new { owner_id = id }))).StatusCode);
            var changed = new { owner_id = id, o_type = 1, prefix = "นาง", fname = "มาลัย", lname = "ดีงาม", pop_id = "3100000000001", tambon_id = "950103" };
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/owners/" + id, Api.Body(changed))).StatusCode);
            Assert.Equal("มาลัย", (string)(await (await client.GetAsync("/api/owners/" + id)).Json())["fname"]);

            var listed = (await (await client.GetAsync("/api/owner/list/2566")).Json()).Single(o => (int)o["owner_id"] == id);
            Assert.Equal("ท่าสาป", (string)listed["tambon_name"]);
            // Two parcels for the same owner must not duplicate it in the plain owner list checked
            // next.
            await Assets.Land(client, 2566, "13B01เจ้าของ", "8101", id);
            await Assets.Land(client, 2566, "13B02เจ้าของ", "8102", id);
            Assert.Single((await (await client.GetAsync("/api/owners")).Json()), o => (int)o["owner_id"] == id);
            // long_address puts a tambon label before the tambon name looked up from the seeded
            // row.
            Assert.Contains("ตำบล/แขวงท่าสาป", (string)(await (await client.GetAsync("/api/owners/detail/" + id)).Json())["long_address"]);
            Assert.Equal(id, (int)(await (await client.PostAsync("/api/owner/checkDup", Api.Body(new { pop_id = "3100000000001" }))).Json())["id"]);

            // Delete answers with the deleted owner, showing the updated first name, and a second
            // delete is 404.
            Assert.Equal("มาลัย", (string)(await (await client.DeleteAsync("/api/owners/" + id)).Json())["fname"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/owners/" + id)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/owners/" + id)).StatusCode);
        }

        [Fact]
        public async Task SearchFindsTheOwnerByEachAssetWithItsCounts()
        {
            const int annual = 2571;
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3200000000002", "ประเสริฐ", "ศรีสุข");
            int lid = (int)(await Assets.Land(client, annual, "12A34ค้นหา", "7001", owner_id))["land"]["lid"];
            int luid = await Assets.LandUse(client, lid, 5);
            // The building refers to both the parcel and its land use, and oid ties it to the
            // owner for the building count.
            Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("/api/Building", Api.Body(new { annual, ref_lid = lid, ref_luid = luid, oid = owner_id, address = "88/8", all_area = 50 }))).StatusCode);
            int cdrid;
            using (var db = new DatabaseContext())
            {
                // The signboard and condo room are written directly, and the room's cdrid is read
                // only after SaveChanges assigns it.
                db.Signboards.Add(new Signboard { owner_id = owner_id, annual = annual, s_desc = "ร้านประเสริฐการค้า" });
                var room = new Cd_room { annual = annual, address = "101/5" };
                db.CondoRoom.Add(room);
                db.SaveChanges();
                cdrid = room.cdrid;
            }
            // The POST with no body links the owner to the room, which the condo search and count
            // rely on.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/condo/room/" + cdrid + "/owner/" + owner_id, null)).StatusCode);

            // Each entry is one field=value search, and no value holds '=' so Split keeps it
            // whole. The name value joins a first name and the start of a last name with ~.
            var keys = new[] { "cid=3200000000002", "parcel_code=12A34ค้นหา", "dn=7001", "name=ประเสริฐ~ศรี", "baddr=88/8", "condo=101/5", "sb=ร้านประเสริฐ" };
            foreach (var key in keys)
            {
                var search = new JObject { ["annual"] = annual };
                // Every other field is sent as an empty string, so only the one key narrows the
                // search.
                foreach (var field in new[] { "name", "cid", "parcel_code", "dn", "baddr", "condo", "sb" }) search[field] = "";
                search[key.Split('=')[0]] = key.Split('=')[1];
                var found = (await (await client.PostAsync("/api/owners/search/property", Api.Body(search))).Json()).Single();
                Assert.Equal(owner_id, (int)found["owner_id"]);
                // fname comes back as the prefix and first name joined, then ~ and the last name.
                // Whichever key found the owner, the counts are one each for land, building,
                // signboard and condo.
                Assert.Equal("นายประเสริฐ~ศรีสุข", (string)found["fname"]);
                Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "no_land", "no_building", "no_signboard", "no_condo" }.Select(n => (int)found[n]));
            }
            // Fields left out entirely, not just empty, are also accepted.
            var byNameOnly = await (await client.PostAsync("/api/owners/search/property", Api.Body(new { annual, name = "ประเสริฐ~ศรี" }))).Json();
            Assert.Equal(owner_id, (int)byNameOnly.Single()["owner_id"]);
            var byCode = await (await client.PostAsync("/api/owners/search/asset", Api.Body(new { search_type = "pc", text = "12A34ค้นหา", annual }))).Json();
            Assert.Equal(owner_id, (int)byCode.Single()["owner_id"]);
            // The asset search answers 404 when nothing matches, here a deed number in a year with
            // no parcel.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsync("/api/owners/search/asset", Api.Body(new { search_type = "dn", text = "7001", annual = annual + 1 }))).StatusCode);
        }
    }
}
