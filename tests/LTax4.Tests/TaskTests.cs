/*
 * Drives the tax-year and job endpoints: adding, selecting and deleting tax years, the job that
 * copies a year onto a new one, migration jobs fed by upstream sources the fixture serves,
 * admin-only job control and the template job. Calls under /api/task queue a job, GET
 * /api/jobs/run/{id} executes it, and Run then polls /api/jobs until the job has left the list.
 * Most tests GET /api/municipal before queuing. Results are checked directly in the database.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Models;
using LTax4.Models.task;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class TaskTests
    {
        private readonly LTaxApp app;
        public TaskTests(LTaxApp app) { this.app = app; }

        /// <summary>Runs a job and waits until it has left the job list (its background work is done).</summary>
        private static async Task Run(HttpClient client, int id, bool wait = true)
        {
            // A run that does not answer 200 fails the test here, before any polling.
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/jobs/run/" + id)).StatusCode);
            // Polls up to 100 times, 200 ms apart (about 20 seconds), and returns without failing
            // if the job is still listed after that. With wait false it returns right after the
            // run call.
            for (int i = 0; wait && i < 100 && (await (await client.GetAsync("/api/jobs")).Json()).Any(j => (int)j["jobId"] == id); i++)
            {
                await Task.Delay(200);
            }
        }

        [Fact]
        public async Task TaxYearsAreAddedMadeCurrentAndDeleted()
        {
            var client = app.Client();
            await client.GetAsync("/api/municipal");
            // addYear takes no body and answers the config, whose annual list must now hold 2590.
            // Adding 2590 again gives 400.
            var config = await (await client.PostAsync("/api/task/addYear/2590", null)).Json();
            Assert.Contains(config["annual"], a => (int)a == 2590);
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/task/addYear/2590", null)).StatusCode);
            await client.PostAsync("/api/task/addYear/2591", null);
            using (var db = new DatabaseContext())
            {
                // A 2590 land lets the delete below show that a year's rows go with it.
                db.Land.Add(new Land { annual = 2590, parcel_code = "1" });
                db.SaveChanges();
            }

            Assert.Equal(2590, (int)(await (await client.PutAsync("/api/task/TaxYear/2590", null)).Json())["current_annual"]);
            // The current year cannot be deleted. Making 2591 current first lets the delete of
            // 2590 succeed, and its answer shows 2591 current and 2590 gone.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.DeleteAsync("/api/task/TaxYear/2590")).StatusCode);
            await client.PutAsync("/api/task/TaxYear/2591", null);
            config = await (await client.DeleteAsync("/api/task/TaxYear/2590")).Json();
            Assert.Equal(2591, (int)config["current_annual"]);
            Assert.DoesNotContain(config["annual"], a => (int)a == 2590);
            using (var db = new DatabaseContext())
            {
                Assert.False(db.Land.Any(l => l.annual == 2590));
            }
            // Current is set to 0 so that 2591, no longer current, can be deleted too, which
            // removes both years this test added.
            await client.PutAsync("/api/task/TaxYear/0", null);
            await client.DeleteAsync("/api/task/TaxYear/2591");
        }

        [Fact]
        public async Task NewYearJobCopiesEveryRowOntoTheNewYear()
        {
            int oldType, oldLand, oldUse, oldBuilding, oldRoom;
            // The rows are saved in stages because each later row needs ids generated by the
            // earlier SaveChanges: land.lid, use.luid, building.bid, condo.cdid and room.cdrid.
            using (var db = new DatabaseContext())
            {
                db.DocumentConfig.Add(new DocumentConfig { lt_desc = "doc", lt_val = "1", annual = "2601" });
                var type = new BuildingType { annual = 2601, bt_code = "11", bt_price = 7000 };
                var land = new Land { annual = 2601, parcel_code = "p1", dn = "d1" };
                db.AddRange(type, land);
                db.SaveChanges();
                var use = new Landused { lid = land.lid, annual = 2601, lu_type = 2 };
                db.Add(use);
                db.SaveChanges();
                // price_per_meter is seeded as 1, while the copy is expected to take 7000 from its
                // type's bt_price.
                var building = new Building { annual = 2601, ref_lid = land.lid, ref_luid = use.luid, oid = 41, b_type = type.aid, price_per_meter = 1 };
                var condo = new Condo { annual = 2601, cd_name = "c1" };
                db.AddRange(building, condo, new LandOwner { lid = land.lid, owner_id = 41, line_no = 1 },
                    new SignboardConfig { annual = 2601, sign_type = 1 }, new Signboard { annual = 2601, s_name = "s1" });
                db.SaveChanges();
                var room = new Cd_room { cdid = condo.cdid, annual = 2601, room_no = "r1" };
                db.AddRange(room, new BuildingUsed { bid = building.bid, annual = 2601, area = 30, bt_code = "11" });
                db.SaveChanges();
                db.Add(new Condo_owner { cdr_id = room.cdrid, owner_id = 42, line_no = 1 });
                db.SaveChanges();
                (oldType, oldLand, oldUse, oldBuilding, oldRoom) = (type.aid, land.lid, use.luid, building.bid, room.cdrid);
            }

            var client = app.Client();
            await client.GetAsync("/api/municipal");
            // A second run into the year that now exists gives the same rows.
            for (int run = 0; run < 2; run++)
            {
                Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/task/addYear/2601/to/2602", null)).StatusCode);
                // The newest job with the new-year name is the one just queued, and the highest
                // jobId picks it on the second pass too.
                int id = (await (await client.GetAsync("/api/jobs")).Json()).Where(j => (string)j["name"] == "สร้างปีภาษีใหม่").Max(j => (int)j["jobId"]);
                // Running that job answers the config, whose annual list must hold 2602.
                Assert.Contains((await (await client.GetAsync("/api/jobs/run/" + id)).Json())["annual"], a => (int)a == 2602);

                using (var db = new DatabaseContext())
                {
                    // Exactly one 2602 year row, even after the second pass.
                    Assert.Single(db.Annual.Where(a => a.annual == 2602));
                    Assert.Equal("doc", db.DocumentConfig.Single(d => d.annual == "2602").lt_desc);
                    Assert.Equal("doc", db.DocumentConfig.Single(d => d.annual == "2601").lt_desc);
                    // The source type keeps its aid, so the copy is a new row and the source is
                    // not re-labelled.
                    Assert.Equal(oldType, db.BuildingType.Single(t => t.annual == 2601).aid);
                    var type = db.BuildingType.Single(t => t.annual == 2602);
                    var land = db.Land.Single(l => l.annual == 2602);
                    // Each copy links back to its source through an old_ id field, here old_lid.
                    Assert.Equal(("p1", "d1", oldLand), (land.parcel_code, land.dn, land.old_lid));
                    var use = db.Landused.Single(u => u.lid == land.lid);
                    Assert.Equal((2602, oldUse), ((int)use.annual, (int)use.old_luid));
                    Assert.Equal(41, db.LandOwner.Single(o => o.lid == land.lid).owner_id);
                    var building = db.Building.Single(b => b.annual == 2602);
                    // The copied building points at the copied land, use and type, and its
                    // price_per_meter is 7000 from the new type instead of the seeded 1.
                    Assert.Equal((land.lid, use.luid, type.aid, 7000d, oldBuilding), (building.ref_lid, building.ref_luid, (int)building.b_type, (double)building.price_per_meter, building.old_bid));
                    var bu = db.BuildingUsed.Single(u => u.bid == building.bid);
                    // The copied use keeps area 30, and its tax_d becomes 7000, the type's
                    // bt_price.
                    Assert.Equal((30d, 7000d), (bu.area.Value, bu.tax_d.Value));
                    // The 2601 rows are still there and unchanged after the copy.
                    Assert.Equal(oldUse, db.Landused.Single(u => u.lid == oldLand).luid);
                    Assert.Equal(2601, db.BuildingUsed.Single(u => u.bid == oldBuilding).annual);
                    Assert.Single(db.SignboardConfigs.Where(s => s.annual == 2602));
                    Assert.Equal("s1", db.Signboards.Single(s => s.annual == 2602).s_name);
                    var condo = db.Condo.Single(c => c.annual == 2602);
                    var room = db.CondoRoom.Single(r => r.annual == 2602);
                    // The copied room belongs to the copied condo and links back to the original
                    // room.
                    Assert.Equal((condo.cdid, oldRoom, "r1"), (room.cdid, room.old_cdrid, room.room_no));
                    Assert.Equal(42, db.CondoOwner.Single(o => o.cdr_id == room.cdrid).owner_id);
                }
            }
        }

        [Fact]
        public async Task MigrationJobsLoadTheLegacySource()
        {
            // Most sources sit under src7/api, but the owner list is served at the upstream root
            // as owners.php.
            app.Serve("src7/api/titlecode", "[{\"ot_id\":1,\"type_cat\":1,\"title_name\":\"นาย\",\"t_index\":1}]");
            app.Serve("owners.php", "[{\"fname\":\"สมชาย\",\"lname\":\"ใจดี\",\"pop_id\":\"3700000000007\"}]");
            app.Serve("src7/api/land", "[{\"lid\":1,\"parcel_code\":\"101\",\"annual\":2563},{\"lid\":2,\"parcel_code\":\"102\",\"annual\":2563}]");
            app.Serve("src7/api/landRelation", "[{\"lid\":1,\"owner_id\":5,\"line_no\":1}]");
            app.Serve("src7/api/signboardHeader", "[{\"id\":70,\"owner_id\":5,\"s_name\":\"ร้านค้า\",\"community\":\"ชุมชน\",\"s_location\":2,\"s_other\":\"อื่น\",\"s_option\":3,\"sw\":1.5,\"tax_status\":1}]");
            app.Serve("src7/api/signboardImage", "[{\"Id\":70,\"img_name\":\"70.jpg\"}]");
            app.Serve("src7/api/landUse", "[{\"lid\":1,\"lu_type\":2,\"u_r\":\"1\"}]");
            app.Serve("src7/api/building", "[{\"oid\":5,\"ref_lid\":1,\"bname\":\"บ้าน\"}]");
            app.Serve("src7/api/BuildingUsed", "[{\"bid\":1,\"area\":12.5,\"annual\":2563}]");

            var client = app.Client();
            await client.GetAsync("/api/municipal");
            // The migrate call only queues jobs, all still in progress afterwards.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/task/migrate/src7", null)).StatusCode);
            // The five newest in-progress ids, in ascending order, are the jobs just queued. The
            // comments below rely on jobs[1] being the owner job and jobs[2] the land job.
            var jobs = (await (await client.GetAsync("/api/jobs")).Json()).Where(j => (string)j["status"] == "อยู่ระหว่างดำเนินการ").Select(j => (int)j["jobId"]).OrderBy(j => j).TakeLast(5).ToList();
            using (var db = new DatabaseContext())
            {
                // Job types 99, 100 and 101 are queued directly as task rows with the same src7
                // param and run after the five.
                foreach (int type in new[] { 99, 100, 101 })
                {
                    var task = new LtaxTask { job_type = type, param = "src7", modify_at = DateTime.Now };
                    db.LtaxTask.Add(task);
                    db.SaveChanges();
                    jobs.Add(task.id);
                }
            }
            foreach (int id in jobs)
            {
                // Job 3 (owners) is done in the request and leaves its job running.
                await Run(client, id, id != jobs[1]);
            }
            // A second run of the owner and land jobs replaces what the first loaded.
            await Run(client, jobs[1], false);
            await Run(client, jobs[2]);

            using (var db = new DatabaseContext())
            {
                // Single shows the second runs replaced the first loads instead of duplicating
                // them.
                Assert.Equal("นาย", db.Title_code.Single().title_name);
                var owner = db.Owner.Single();
                Assert.Equal(("สมชาย", "3700000000007"), (owner.fname, owner.pop_id));
                Assert.Equal(new[] { "101", "102" }, db.Land.OrderBy(l => l.lid).Select(l => l.parcel_code).ToList());
                Assert.Equal(5, db.LandOwner.Single().owner_id);
                Assert.Equal("1", db.Landused.Single().u_r);
                Assert.Equal("บ้าน", db.Building.Single().bname);
                Assert.Equal(12.5, db.BuildingUsed.Single().area);
                var sign = db.Signboards.Single();
                // sign.SignWidth holds the source's sw value of 1.5, and id 70 is kept as given.
                Assert.Equal((70, "ร้านค้า", "ชุมชน", 2, "อื่น", 3, 1.5), (sign.id, sign.s_name, sign.community, (int)sign.s_location, sign.s_other, (int)sign.s_option, (double)sign.SignWidth));
                // The raw query joins each signboard_image row into one string as
                // signboard:type:path. Single requires the one row 70:3:70.jpg.
                Assert.Equal("70:3:70.jpg", db.Database.SqlQueryRaw<string>("SELECT CONCAT(signboard_id, ':', image_type_id, ':', path) AS Value FROM signboard_image").Single());
                // land_tax_land must hold one row for each loaded land, with the same ids.
                Assert.Equal(db.Land.OrderBy(l => l.lid).Select(l => l.lid).ToList(), db.Database.SqlQueryRaw<int>("SELECT land_id AS Value FROM land_tax_land ORDER BY land_id").ToList());
            }

            // A source without the image list: the run fails, and the job stays in the list.
            app.Serve("src8/api/signboardHeader", "[{\"id\":71,\"s_name\":\"ร้าน\"}]");
            using (var db = new DatabaseContext())
            {
                // Job type 6 reads src8, where only the header list is served.
                var task = new LtaxTask { job_type = 6, param = "src8", modify_at = DateTime.Now };
                db.LtaxTask.Add(task);
                db.SaveChanges();
                // The job's exception reaches the test through the in-memory client instead of
                // coming back as a status code.
                await Assert.ThrowsAnyAsync<Exception>(() => client.GetAsync("/api/jobs/run/" + task.id));
                Assert.Contains(await (await client.GetAsync("/api/jobs")).Json(), j => (int)j["jobId"] == task.id);
            }
        }

        [Fact]
        public async Task JobsAreListedRunAndDeletedByTheAdminOnly()
        {
            var client = app.Client();
            await client.GetAsync("/api/municipal");
            // Seeds a 2604 parcel for a new owner and keeps its lid to match against the report.
            int lid = Seed.Parcel(2604, Seed.Owner("Job"));
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/task/pds3/2604", null)).StatusCode);
            // The highest jobId is the pds3 job just queued.
            var job = (await (await client.GetAsync("/api/jobs")).Json()).OrderBy(j => (int)j["jobId"]).Last();
            int id = (int)job["jobId"];
            Assert.Equal("อยู่ระหว่างดำเนินการ", (string)job["status"]);
            // jobs/last returns the job not yet run. After the run it answers 204.
            Assert.Equal(id, (int)(await (await client.GetAsync("/api/jobs/last")).Json())["id"]);

            // Client("200") gets 403 both on running a job and on the template job.
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200").GetAsync("/api/jobs/run/" + id)).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200").GetAsync("/api/jobs/template")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/jobs/run/" + id)).StatusCode);
            // The status changes once the run completes.
            Assert.Equal("ดำเนินการเสร็จสิ้น", (string)(await (await client.GetAsync("/api/jobs")).Json()).Single(j => (int)j["jobId"] == id)["status"]);
            Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync("/api/jobs/last")).StatusCode);
            var batch = (await (await client.GetAsync("api/pds3/2604")).Json()).Single();
            // The run created batch number 1 for 2604, and that batch's report lists the seeded
            // parcel.
            Assert.Equal(1, (int)batch["create_no"]);
            Assert.Equal(lid, (int)(await (await client.GetAsync($"/api/report/pds3/json/{batch["pdsNumber"]}")).Json()).Single()["lid"]);
            // Deleting the finished job removes it from the list.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync("/api/jobs/" + id)).StatusCode);
            Assert.DoesNotContain(await (await client.GetAsync("/api/jobs")).Json(), j => (int)j["jobId"] == id);
        }

        [Fact]
        public async Task TemplateJobStopsAtItsFirstTableWhereTheTablesExist()
        {
            // The template job raises the database error as an exception through the client,
            // stopping at the owner table.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => app.Client().GetAsync("/api/jobs/template"));
            Assert.Equal("Table 'owner' already exists", error.Message);
        }
    }
}
