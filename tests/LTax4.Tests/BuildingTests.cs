/*
 * Drives the building endpoints end to end through an authorised client. Lands, land uses and
 * owners come from the Assets helpers, and a building type is written straight to the database.
 * The first test takes one building through create, reads from several views, update and delete.
 * The second adds usage rows and checks how each row's used_ratio is derived from its area and the
 * building's all_area. Each test uses its own tax year and owner id, so each sees only its own
 * rows in the shared database.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class BuildingTests
    {
        private readonly LTaxApp app;
        public BuildingTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task BuildingIsCreatedWithItsUseReadListedUpdatedAndDeleted()
        {
            int b_type;
            using (var db = new DatabaseContext())
            {
                var type = new BuildingType { annual = 2577, bt_desc = "บ้านเดี่ยว" };
                db.BuildingType.Add(type);
                db.SaveChanges();
                // aid is only filled in by SaveChanges, so it is read inside the using block.
                b_type = type.aid;
            }
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3700000000007");
            int lid = (int)(await Assets.Land(client, 2577, "11F22อาคาร", "9401", owner_id))["land"]["lid"];
            int luid = await Assets.LandUse(client, lid, 1);
            // This is a second land for the same owner in the same year, and the list and land
            // views below are still expected to show exactly one building.
            await Assets.Land(client, 2577, "11F23อาคาร", "9402", owner_id);
            var building = new JObject { ["annual"] = 2577, ["ref_luid"] = luid, ["oid"] = owner_id, ["b_type"] = b_type, ["address"] = "12/3", ["no_floor"] = "2", ["all_area"] = 120, ["main_home"] = 1 };
            var created = await client.PostAsync("/api/Building", Api.Body(building));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            int bid = (int)(await created.Json())["bid"];
            // Posting the same body again is expected to be refused with 400 rather than make a
            // second building.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/Building", Api.Body(building))).StatusCode);

            var got = await (await client.GetAsync("/api/Building/" + bid)).Json();
            var use = got["buildingUsages"].Single();
            // With main_home set to 1, create makes one usage row: floor text from no_floor 2,
            // residential use, and 100 percent of the area.
            Assert.Equal(new object[] { "ชั้น 2", "ใช้เป็นที่อยู่อาศัย", 100.0 }, new object[] { (string)use["floor_no"], (string)use["used_type"], (double)use["used_ratio"] });
            Assert.Equal(owner_id, (int)got["owner"].Single()["owner_id"]);
            Assert.Equal("บ้านเดี่ยว", (string)(await (await client.GetAsync("/api/lands/lu/" + luid)).Json())["buildings"].Single()["building_type"]);
            var listed = (await (await client.GetAsync("/api/building/list/2577")).Json()).Single();
            // The same list route without a token is 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync("/api/building/list/2577")).StatusCode);
            Assert.Equal(new[] { "บ้านเดี่ยว", "สมชาย" }, new[] { (string)listed["buildingtype"]["bt_desc"], (string)listed["o"]["fname"] });

            building["address"] = "12/4";
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/Building/" + bid, Api.Body(building))).StatusCode);
            Assert.Equal("12/4", (string)(await (await client.GetAsync("/api/Building/" + bid)).Json())["building"]["address"]);
            var land = await (await client.GetAsync("/api/lands/" + lid)).Json();
            // The address change also shows through the land view, not only the building view.
            Assert.Equal("12/4", (string)land["buildings"].Single()["address"]);

            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/Building/" + bid)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/Building/" + bid)).StatusCode);
            // Deleting a building that is already gone is 404, not 200.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync("/api/Building/" + bid)).StatusCode);
        }

        [Fact]
        public async Task UsedRatiosAreSharesOfTheAreaTopUpTo100()
        {
            var client = app.Client();
            int owner_id = await Assets.Owner(client, "3800000000008");
            int lid = (int)(await Assets.Land(client, 2578, "33G44สัดส่วน", "9501", owner_id))["land"]["lid"];
            int luid = await Assets.LandUse(client, lid, 5);
            var created = await client.PostAsync("/api/Building", Api.Body(new { annual = 2578, ref_lid = lid, ref_luid = luid, oid = owner_id, no_floor = "1", all_area = 300 }));
            int bid = (int)(await created.Json())["bid"];
            // There is no main_home flag, so the new building starts with no usage rows.
            Assert.Empty((await (await client.GetAsync("/api/Building/" + bid)).Json())["buildingUsages"]);

            var buids = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // Three uses of area 100 each go on a building of 300; only the first is
                // residential and has full_area_check set.
                var added = await client.PostAsync("/api/Building/bu", Api.Body(new { bid, used_type = i == 0 ? 1 : 2, area = 100, full_area_check = i == 0 }));
                Assert.Equal(HttpStatusCode.Created, added.StatusCode);
                buids[i] = (int)(await added.Json())["buid"];
            }
            var ratios = (await (await client.GetAsync("/api/Building/" + bid)).Json())["buildingUsages"].Select(u => (double)u["used_ratio"]).ToArray();
            // 100/300 gives 33.333..., and the first listed row takes 33.34 so the three add up to
            // 100. Rounding to two places keeps float noise out of the comparison.
            Assert.Equal(new[] { 33.34, 33.33, 33.33 }, ratios.Select(r => System.Math.Round(r, 2)));
            Assert.Equal("ชั้น 1", (string)(await (await client.GetAsync("/api/Building/bu/" + buids[0])).Json())["floor_no"]);

            var changed = new { bid, used_type = 2, area = 50 };
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/Building/bu/" + buids[2], Api.Body(changed))).StatusCode);
            // Area 50 of 300 gives 16.666..., stored as 16.67.
            Assert.Equal(16.67, (double)(await (await client.GetAsync("/api/Building/bu/" + buids[2])).Json())["used_ratio"]);
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/Building/bu/" + buids[2])).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/Building/bu/" + buids[2])).StatusCode);

            // A building with no area gives its uses no share.
            int bare = (int)(await (await client.PostAsync("/api/Building", Api.Body(new { annual = 2578, ref_lid = lid, ref_luid = luid, oid = owner_id, no_floor = "1" }))).Json())["bid"];
            var onBare = await client.PostAsync("/api/Building/bu", Api.Body(new { bid = bare, used_type = 1, area = 10 }));
            Assert.Equal(0.0, (double)(await onBare.Json())["used_ratio"]);
        }
    }
}
