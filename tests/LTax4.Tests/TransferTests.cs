/*
 * Exercises the ownership-transfer endpoint against the real database. Each test seeds owner rows
 * directly through DatabaseContext, then calls PUT /api/transfer/{kind}/{id} with a list of new
 * owners through the shared app client. It then opens a fresh context to check what was written.
 * Kind 1 targets a land parcel and its buildings, and kind 4 targets a condominium unit. Rows
 * under another id are seeded alongside to show that only the addressed parcel or unit changes.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class TransferTests
    {
        private readonly LTaxApp app;
        public TransferTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task LandParcelAndItsBuildingsGetTheNewOwners()
        {
            using (var db = new DatabaseContext())
            {
                // Parcel 7002 is a control: it shares owner 1 with 7001 but is not named in the
                // request.
                db.LandOwner.AddRange(new LandOwner { lid = 7001, owner_id = 1, line_no = 1 }, new LandOwner { lid = 7001, owner_id = 2, line_no = 2 }, new LandOwner { lid = 7002, owner_id = 1, line_no = 1 });
                db.Building.AddRange(new Building { ref_lid = 7001, oid = 1 }, new Building { ref_lid = 7002, oid = 1 });
                db.SaveChanges();
            }
            var response = await app.Client().PutAsync("/api/transfer/1/7001", Api.Body(new[] { new { owner_id = 31 }, new { owner_id = 32 } }));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            using (var db = new DatabaseContext())
            {
                Assert.Equal(new[] { "31:1", "32:2" }, db.LandOwner.Where(o => o.lid == 7001).OrderBy(o => o.line_no).Select(o => o.owner_id + ":" + o.line_no));
                // Each building on the parcel takes the first listed owner, here 31.
                Assert.All(db.Building.Where(b => b.ref_lid == 7001), b => Assert.Equal(31, b.oid));
                Assert.Contains(db.LandOwner, o => o.lid == 7002 && o.owner_id == 1);
                Assert.All(db.Building.Where(b => b.ref_lid == 7002), b => Assert.Equal(1, b.oid));
            }

            // An empty list fails on the parcel's building, and the parcel keeps its owners.
            await Assert.ThrowsAsync<System.ArgumentOutOfRangeException>(() => app.Client().PutAsync("/api/transfer/1/7001", Api.Body(new object[0])));
            // A new context reads what is stored after the failed request, showing that the
            // earlier owners 31 and 32 are untouched.
            using (var db = new DatabaseContext())
                Assert.Equal(new[] { 31, 32 }, db.LandOwner.Where(o => o.lid == 7001).OrderBy(o => o.line_no).Select(o => o.owner_id));
        }

        [Fact]
        public async Task CondominiumUnitGetsTheNewOwners()
        {
            using (var db = new DatabaseContext())
            {
                db.CondoOwner.AddRange(new Condo_owner { cdr_id = 8001, owner_id = 1, line_no = 1 }, new Condo_owner { cdr_id = 8002, owner_id = 1, line_no = 1 });
                db.SaveChanges();
            }
            // Kind 4 writes to the condominium owner table, keyed by cdr_id instead of lid.
            var response = await app.Client().PutAsync("/api/transfer/4/8001", Api.Body(new[] { new { owner_id = 41 }, new { owner_id = 42 } }));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            using (var db = new DatabaseContext())
            {
                Assert.Equal(new[] { "41:1", "42:2" }, db.CondoOwner.Where(o => o.cdr_id == 8001).OrderBy(o => o.line_no).Select(o => o.owner_id + ":" + o.line_no));
                Assert.Contains(db.CondoOwner, o => o.cdr_id == 8002 && o.owner_id == 1);
            }
        }
    }
}
