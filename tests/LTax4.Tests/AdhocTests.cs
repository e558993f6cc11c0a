/*
 * Checks two maintenance endpoints against rows written straight into the database. autoPDS8 must
 * assess each condo owner's notices, and upa must rebuild one assessment's links and total. Each
 * test seeds through a DatabaseContext it disposes before calling the shared app, then opens a new
 * context, so the asserts read what the endpoint saved and not entities still tracked from
 * seeding.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.report;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class AdhocTests
    {
        private readonly LTaxApp app;
        public AdhocTests(LTaxApp app) { this.app = app; }

        /// <summary>A condo room of the owner with its 2563 notice row; the owner link's own key is not the room's.</summary>
        private static (int room, int pds) Room(DatabaseContext db, int owner, int usedType, double price, double tax)
        {
            var room = new Cd_room { annual = 2563, total_area = 40, total_price = price };
            db.CondoRoom.Add(room);
            // Saving here fills room.cdrid, which both the owner link and the notice below refer
            // to.
            db.SaveChanges();
            db.CondoOwner.Add(new Condo_owner { cdroid = room.cdrid + 5000, cdr_id = room.cdrid, owner_id = owner, line_no = 1 });
            var pds = new PDS4_NEW { annual = 2563, owner_id = owner, ref_cdr_id = room.cdrid, used_type = usedType, total_tax = tax };
            db.PDS4_NEW.Add(pds);
            // The second save fills pds.id, which the caller uses to find the notice again.
            db.SaveChanges();
            return (room.cdrid, pds.id);
        }

        [Fact]
        public async Task AutoPds8AssessesEachCondoOwner()
        {
            int pds, home;
            using (var db = new DatabaseContext())
            {
                // Owner 8801 gets a room of used_type 3 worth 1,000,000, and owner 8803 a home of
                // used_type 2 worth 60,000,000. Both notices start with no tax.
                pds = Room(db, 8801, 3, 1000000, 0).pds;
                home = Room(db, 8803, 2, 60000000, 0).pds;
            }
            Assert.Equal(HttpStatusCode.OK, (await app.CreateClient().PostAsync("/adhoc/autoPDS8", null)).StatusCode);

            using (var db = new DatabaseContext())
            {
                var pa = db.PA.Single(p => p.owner_id == 8801);
                // At the 0.30% rate checked below, 1,000,000 gives 3,000, of which 2,700 is
                // expected as reduced, leaving 300 net.
                Assert.Equal((2563, 3000d, 300d, 2700d), (pa.annual, pa.pa_tax, pa.net_tax, (double)pa.reduce_tax));
                var link = db.PA_PDS_LIST.Single(l => l.paid == pa.pa_id);
                Assert.Equal((pds, 4, 3000d, "0.30%"), (link.pds_id, link.asset_type, link.totalTax, link.tax_rate_text));
                var notice = db.PDS4_NEW.Find(pds);
                // The endpoint writes the room's 40 m² area, the tax and the 1,000,000 net price
                // back onto the notice.
                Assert.Equal((40d, 3000d, 1000000d), ((double)notice.total_area, (double)notice.total_tax, (double)notice.net_price));
                // A home of 60,000,000 is taxed on what is above 50,000,000.
                var house = db.PA.Single(p => p.owner_id == 8803);
                Assert.Equal((3000d, 3000d), (Math.Round(house.pa_tax, 2), Math.Round(house.net_tax, 2)));
                notice = db.PDS4_NEW.Find(home);
                // 60,000,000 less the 50,000,000 reduce leaves 10,000,000, on which 3,000 is
                // expected. Rounding to two places absorbs floating error.
                Assert.Equal((50000000d, 3000d), ((double)notice.reduce, Math.Round((double)notice.total_tax, 2)));
            }
        }

        [Fact]
        public async Task UpaRelinksTheOwnersNoticesAndSumsTheirTax()
        {
            int pa, pds, home;
            using (var db = new DatabaseContext())
            {
                // The room notice already carries 120 tax; the home starts at none.
                int roomNotice = Room(db, 8802, 3, 2000000, 120).pds;
                home = Room(db, 8802, 2, 60000000, 0).pds;
                // A land row of the owner with the room row's id, as on a new database.
                pds = Math.Max(db.PDS3_NEW.Max(p => p.id), db.PDS4_NEW.Max(p => p.id)) + 1;
                // The room notice is renumbered to the new id with raw SQL, so a land row can then
                // be inserted under the same id.
                db.Database.ExecuteSqlRaw("UPDATE pds4 SET id = {0} WHERE id = {1}", pds, roomNotice);
                db.PDS3_NEW.Add(new PDS3_NEW { id = pds, annual = 2563, l_owner_id = 8802, b_owner_id = 8802, total_tax = 600 });
                var assessment = new PropertyAssessment { annual = 2563, owner_id = 8802 };
                db.PA.Add(assessment);
                db.SaveChanges();
                pa = assessment.pa_id;
                // This link points at a notice id that was never seeded, and the expected list
                // below no longer has it.
                db.PA_PDS_LIST.Add(new PA_PDS_LIST { paid = pa, pds_id = 999999, asset_type = 3 });
                db.SaveChanges();
            }
            // Two runs must give the same links and total, so repeating upa must not add links or
            // tax again.
            for (int run = 0; run < 2; run++)
                Assert.Equal(HttpStatusCode.OK, (await app.CreateClient().GetAsync("/adhoc/upa/" + pa + "/8802")).StatusCode);

            using (var db = new DatabaseContext())
            {
                var links = db.PA_PDS_LIST.Where(l => l.paid == pa).OrderBy(l => l.asset_type).ThenBy(l => l.pds_id).ToList();
                // The shared id is linked twice, as asset_type 3 for the land row and 4 for the
                // room row, and the home is linked as 4.
                Assert.Equal(new[] { (pds, 3), (home, 4), (pds, 4) }, links.Select(l => (l.pds_id, l.asset_type)));
                // 3,720 is the land row's 600 plus the room's 120 plus the home's 3,000.
                Assert.Equal(3720d, Math.Round(db.PA.Find(pa).pa_tax, 2));
                Assert.Equal(50000000d, db.PDS4_NEW.Find(home).reduce);
                Assert.Equal(40d, db.PDS4_NEW.Find(pds).total_area);
            }
        }
    }
}
