/*
 * Covers the owner print queue. Entries are posted under a year, owner id and file name, listed
 * per creating user and overall, closed one at a time or all at once, and the PDS3 rows for queued
 * owners are read back. The first test runs as uid 73 and filters by create_by 73, so entries from
 * other tests do not disturb its lists. The second test closes every open entry first, so only its
 * own two owners are queued when the rows are read.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using LTax4.Models.report;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class QueTests
    {
        private readonly LTaxApp app;
        public QueTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task QueueEntriesAreAddedListedAndClosed()
        {
            // Role "300" and uid 73, so each entry posted here has create_by 73.
            var client = app.Client("300", 73);
            // CreateClient gives a client without the credentials app.Client adds, and the API
            // answers 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().PostAsync("/api/que/2563/1/a.pdf", null)).StatusCode);
            // The path is /api/que/{annual}/{owner_id}/{file name}, so this queues file a.pdf for
            // owner 1 in 2563.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync("/api/que/2563/1/a.pdf", null)).StatusCode);
            await client.PostAsync("/api/que/2563/2/b.pdf", null);
            var mine = await (await client.GetAsync("/api/que/uid/73")).Json();
            Assert.Equal(new[] { "a.pdf", "b.pdf" }, mine.Select(q => (string)q["flname"]));
            // New entries start with status 0 and carry the year from the path.
            Assert.All(mine, q => Assert.Equal((0, 2563), ((int)q["status"], (int)q["annual"])));

            int qid = (int)mine.First()["qid"];
            // PUT /api/que/{qid}/{status}: status 1 takes the entry out of the open list checked
            // next.
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("/api/que/" + qid + "/1", null)).StatusCode);
            Assert.Equal(new[] { "b.pdf" }, (await (await client.GetAsync("/api/que")).Json()).Where(q => (int)q["create_by"] == 73).Select(q => (string)q["flname"]));
            // Setting status back to 0 reopens it, and the per-user list again has both files.
            Assert.Equal(HttpStatusCode.OK, (await client.PutAsync("/api/que/" + qid + "/0", null)).StatusCode);
            Assert.Equal(new[] { "a.pdf", "b.pdf" }, (await (await client.GetAsync("/api/que/uid/73")).Json()).Select(q => (string)q["flname"]));
            // close/all leaves the open list empty for every user, not just uid 73.
            await client.GetAsync("/api/que/close/all");
            Assert.Empty(await (await client.GetAsync("/api/que")).Json());
        }

        [Fact]
        public async Task Pds3RowsAreListedForTheQueuedOwners()
        {
            int owner, neighbour;
            using (var db = new DatabaseContext())
            {
                // The two owners sit in different tambons, so all_owner/999901 is expected to
                // return only the first.
                var o = new Owner { o_type = 1, prefix = "นาย", fname = "คิว", lname = "ทดสอบ", codept4 = "1", tambon_id = "999901" };
                var n = new Owner { o_type = 1, prefix = "นาง", fname = "คิว", lname = "ข้างเคียง", codept4 = "2", tambon_id = "999902" };
                db.Owner.AddRange(o, n);
                db.SaveChanges();
                owner = o.owner_id;
                neighbour = n.owner_id;
                // Parcels for year 2660 must not show up in the 2563 rows listed below.
                Seed.Parcel(2660, owner);
                Seed.Parcel(2660, owner);
                // Of these rows only 11 and 12 are expected: 12 has a different land owner but the
                // queued owner owns its building, 13 has flag 1, and 14 belongs to 2562.
                db.PDS3_NEW.AddRange(
                    new PDS3_NEW { l_owner_id = owner, b_owner_id = owner, no = 11, dn = "55", rai = "1", living = 2.5, annual = 2563, l_first = 1 },
                    new PDS3_NEW { l_owner_id = 9999, b_owner_id = owner, no = 12, dn = "56", annual = 2563 },
                    new PDS3_NEW { l_owner_id = owner, b_owner_id = owner, no = 13, flag = 1, annual = 2563 },
                    new PDS3_NEW { l_owner_id = owner, b_owner_id = owner, no = 14, dn = "55", annual = 2562 });
                db.SaveChanges();
            }
            var client = app.Client();
            // Requested before the queue calls, as in MunicipalProfileIsSeededAndUpdatedByAnAdmin,
            // where this GET creates the municipal row when none exists.
            await client.GetAsync("/api/municipal");
            // Closes leftover open entries from other tests so the rows come from these two owners
            // only.
            await client.GetAsync("/api/que/close/all");
            await client.PostAsync("/api/que/2563/" + owner + "/c.pdf", null);
            // The neighbour is queued but has no PDS3 rows, so it adds nothing to the rows list.
            await client.PostAsync("/api/que/2563/" + neighbour + "/d.pdf", null);

            Assert.Equal("นายคิว ทดสอบ", (string)(await (await client.GetAsync("/api/que/all_owner/999901")).Json()).Single()["name"]);
            var rows = await (await client.GetAsync("/api/que/all/2563")).Json();
            Assert.Equal(new[] { "11", "12" }, rows.Select(r => (string)r["parcelNumber"]).OrderBy(n => n));
            var row = rows.Single(r => (string)r["parcelNumber"] == "11");
            // Numeric fields come back as strings: dn becomes districtName "55", and living 2.5
            // becomes "2.5".
            Assert.Equal(("นายคิว ทดสอบ", "55", "1", "2.5"), ((string)row["personName"], (string)row["districtName"], (string)row["raiArea"], (string)row["living"]));
        }
    }
}
