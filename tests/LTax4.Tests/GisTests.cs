/*
 * Drives the GIS client endpoints through an in-process client of the shared app fixture. Each
 * test seeds rows with a fresh DatabaseContext for the year from DolTests.CurrentYear. It then
 * calls the endpoints in the order a client would, logging in before using the token and syncing
 * codes before looking them up. Afterwards it reads the database again to confirm what each
 * endpoint wrote. Deed numbers and parcel codes differ per test, so lookups by them pick out only
 * the rows that test seeded.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>The API of the GIS desktop client (LTaxGISController).</summary>
    [Collection("app")]
    public class GisTests
    {
        private readonly LTaxApp app;
        public GisTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task LoginGivesATokenTheApiTakes()
        {
            using (var db = new DatabaseContext())
            {
                db.user_table.Add(new User_table { username = "gis", pass_word = "secret", role = 100, u_status = 0 });
                db.SaveChanges();
            }
            var client = app.CreateClient();
            // A wrong password gets 401, so a client can tell a refused login by status alone.
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.PostAsync("/api/LTaxGIS/login", Api.Body(new { username = "gis", password = "wrong" }))).StatusCode);
            var user = await (await client.PostAsync("/api/LTaxGIS/login", Api.Body(new { username = "gis", password = "secret" }))).Json();
            // The returned user must not carry the password back; the cast gives null whether the
            // field is absent or JSON null.
            Assert.Null((string)user["pass_word"]);

            // The token from the login body goes out as a Bearer header, and a 200 from a DOL
            // endpoint shows the API accepts it.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)user["token"]);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/api/dol/parcelInfo")).StatusCode);
        }

        [Fact]
        public async Task ParcelCodesAreSyncedByDeedNumber()
        {
            int year = DolTests.CurrentYear();
            using (var db = new DatabaseContext())
            {
                // The land is seeded without a parcel_code, which is what puts it on the noParcel
                // list checked next.
                db.Land.Add(new Land { annual = year, dn = "PC-1", l_type = "1", flag = 0 });
                db.SaveChanges();
            }
            var client = app.CreateClient();
            Assert.Contains(await (await client.GetAsync("/api/lands/check/noParcel")).Json(), l => (string)l["dn"] == "PC-1");

            // The second entry names a deed number with no land, yet the call still answers 200,
            // so unmatched entries are passed over rather than failing the batch.
            var sync = await client.PutAsync("/api/LTaxGIS/update/pc", Api.Body(new[] { new { dn = "PC-1", parcel_code = "01A01001" }, new { dn = "PC-none", parcel_code = "01A01002" } }));
            Assert.Equal(HttpStatusCode.OK, sync.StatusCode);
            // Once its code is set the land leaves the noParcel list, and the stored row holds the
            // code sent for its dn.
            Assert.DoesNotContain(await (await client.GetAsync("/api/lands/check/noParcel")).Json(), l => (string)l["dn"] == "PC-1");
            using (var db = new DatabaseContext())
            {
                Assert.Equal("01A01001", db.Land.Single(l => l.dn == "PC-1").parcel_code);
            }

            // The same parcelInfo endpoint answers CSV when the Accept header asks for text/csv.
            var request = new HttpRequestMessage(HttpMethod.Get, "/api/LTaxGIS/parcelInfo/0");
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("text/csv"));
            var csv = await client.SendAsync(request);
            Assert.Equal("text/csv", csv.Content.Headers.ContentType.MediaType);
            // Splitting on both CRLF and LF accepts either line ending, and RemoveEmptyEntries
            // drops the blank entry a trailing newline would leave.
            var lines = (await csv.Content.ReadAsStringAsync()).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("pc_code,dn,l_type,tb_f", lines[0]);
            // Rows follow the header order: parcel code, deed number, land type, then tb_f, which
            // is LTAX for this land.
            Assert.Contains("01A01001,PC-1,1,LTAX", lines);
        }

        [Fact]
        public async Task UploadKeepsTheFileInItsFolder()
        {
            var client = app.CreateClient();
            var form = new MultipartFormDataContent();
            // A fresh GUID in the content means the file read back can only match if this run
            // wrote it, not an older upload with the same name.
            string content = "sqlite " + Guid.NewGuid();
            form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(content)), "file", "gis-upload.sqlite");
            Assert.Equal(200, (int)(await (await client.PostAsync("/api/LTaxGIS/upload", form)).Json())["status"]);
            // The file is kept under upFilesGIS in the process working directory, under the
            // client's own file name.
            Assert.Equal(content, File.ReadAllText(Path.Combine(Environment.CurrentDirectory, "upFilesGIS", "gis-upload.sqlite")));

            var empty = new MultipartFormDataContent();
            empty.Add(new ByteArrayContent(new byte[0]), "file", "gis-empty.sqlite");
            // A file part with no bytes is refused with 400, while a form with no file part at all
            // gets 500.
            Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/LTaxGIS/upload", empty)).StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsync("/api/LTaxGIS/upload", new MultipartFormDataContent())).StatusCode);
        }

        [Fact]
        public async Task MapExtentIsSavedForTheCurrentYear()
        {
            int year = DolTests.CurrentYear();
            var client = app.CreateClient();
            var extent = new { xmin = 100.5, ymin = 6.25, xmax = 101.5, ymax = 7 };
            using (var db = new DatabaseContext())
            {
                // All extent rows are cleared first so the next POST finds none; saving needs an
                // existing extent row and answers 400 without one.
                db.DocumentConfig.RemoveRange(db.DocumentConfig.Where(c => c.lt_desc == "extent"));
                db.SaveChanges();
                Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync("/api/LTaxGIS/extent", Api.Body(extent))).StatusCode);
                // Here annual is stored as a string, unlike Land.annual; the placeholder lt_val is
                // replaced by the next POST.
                db.DocumentConfig.Add(new DocumentConfig { annual = year.ToString(), lt_desc = "extent", lt_val = "0,0,0,0" });
                db.SaveChanges();
            }
            // The answer is the plain text SAVED, not JSON. The GET returns the four bounds joined
            // in xmin, ymin, xmax, ymax order, with 7 coming back as 7 and no decimal part added.
            Assert.Equal("SAVED", await (await client.PostAsync("/api/LTaxGIS/extent", Api.Body(extent))).Content.ReadAsStringAsync());
            Assert.Equal("100.5,6.25,101.5,7", (string)(await (await client.GetAsync("/api/LTaxGIS/extent")).Json())["extent"]);
        }

        [Fact]
        public async Task PriceUpdateSetsTheTotalFromTheArea()
        {
            int year = DolTests.CurrentYear();
            using (var db = new DatabaseContext())
            {
                // Area is 1 rai, 1 ngan, 10 square wah; at 400 wah per rai and 100 per ngan that
                // is 400 + 100 + 10 = 510 wah.
                db.Land.Add(new Land { annual = year, dn = "PR-1", parcel_code = "02B02001", flag = 0, Rai = "1", Ngan = "1", Wah = "10" });
                db.SaveChanges();
            }
            // The unknown parcel code in the second entry is passed over and the request still
            // succeeds.
            var response = await app.CreateClient().PostAsync("/api/LTaxGIS/updateParcelPrice", Api.Body(new[] { new { parcel_code = "02B02001", price = "200" }, new { parcel_code = "02B0none", price = "1" } }));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            using (var db = new DatabaseContext())
            {
                var land = db.Land.Single(l => l.dn == "PR-1");
                // total_price is area times price: 510 × 200 = 102000. Price keeps the string
                // sent, and modify_at is stamped on the change.
                Assert.Equal(("200", 102000.0), (land.price, land.total_price.Value));
                Assert.NotNull(land.modify_at);
            }
        }

        [Fact]
        public async Task LandInfoSearchGathersTheParcelWithItsOwners()
        {
            int year = DolTests.CurrentYear();
            using (var db = new DatabaseContext())
            {
                // This district row lets tambon_id 960301 on the land resolve to the district name
                // in the answer.
                db.Districts.Add(new Districts { province_code = "96", province = "นราธิวาส", amphoe_code = "9603", amphoe = "บาเจาะ", district_code = "960301", district = "บาเจาะ" });
                // Area 2-0-5 gives 2 × 400 + 0 + 5 = 805 square wah, reported as area 805 and size
                // "2-0-5". The fields rw, ln and sn come back joined as rows "5136-77-901", and
                // l_type CH maps to the type_land_desc asserted below.
                var land = new Land { annual = year, dn = "LI-1", parcel_code = "03C03001", l_type = "CH", flag = 0, Rai = "2", Ngan = "0", Wah = "5",
                    rw = "5136", ln = "77", sn = "901", tambon_id = "960301", road = "เพชรเกษม", price = "10", notes = "มุม" };
                var owner = new Owner { o_type = 1, prefix = "นาย", fname = "ดาวูด", lname = "มะแซ" };
                db.Land.Add(land);
                db.Owner.Add(owner);
                // SaveChanges here fills land.lid and owner.owner_id, which the LandOwner rows
                // below need.
                db.SaveChanges();
                // A second parcel shares the owner, yet the found parcel's owners list holds only
                // the LI-1 entry, so owners are limited to the searched parcel.
                var other = new Land { annual = year, dn = "LI-0", parcel_code = "03C03000", flag = 0 };
                db.Land.Add(other);
                db.SaveChanges();
                db.LandOwner.AddRange(new LandOwner { lid = land.lid, owner_id = owner.owner_id, line_no = 1 }, new LandOwner { lid = other.lid, owner_id = owner.owner_id, line_no = 1 });
                // One guild row and one well row are seeded for LI-1, and groundpath is expected
                // to hold one entry; the water supply's power value comes back in watersources.
                db.GuildView.Add(new GuildView { annual = year, flag = 0, dn = "LI-1" });
                db.WellView.Add(new WellView { annual = year, flag = 0, dn = "LI-1" });
                db.WaterSupply.Add(new WaterSupply { dn = "LI-1", power = "2HP" });
                db.SaveChanges();
            }
            var client = app.CreateClient();
            // The GET form takes pc and annual as query parameters and answers an array. Its oname
            // is the prefix and first name joined directly, then a space and the last name.
            var found = (await (await client.GetAsync("/api/LTaxGIS/landinfo/search?pc=03C03001&annual=" + year)).Json()).Single();
            Assert.Equal(("LI-1", "5136", "นายดาวูด มะแซ", "บาเจาะ", 805.0, "2-0-5", "5136-77-901", "โฉนด", "มุม"),
                ((string)found["dn"], (string)found["rt"], (string)found["oname"], (string)found["district"], (double)found["area"],
                 (string)found["size"], (string)found["rows"], (string)found["type_land_desc"], (string)found["noted"]));
            Assert.Equal("LI-1", (string)found["owners"].Single()["dn"]);
            Assert.Single(found["groundpath"]);

            // The POST form takes the same fields as a JSON body and also carries watersources and
            // each owner's nm_in_land, which is 1 for the single owner line.
            var posted = (await (await client.PostAsync("/api/LTaxGIS/landinfo/search", Api.Body(new { pc = "03C03001", annual = year }))).Json()).Single();
            Assert.Equal(("นายดาวูด มะแซ", 1), ((string)posted["owners"].Single()["oname"], (int)posted["owners"].Single()["nm_in_land"]));
            Assert.Equal("2HP", (string)posted["watersources"].Single());
            // An unknown parcel code gives an empty array, not 404.
            Assert.Empty(await (await client.GetAsync("/api/LTaxGIS/landinfo/search?pc=03C0none&annual=" + year)).Json());
        }
    }
}
