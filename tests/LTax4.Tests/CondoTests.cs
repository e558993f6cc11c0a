/*
 * Walks one condo through its endpoints in order: create, rename, attach a land, check that a
 * restricted role is refused, add a room and an owner, price a floor, then remove the owner, room,
 * land and condo. Each step reads back through the GET views, so later asserts depend on rows the
 * earlier steps made. The districts row is added first so that the condo's tambon_id is expected
 * to come back as the subdistrict name.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class CondoTests
    {
        private readonly LTaxApp app;
        public CondoTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task CondoWithLandRoomsOwnersAndFloorPrices()
        {
            using (var db = new DatabaseContext())
            {
                db.Districts.Add(new Districts { district_code = "960101", district = "บางนาค", amphoe_code = "9601", province_code = "96" });
                db.SaveChanges();
            }
            var client = app.Client();
            var created = await client.PostAsync("/api/condo", Api.Body(new { annual = 2579, cd_name = "ชุดทดสอบ", tambon_id = "960101" }));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            int cdid = (int)(await created.Json())["cdid"];
            // The Location header points at the new condo's own route.
            Assert.EndsWith("/api/condo/" + cdid, created.Headers.Location.ToString());
            Assert.Equal("บางนาค", (string)(await (await client.GetAsync("/api/condoByAnnual/2579")).Json()).Single()["tambon_id"]);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/condo")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/condo/" + cdid, Api.Body(new { annual = 2579, cd_name = "ชุดใหม่" }))).StatusCode);

            var land = await client.PostAsync("/api/condo/land", Api.Body(new { CondoDistrictId = cdid, parcel_code = "55H66", DocumentNumber = "1234" }));
            Assert.Equal(HttpStatusCode.Created, land.StatusCode);
            // The land's Location header points at its condo, not at the land row.
            Assert.EndsWith("/api/condo/" + cdid, land.Headers.Location.ToString());
            var condo = await (await client.GetAsync("/api/condo/" + cdid)).Json();
            Assert.Equal("ชุดใหม่", (string)condo["condo"]["cd_name"]);
            // DocumentNumber posted as 1234 comes back as the land's dn field.
            Assert.Equal("1234", (string)condo["land"].Single()["dn"]);

            // A role that may not change condos changes nothing.
            var viewer = app.Client("300");
            Assert.Equal(HttpStatusCode.Forbidden, (await viewer.PutAsync("/api/condo/" + cdid, Api.Body(new { cdid, annual = 2579, cd_name = "ชุดอื่น" }))).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await viewer.PostAsync("/api/condo/land", Api.Body(new { CondoDistrictId = cdid }))).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await viewer.DeleteAsync("/api/condo/land/" + (int)condo["land"].Single()["id"])).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await viewer.PutAsync($"/api/condo/{cdid}/3/1", null)).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await viewer.DeleteAsync("/api/condo/" + cdid)).StatusCode);

            int owner_id = await Assets.Owner(client, "3900000000009", "วิไล", "รักดี");
            await Assets.Land(client, 2579, "55H67ห้อง", "1235", owner_id);
            await Assets.Land(client, 2579, "55H68ห้อง", "1236", owner_id);
            int cdrid = (int)(await (await client.PostAsync("/api/condo/room", Api.Body(new { cdid, annual = 2579, floor = "3", address = "77/1", total_area = 30 }))).Json())["cdrid"];
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/condo/room/" + cdrid, Api.Body(new { cdid, annual = 2579, floor = "3", address = "77/1", total_area = 30, use_type = 2 }))).StatusCode);
            // The first owner added to a room gets line_no 1.
            Assert.Equal(1, (int)(await (await client.PostAsync($"/api/condo/room/{cdrid}/owner/{owner_id}", null)).Json())["line_no"]);
            var rooms = await (await client.GetAsync($"/api/condo/{cdid}/room")).Json();
            // owner_name joins the prefix, first name and last name, and use_type 2 is shown as
            // the residential label.
            Assert.Equal(new[] { "นายวิไล รักดี", "พักอาศัย" }, new[] { (string)rooms.Single()["owner_name"], (string)rooms.Single()["used"] });

            // Sets the price per unit area for floor 3 to 50000, so the room on floor 3 with
            // total_area 30 gets 30 × 50000 = 1,500,000.
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync($"/api/condo/{cdid}/3/50000", null)).StatusCode);
            var room = await (await client.GetAsync("/api/condo/room/" + cdrid)).Json();
            Assert.Equal(1500000, (double)room["condoRoom"]["total_price"]);
            Assert.Equal(owner_id, (int)room["owner"].Single()["owner_id"]);

            // Removing the owner link returns 204 and leaves the room with an empty owner list.
            Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"/api/condo/room/{cdrid}/owner/{owner_id}")).StatusCode);
            Assert.Empty((await (await client.GetAsync("/api/condo/room/" + cdrid)).Json())["owner"]);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/condo/room/" + cdrid)).StatusCode);
            // The land id is taken from the condo read earlier.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/condo/land/" + (int)condo["land"].Single()["id"])).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/condo/" + cdid)).StatusCode);
            // A second delete gives 404 for both the condo and the room.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/condo/" + cdid)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/condo/room/" + cdrid)).StatusCode);
        }
    }
}
