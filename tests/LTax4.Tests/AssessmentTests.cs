/*
 * Runs the worksheet, notice, notice-line, search, objection and tax-calculation endpoints of the
 * real app against rows seeded directly with DatabaseContext or the Seed helpers. Each test uses
 * its own year, so one test's rows stay out of another test's results. A typical test seeds and
 * saves, calls the API with a signed-in client from Api, then reads the rows back in a new
 * context. Several tests renumber rows with raw SQL so a land row and a room row share an id,
 * which checks that lookups tell them apart by asset_type.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.payment;
using LTax4.Models.report;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class AssessmentTests
    {
        private readonly LTaxApp app;
        public AssessmentTests(LTaxApp app) { this.app = app; }

        /// <summary>
        /// An owner with a mixed-use land use of the year (100,000), a main home on it (300,000; 60 m²
        /// lived in, 40 m² other use) and a condo room of other use (500,000).
        /// </summary>
        private static (int owner, int lid, int luid, int bid, int cdrid) Property(int year)
        {
            using (var db = new DatabaseContext())
            {
                var owner = new Owner { o_type = 1, prefix = "นาง", fname = "ใบงาน" + year, lname = "ทดสอบ" };
                var land = new Land { annual = year, dn = "WS" + year, parcel_code = "96W" + year, l_type = "CH" };
                var room = new Cd_room { annual = year, room_no = "1/" + year, use_type = 3, total_price = 500000 };
                db.AddRange(owner, land, room);
                // This first save fills the owner, land and room keys that the land use and both
                // owner links refer to.
                db.SaveChanges();
                var use = new Landused { lid = land.lid, annual = year, lu_type = 5, total_wa = 100, total_price = 100000 };
                db.AddRange(use, new LandOwner { lid = land.lid, owner_id = owner.owner_id, line_no = 1 },
                    new Condo_owner { cdr_id = room.cdrid, owner_id = owner.owner_id, line_no = 1 });
                // Saving again fills use.luid, which the building's ref_luid needs.
                db.SaveChanges();
                var building = new Building { annual = year, ref_lid = land.lid, ref_luid = use.luid, oid = owner.owner_id, main_home = 1, all_area = 100, net_b_price = 300000 };
                db.Add(building);
                db.SaveChanges();
                // The 60 and 40 m² uses split the 100 m² building, which is why its 300,000 later
                // appears as 180,000 and 120,000.
                db.AddRange(new BuildingUsed { bid = building.bid, annual = year, used_type = 2, area = 60 },
                    new BuildingUsed { bid = building.bid, annual = year, used_type = 3, area = 40 });
                db.SaveChanges();
                return (owner.owner_id, land.lid, use.luid, building.bid, room.cdrid);
            }
        }

        private static (int land, int building, int room) Status(int lid, int bid, int cdrid)
        {
            // A fresh context is used so the statuses that the worksheet endpoints wrote are read
            // rather than cached ones.
            using (var db = new DatabaseContext())
                return (db.Land.Find(lid).assesment_status, db.Building.Find(bid).assesment_status, db.CondoRoom.Find(cdrid).assesment_status);
        }

        [Fact]
        public async Task WorksheetIsMadeFromTheOwnersPropertyEditedFinishedAndDeleted()
        {
            const int year = 2620;
            var p = Property(year);
            var client = app.Client();
            // With no worksheet, check answers status N. Once one is created, check answers with
            // that worksheet's id.
            Assert.Equal("N", (string)(await (await client.GetAsync($"api/assesement/check/{year}/{p.owner}")).Json())["status"]);
            int id = (int)(await (await client.PostAsync("api/assesement", Api.Body(new { owner_id = p.owner, annual = year, uid = 1 }))).Json())["as_id"];
            Assert.Equal(id, (int)(await (await client.GetAsync($"api/assesement/check/{year}/{p.owner}")).Json())["id"]);

            var lines = (await (await client.GetAsync($"api/assesement/{id}")).Json())["cPropertiesAssessment"];
            // There is one line each for the land use, the building and the condo room, and none
            // of them is chosen yet.
            Assert.Equal(3, lines.Count());
            Assert.All(lines, l => Assert.Equal("N", (string)l["as_flag"]));
            // The building line also carries the land's lid, so bid 0 is what singles out the land
            // line.
            var land = lines.Single(l => (int)l["lid"] == p.lid && (int)l["bid"] == 0);
            Assert.Equal((p.luid, 100000.0, 100000.0, "WS2620", "โฉนด-ใช้ประโยชน์หลายประเภท"), ((int)land["luid"], (double)land["mixUsagePrice"], (double)land["totalPrice"], (string)land["no"], (string)land["l_type"]));
            var building = lines.Single(l => (int)l["bid"] == p.bid);
            // 180,000 is 300,000 × 60/100 lived in, and 120,000 is 300,000 × 40/100 other use.
            Assert.Equal((p.lid, 180000.0, 120000.0, 300000.0), ((int)building["lid"], (double)building["homeP1UsagePrice"], (double)building["otherUsagePrice"], (double)building["totalPrice"]));
            Assert.Equal(500000.0, (double)lines.Single(l => (int)l["cdrid"] == p.cdrid)["otherUsagePrice"]);
            // test_b for the land use, the owner and lu_type 5 returns the building's area split
            // as percentages.
            var split = (await (await client.GetAsync($"api/assesement/test_b/{p.luid}/{p.owner}/5")).Json()).Single();
            Assert.Equal((p.bid, 60.0, 40.0), ((int)split["bid"], (double)split["living1_ratio"], (double)split["other_ratio"]));

            // The chosen line's figures make the worksheet's totals.
            building["as_flag"] = "Y";
            building["totalTax"] = 30.0;
            building["netTax"] = 30.0;
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("api/assesement/pa/" + building["pa_id"], Api.Body(building))).StatusCode);
            var sheet = (await (await client.GetAsync($"api/assesement/{id}")).Json())["assestment"];
            // Only the Y line counts, so the totals are the building's 300,000 and 30, not the sum
            // of all three lines.
            Assert.Equal((300000.0, 30.0), ((double)sheet["totalPrice"], (double)sheet["netTax"]));
            sheet["remark"] = "ตรวจแล้ว";
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync($"api/assesement/{id}", Api.Body(sheet))).StatusCode);

            // Finishing sets as_status 2 and keeps only the chosen building line.
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync($"api/assesement/finish/{id}", Api.Body(sheet))).StatusCode);
            var done = await (await client.GetAsync($"api/assesement/{id}")).Json();
            Assert.Equal((2, "ตรวจแล้ว"), ((int)done["assestment"]["as_status"], (string)done["assestment"]["remark"]));
            Assert.Equal(p.bid, (int)done["cPropertiesAssessment"].Single()["bid"]);
            // Land and building are marked 1, while the condo room, whose line was not chosen,
            // stays 0.
            Assert.Equal((1, 1, 0), Status(p.lid, p.bid, p.cdrid));
            // The land line was dropped at finish, so updating it by its pa_id answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsync("api/assesement/pa/" + land["pa_id"], Api.Body(land))).StatusCode);
            Assert.Equal("N", (string)(await (await client.GetAsync($"api/assesement/check/{year}/{p.owner}")).Json())["status"]);

            // Deleting resets all three statuses to 0. Afterwards reads and updates of the id
            // answer 404.
            Assert.Equal(HttpStatusCode.NoContent, (await client.DeleteAsync($"api/assesement/{id}")).StatusCode);
            Assert.Equal((0, 0, 0), Status(p.lid, p.bid, p.cdrid));
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/assesement/{id}")).StatusCode);
            foreach (var path in new[] { $"api/assesement/{id}", $"api/assesement/finish/{id}" })
                Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsync(path, Api.Body(sheet))).StatusCode);
        }

        [Fact]
        public async Task NoticeLinksTheOwnersRowsSumsTheirTaxAndItsLinesAreSaved()
        {
            const int year = 2621;
            Seed.Office();
            int owner = Seed.Owner("แจ้ง" + year);
            int lid = Seed.Parcel(year, owner);
            var client = app.Client();
            // The pds3 report builds the year's roll, and the parcel's single row in it becomes
            // the land row of the notice.
            await client.PostAsync($"api/report/pds3/{year}", null);
            int pds3 = Seed.Roll(year, lid).Single().id, pds4, home, shared;
            // A second parcel for the same owner is seeded only after the roll is built.
            Seed.Parcel(year, owner);
            using (var db = new DatabaseContext())
            {
                var room = new Cd_room { annual = year, total_area = 40, total_price = 800000 };
                var house = new Cd_room { annual = year, total_area = 120, total_price = 60000000 };
                // A share of 100,000 in a building used with others.
                var part = new PDS3_NEW { annual = year, flag = 1, flag_pds7 = 0, l_owner_id = owner, b_owner_id = owner, mix_ratio = 60, net_price_by_ratio = 100000, bu_type = 1, lu_type = 1 };
                db.AddRange(room, house, part);
                db.SaveChanges();
                // The land row and the room row share an id, as on a new database.
                int id = Math.Max(db.PDS4_NEW.Max(p => (int?)p.id) ?? 0, db.PDS3_NEW.Max(p => p.id)) + 1;
                // The roll row is renumbered so the room notice below can be inserted with the
                // same id.
                db.Database.ExecuteSqlRaw("UPDATE pds3 SET id = {0} WHERE id = {1}", id, pds3);
                pds3 = id;
                var unit = new PDS4_NEW { id = id, annual = year, owner_id = owner, ref_cdr_id = room.cdrid, used_type = 3, total_tax = 4 };
                // A home of 60,000,000 whose id is that of another notice's land row too.
                home = id + 1;
                db.AddRange(unit, new PDS4_NEW { id = home, annual = year, owner_id = owner, ref_cdr_id = house.cdrid, used_type = 2 },
                    new PDS3_NEW { id = home, annual = year, flag = 1, flag_pds7 = 1 });
                db.SaveChanges();
                (pds4, shared) = (unit.id, part.id);
            }

            var created = await (await client.PostAsync($"api/PropertyAppraiser/{year}/{owner}", null)).Json();
            int pa_id = (int)created["pa_id"];
            Assert.Equal(2.5, (double)created["pa_tax"]);
            // A second create for the same owner and year answers 400 and names the existing id.
            var again = await client.PostAsync($"api/PropertyAppraiser/{year}/{owner}", null);
            Assert.Equal((HttpStatusCode.BadRequest, pa_id), (again.StatusCode, (int)(await again.Json())["id"]));
            var pa = await (await client.GetAsync($"api/PropertyAppraiser/{pa_id}")).Json();
            Assert.Equal(owner, (int)pa["owner_id"]);
            using (var db = new DatabaseContext())
            {
                var house = db.PDS4_NEW.Find(home);
                // 60,000,000 less the 50,000,000 reduce leaves 10,000,000, taxed 3,000.
                Assert.Equal((50000000.0, 3000.0), (house.reduce.Value, Math.Round(house.total_tax.Value, 2)));
                // The shared building row is linked with a 30,000 usage reduce, so the list shows
                // 100,000 − 30,000 = 70,000 net.
                db.PA_PDS_LIST.Add(new PA_PDS_LIST { paid = pa_id, pds_id = shared, asset_type = 3, usageReduce = 30000 });
                db.SaveChanges();
            }
            // The list links the land row, then the room row, again when its link is gone, though
            // the other row of its id is still linked.
            foreach (int gone in new[] { 0, 3, 4 })
            {
                using (var db = new DatabaseContext())
                {
                    // gone 0 matches no link, so the first pass checks the list as created. 3 and
                    // then 4 remove the land link and then the room link of the shared id.
                    db.PA_PDS_LIST.RemoveRange(db.PA_PDS_LIST.Where(l => l.paid == pa_id && l.pds_id == pds3 && l.asset_type == gone));
                    db.SaveChanges();
                }
                var rows = await (await client.GetAsync($"api/PropertyAppraiser/list/{pa_id}")).Json();
                // 25,000 is the land row's price and 800,000 the room's, and both must be listed
                // under the one id.
                Assert.Equal(new[] { 25000.0, 800000.0 }, rows.Where(r => (int)r["id"] == pds3).Select(r => (double)r["asset_price"]));
                var share = rows.Single(r => (int)r["id"] == shared);
                Assert.Equal((30000.0, 70000.0), ((double)share["reduce"], (double)share["net_asset_price"]));
            }

            // Two rates are joined as 0.02 - 0.03. The 100,000 usage reduce takes the room's
            // 800,000 to the 700,000 net checked below.
            var line = await (await client.PutAsync($"api/PropertyAppraiser/pds/{pa_id}/{pds4}?asset_type=4", Api.Body(new { totalTax = 4.0, netTax = 3.0, usageReduce = 100000.0, taxRate = new[] { new { rate = 0.02 }, new { rate = 0.03 } } }))).Json();
            Assert.Equal("0.02 - 0.03", (string)line["tax_rate_text"]);
            // This puts the land link into asset group 7, which the reduceTax read below returns.
            await client.PutAsync($"api/paList/group/{pa_id}/{pds3}/7", null);
            var reduced = Api.Body(new { reduceTaxCode = 2, reduceTaxPercent = "50", reduceTax = 1.25, netTax = 1.25, remark = "ลดหย่อน" });
            // pds id 0 has no link, so the reduction answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PutAsync($"api/paList/reduceTax/{pa_id}/0", reduced)).StatusCode);
            await client.PutAsync($"api/paList/reduceTax/{pa_id}/{pds3}?asset_type=3", reduced);
            var link = await (await client.GetAsync($"api/paList/reduceTax/{pa_id}/{pds3}?asset_type=3")).Json();
            // The reduction sets the reduce text and net tax, and the land link's rate text stays
            // null.
            Assert.Equal((7, "ลดหย่อน", 1.25, (string)null), ((int)link["asset_group"], (string)link["reduce_text"], (double)link["netTax"], (string)link["tax_rate_text"]));
            // The owner's pds7 spreadsheet export for this notice is expected to give a count of
            // 2.
            Assert.Equal(2, (await (await client.GetAsync($"/api/report/pds7/xls/{year}/{pa_id}/{owner}")).Cells()).Count);
            using (var db = new DatabaseContext())
            {
                var unit = db.PDS4_NEW.Find(pds4);
                Assert.Equal((700000.0, "0.02 - 0.03"), (unit.net_price.Value, unit.tax_rate));
            }

            pa["pa_no"] = "ภดส" + year;
            pa["net_tax"] = 1.25;
            // The notice is saved as user 2 but create_by stays 1, so an update does not record
            // its caller as creator.
            var saved = await (await app.Client("100", 2).PutAsync($"api/PropertyAppraiser/{pa_id}", Api.Body(pa))).Json();
            Assert.Equal(("ภดส" + year, 1), ((string)saved["pa_no"], (int)saved["create_by"]));
            var listed = (await (await client.GetAsync($"api/PropertyAppraiser/json/{year}")).Json()).Single();
            Assert.Equal(("นายแจ้ง2621 ใจดี", "ภดส2621", 1.25), ((string)listed["name"], (string)listed["paNo"], (double)listed["tax"]));
            // Search type 1 takes the owner's name and type 2 a number. Type 3 with x finds
            // nothing and answers 404.
            foreach (var path in new[] { $"1/แจ้ง{year}", "2/3960100012345" })
                Assert.Contains(await (await client.PostAsync($"api/PropertyAppraiser/search/{year}/{path}", null)).Json(), f => (int)f["pa_id"] == pa_id);
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsync($"api/PropertyAppraiser/search/{year}/3/x", null)).StatusCode);
            using (var db = new DatabaseContext())
            {
                // Only the payment without flag 1 is expected in listPayment.
                db.Payment.AddRange(new Payment { ref_pa_id = pa_id, rec_no = "paid" }, new Payment { ref_pa_id = pa_id, rec_no = "void", flag = 1 });
                var row = db.PDS3_NEW.Find(pds3);
                // The land row is marked as on a notice, so the delete below can be seen to clear
                // the mark.
                row.flag_pds7 = 1;
                db.SaveChanges();
            }
            Assert.Equal("paid", (string)(await (await client.GetAsync($"api/PropertyAppraiser/listPayment/{pa_id}")).Json()).Single()["rec_no"]);

            // Deleting the notice frees its rows.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/PropertyAppraiser/{pa_id}")).StatusCode);
            using (var db = new DatabaseContext())
            {
                // Deleting clears flag_pds7 on this notice's land row, keeps it on the row that
                // shares the home notice's id, and removes every link of the notice.
                Assert.Equal((0, 1), (db.PDS3_NEW.Find(pds3).flag_pds7, db.PDS3_NEW.Find(home).flag_pds7));
                Assert.False(db.PA_PDS_LIST.Any(l => l.paid == pa_id));
            }
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/PropertyAppraiser/{pa_id}")).StatusCode);
        }

        [Fact]
        public async Task YearIsRecalculatedListedAndItsOwnersSearchedEachWay()
        {
            // guild is set on both the room owner and the condo land's owner link, and search type
            // 3 relies on that match.
            const int year = 2622, guild = 2622;
            Seed.Office();
            int landOwner = Seed.Owner("ค้นหา" + year), roomOwner;
            int lid = Seed.Parcel(year, landOwner), alone, shared;
            using (var db = new DatabaseContext())
            {
                // A building of 10 m² at 1,000 on land of 25,000, in one row alone and in one
                // shared with no row marked first.
                var building = new Building { annual = year, all_area = 10, price_per_meter = 1000 };
                db.Add(building);
                db.SaveChanges();
                var rows = new[] { new PDS3_NEW { annual = year, bid = building.bid, b_area = 10, total_price = 25000, lu_type = 3 },
                    new PDS3_NEW { annual = year, bid = building.bid, b_area = 10, total_price = 25000, same_used = 1, mix_ratio = 40 } };
                db.AddRange(rows);
                db.SaveChanges();
                (alone, shared) = (rows[0].id, rows[1].id);

                var owner = new Owner { o_type = 1, prefix = "นาง", fname = "ค้นหา" + year, lname = "ห้องชุด", guild_owner_id = guild };
                var condo = new Land { annual = year, dn = "CD" + year, parcel_code = "96C" + year };
                db.AddRange(owner, condo);
                db.SaveChanges();
                // The room owner's notice has no room. The land owner is linked to the condo land
                // with the same guild_owner_id as the room owner.
                db.AddRange(new PDS4_NEW { annual = year, owner_id = owner.owner_id }, new LandOwner { lid = condo.lid, owner_id = landOwner, line_no = 1, guild_owner_id = guild });
                db.SaveChanges();
                roomOwner = owner.owner_id;
            }
            var client = app.Client();
            await client.PostAsync($"api/report/pds3/{year}", null);
            // A POST with no body recalculates the year's rows.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("api/PropertyAppraiser", null)).StatusCode);
            var row = Seed.Roll(year, lid).Single();
            // The parcel row keeps its 25,000 price and gets the rate text 0.01.
            Assert.Equal(("0.01", 25000.0), (row.tax_rate_text, row.total_price.Value));
            using (var db = new DatabaseContext())
                Assert.Equal((105.0, 14000.0), (db.PDS3_NEW.Find(alone).total_tax.Value, db.PDS3_NEW.Find(shared).net_price_by_ratio.Value));

            using (var db = new DatabaseContext())
            {
                // Setting report_annual_pds and guild_owner_id puts the row on the year's list
                // under land_building.
                row.report_annual_pds = year;
                row.guild_owner_id = guild;
                db.Update(row);
                db.SaveChanges();
            }
            var list = await (await client.GetAsync($"api/PropertyAppraiser/annual/{year}")).Json();
            Assert.Equal(row.id, (int)list["land_building"].Single()["id"]);

            // An owner can match through several rows, so the ids are made distinct and sorted
            // before comparing.
            async Task<int[]> Search(int type, string text)
            {
                var found = await (await client.PostAsync("api/PropertyAppraiser/search", Api.Body(new { annual = year, search_type = type, search_text = text }))).Json();
                return found.Select(o => (int)o["owner_id"]).Distinct().OrderBy(o => o).ToArray();
            }
            // Type 0 with first and last name finds only the room owner. With the first-name text
            // alone it finds both owners.
            Assert.Equal(new[] { roomOwner }, await Search(0, $"ค้นหา{year} ห้องชุด"));
            Assert.Equal(new[] { landOwner, roomOwner }, await Search(0, "ค้นหา" + year));
            // Type 1 finds the land owner both by this text and by the condo land's dn, which his
            // owner link reaches.
            Assert.Equal(new[] { landOwner }, await Search(1, "77" + landOwner));
            Assert.Equal(new[] { landOwner }, await Search(1, "CD" + year));
            // Type 2 with empty text returns both owners of the year.
            Assert.Equal(new[] { landOwner, roomOwner }, await Search(2, ""));
            // Type 3 by the condo land's dn returns the room owner, whose guild_owner_id equals
            // that of the land's owner link, and not the land owner.
            Assert.Equal(new[] { roomOwner }, await Search(3, "CD" + year));
        }

        [Fact]
        public async Task AssetsAndWorksheetsOfTheYearAreSearched()
        {
            const int year = 2623;
            int owner = Seed.Owner("สินทรัพย์" + year);
            Seed.Parcel(year, owner);
            Seed.Parcel(year, owner);
            using (var db = new DatabaseContext())
            {
                var parcel = new Land { annual = year, dn = "AS" + year, sn = "5", Rai = "1", Ngan = "2", Wah = "3" };
                var unit = new Cd_room { annual = year, address = "99/1", total_area = 35 };
                var other = new Owner { o_type = 1, prefix = "นาย", fname = "อื่น" + year, lname = "ใจดี" };
                db.AddRange(parcel, unit, other, new Assessment { owner_id = owner, annual = year, refNo = "R" + year, as_date = new DateTime(2019, 3, 5) });
                db.SaveChanges();
                // The other owner's asset sits on the same parcel but has no DisplayName, and the
                // dn search is expected to return just one asset.
                db.OwnerAsset.AddRange(new OwnerAsset { id = "L" + year, owner_id = owner, annual = year, ParcelId = parcel.lid, asset_type = 1, DisplayName = "AS" + year, parcel_code = "96P" + year },
                    new OwnerAsset { id = "C" + year, owner_id = owner, annual = year, ParcelId = unit.cdrid, asset_type = 3 },
                    new OwnerAsset { id = "O" + year, owner_id = other.owner_id, annual = year, ParcelId = parcel.lid, asset_type = 1 });
                db.SaveChanges();
            }
            var client = app.Client();
            async Task<JToken> Search(string type, string text) =>
                await (await client.PostAsync("api/assesment/searchAsset", Api.Body(new { search_type = type, text, annual = year }))).Json();

            var land = (await Search("ref_lid", "AS" + year)).Single();
            // The area joins Rai, Ngan and Wah as 1-2-3.
            Assert.Equal(("ที่ดินเปล่า", "AS2623", "5", "1-2-3", "นาย สินทรัพย์2623 ใจดี", owner),
                ((string)land["prop_type"], (string)land["prop_number"], (string)land["serialNumber"], (string)land["area"], (string)land["owner_name"], (int)land["owner_id"]));
            // For a room, prop_number comes from its address and the area is its 35 m².
            var room = (await Search("first", "สินทรัพย์" + year)).Single(a => (string)a["prop_type"] == "ห้องชุด");
            Assert.Equal(("99/1", "35"), ((string)room["prop_number"], (string)room["area"]));
            Assert.Equal(2, (await Search("pop_id", "3960100012345")).Count());
            // Searches by pop_id and by owner_id are each expected to return two assets.
            Assert.Equal(2, (await Search("owner_id", owner.ToString())).Count());
            Assert.Equal(owner, (int)(await Search("pid", "96P" + year)).Single()["owner_id"]);

            var sheet = (await (await client.PostAsync("api/assesment/search", Api.Body(new { annual = year }))).Json()).Single();
            // The worksheet search returns its refNo, its date written day first as dd/MM/yyyy,
            // and the owner's name.
            Assert.Equal(("R2623", "05/03/2019", "นาย สินทรัพย์2623 ใจดี"), ((string)sheet["refNo"], (string)sheet["as_date"], (string)sheet["owner_name"]));
        }

        [Fact]
        public async Task ObjectionIsFiledListedUpdatedAndDeleted()
        {
            var client = app.Client();
            // Posting returns the filed objection with its new ds_id, and the same object, edited,
            // is sent back as the update.
            var filed = await (await client.PostAsync("/api/dissent", Api.Body(new { ds_annual = 2626, ds_name = "ผู้คัดค้าน", ds_pa_id = "ภดส2626" }))).Json();
            int id = (int)filed["ds_id"];
            Assert.Contains(await (await client.GetAsync("/api/dissents")).Json(), d => (int)d["ds_id"] == id);
            filed["ds_status"] = 1;
            filed["ds_staff_comment"] = "รับเรื่อง";
            await client.PutAsync($"/api/dissent/{id}", Api.Body(filed));
            var read = await (await client.GetAsync($"/api/dissent/{id}")).Json();
            Assert.Equal((1, "รับเรื่อง", "ผู้คัดค้าน"), ((int)read["ds_status"], (string)read["ds_staff_comment"], (string)read["ds_name"]));
            // Deleting removes the objection, so a second delete of the id answers 404.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"/api/dissent/{id}")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"/api/dissent/{id}")).StatusCode);
        }

        [Fact]
        public async Task TaxCalculationAnswersCreatedForASignedInUser()
        {
            var body = Api.Body(new { bid = 1, area = 10.0 });
            // A signed-in request gets 201, and the same body sent without a token gets 401.
            Assert.Equal(HttpStatusCode.Created, (await app.Client().PostAsync("api/taxCalculate", body)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().PostAsync("api/taxCalculate", body)).StatusCode);
        }
    }
}
