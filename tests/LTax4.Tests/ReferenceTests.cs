/*
 * Checks the reference data endpoints. Province, amphoe and tambon rows go through create, update,
 * read, list and delete. The province, amphoe and tambon pick lists are built from Districts rows.
 * Title codes go through the same cycle, and the single municipal profile is recreated after a
 * wipe and updated by an admin only. Deletes run child first (tambon, then amphoe, then province),
 * the reverse of creation, so no row is removed while a row below it still names it. The ids used
 * (91, 95, 9101 and so on) are unique to these tests, so list checks look for them with Contains
 * or Single instead of counting rows.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class ReferenceTests
    {
        private readonly LTaxApp app;
        public ReferenceTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task ProvinceAmphoeAndTambonRowsAreKept()
        {
            var client = app.Client();
            // POST answers 201 Created and PUT answers 204 No Content with no body, so the update
            // is confirmed by reading the row back.
            Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("/api/Sys_province", Api.Body(new { province_id = "91", province_name = "สตูล" }))).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/Sys_province/91", Api.Body(new { province_id = "91", province_name = "จังหวัดสตูล" }))).StatusCode);
            Assert.Equal("จังหวัดสตูล", (string)(await (await client.GetAsync("/api/Sys_province/91")).Json())["province_name"]);
            Assert.Contains((await (await client.GetAsync("/api/Sys_province")).Json()), p => (string)p["province_id"] == "91");
            // The id in the URL (92) differs from province_id in the body (91), and the mismatch
            // is rejected with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PutAsync("/api/Sys_province/92", Api.Body(new { province_id = "91" }))).StatusCode);

            Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("/api/Sys_amphoe", Api.Body(new { amphoe_id = "9101", amphoe_name = "เมืองสตูล", province_id = "91" }))).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/Sys_amphoe/9101", Api.Body(new { amphoe_id = "9101", amphoe_name = "ควนโดน", province_id = "91" }))).StatusCode);
            Assert.Equal("ควนโดน", (string)(await (await client.GetAsync("/api/Sys_amphoe/9101")).Json())["amphoe_name"]);
            Assert.Contains((await (await client.GetAsync("/api/Sys_amphoe")).Json()), a => (string)a["amphoe_id"] == "9101");

            Assert.Equal(HttpStatusCode.Created, (await client.PostAsync("/api/Sys_tambon", Api.Body(new { tambon_id = "910101", tambon_name = "พิมาน", amphoe_id = "9101", zipcode = "91000" }))).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/Sys_tambon/910101", Api.Body(new { tambon_id = "910101", tambon_name = "ฉลุง", amphoe_id = "9101", zipcode = "91140" }))).StatusCode);
            Assert.Equal("91140", (string)(await (await client.GetAsync("/api/Sys_tambon/910101")).Json())["zipcode"]);
            Assert.Contains((await (await client.GetAsync("/api/Sys_tambon")).Json()), t => (string)t["tambon_id"] == "910101");

            // Deleting a tambon returns the deleted row, carrying the name from the last update.
            Assert.Equal("ฉลุง", (string)(await (await client.DeleteAsync("/api/Sys_tambon/910101")).Json())["tambon_name"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/Sys_tambon/910101")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/Sys_amphoe/9101")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/Sys_amphoe/9101")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/Sys_province/91")).StatusCode);
            // A second delete of the same province finds nothing and answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/Sys_province/91")).StatusCode);
        }

        [Fact]
        public async Task PickListsComeFromTheDistricts()
        {
            using (var db = new DatabaseContext())
            {
                // The three rows share one province and spread over two amphoes, with two tambons
                // under 9501.
                db.Districts.AddRange(
                    new Districts { province_code = "95", province = "ยะลา", amphoe_code = "9501", amphoe = "เมืองยะลา", district_code = "950101", district = "สะเตง", zipcode = "95000" },
                    new Districts { province_code = "95", province = "ยะลา", amphoe_code = "9501", amphoe = "เมืองยะลา", district_code = "950102", district = "บุดี", zipcode = "95000" },
                    new Districts { province_code = "95", province = "ยะลา", amphoe_code = "9502", amphoe = "เบตง", district_code = "950201", district = "เบตง", zipcode = "95110" });
                db.SaveChanges();
            }
            var client = app.Client();
            var provinces = await (await client.GetAsync("/api/provinces")).Json();
            // Three district rows for province 95 must collapse to exactly one province entry.
            Assert.Single(provinces, p => (string)p["province_id"] == "95" && (string)p["province_name"] == "ยะลา");
            var amphoes = await (await client.GetAsync("/api/amphoes/95")).Json();
            // Amphoe ids are distinct per province: 9501 appears twice in Districts but is listed
            // once.
            Assert.Equal(new[] { "9501", "9502" }, amphoes.Select(a => (string)a["amphoe_id"]).OrderBy(a => a));
            var tambons = await (await client.GetAsync("/api/tambons/9501")).Json();
            // district_code and district appear as the tambon's id and name. Ordering makes the
            // check independent of the order the API returns.
            Assert.Equal(new[] { "บุดี", "สะเตง" }, tambons.Select(t => (string)t["tambon_name"]).OrderBy(t => t));
        }

        [Fact]
        public async Task TitleCodesAreCreatedUpdatedAndDeleted()
        {
            var client = app.Client();
            var created = await client.PostAsync("/api/Title_code", Api.Body(new { type_cat = 1, title_name = "นาย", t_index = 1 }));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            // ot_id is generated on insert and comes back in the created body. The Location header
            // points at the same id.
            int id = (int)(await created.Json())["ot_id"];
            Assert.EndsWith("/api/Title_code/" + id, created.Headers.Location.ToString());
            // The body repeats ot_id, matching the URL id as the province PUT requires.
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/Title_code/" + id, Api.Body(new { ot_id = id, type_cat = 1, title_name = "นาง", t_index = 2 }))).StatusCode);
            Assert.Contains((await (await client.GetAsync("/api/Title_code")).Json()), t => (int)t["ot_id"] == id && (string)t["title_name"] == "นาง");
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/Title_code/" + id)).StatusCode);
            // After the delete the GET by id answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/Title_code/" + id)).StatusCode);
        }

        [Fact]
        public async Task MunicipalProfileIsSeededAndUpdatedByAnAdmin()
        {
            using (var db = new DatabaseContext())
            {
                // Empties the table so the next GET must create the profile, which gets mid 1.
                db.Municipal.RemoveRange(db.Municipal.ToList());
                db.SaveChanges();
            }
            var client = app.Client();
            var seeded = await (await client.GetAsync("/api/municipal")).Json();
            Assert.Equal(1, (int)seeded.Single()["mid"]);

            var profile = new { m_name = "เทศบาลทดสอบ", province_id = "40", amphoe_id = "4001", tambon_id = "400101", m_zipcode = "40000" };
            // A client with role "200" is refused with 403. The default client below may update.
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200").PutAsync("/api/municipal", Api.Body(profile))).StatusCode);
            // PUT answers with a config object, not the stored row: m_name appears as org_name and
            // amphoe_id as amphoe.
            var config = await (await client.PutAsync("/api/municipal", Api.Body(profile))).Json();
            Assert.Equal("เทศบาลทดสอบ", (string)config["org_name"]);
            Assert.Equal("4001", (string)config["amphoe"]);
            // Reading the profile again shows the saved zipcode, so the update reached the stored
            // row.
            Assert.Equal("40000", (string)(await (await client.GetAsync("/api/municipal")).Json()).Single()["m_zipcode"]);
        }
    }
}
