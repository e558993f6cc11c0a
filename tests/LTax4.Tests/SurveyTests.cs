/*
 * Tests the survey endpoints: photo upload and GeoJSON listing, Excel imports of land prices and
 * land uses, and the parcel map read from a file in the working directory. Images and sheets are
 * built in memory and sent as multipart forms through UploadTests.Form. Lands are seeded for
 * DolTests.CurrentYear(). Every document number and file name carries the random Doc tag, so rows
 * and files left by earlier runs do not match.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Models;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>
    /// The survey jobs run with what StringTable gives for the hidden strings: the upload folder
    /// under the web root is "akb-332825293", the photo extensions are tokens such as
    /// "akb-332855962", the parcel file is "akb-332856247" in the working directory, the GeoJSON
    /// file-name attribute is "akb-332856231", and the import statuses are "akb-332856299" (found)
    /// and "akb-332856262" (not found).
    /// </summary>
    [Collection("app")]
    public class SurveyTests
    {
        private readonly LTaxApp app;
        public SurveyTests(LTaxApp app) { this.app = app; }

        /// <summary>
        /// A value from 100000 to 999998, because Next's upper bound is exclusive, e.g. "S482913".
        /// The field is static, so every test in the class shares it.
        /// </summary>
        private static readonly string Doc = "S" + new Random().Next(100000, 999999);

        /// <summary>
        /// Seeds one land with document number dn and sn "7", the value the sheets repeat in column
        /// B. SaveChanges fills in the returned lid. Rai 1, Ngan 2, Wah 50 come to 1×400 + 2×100 +
        /// 50 = 650 in the imports checked below.
        /// </summary>
        private static int AddLand(string dn, string price)
        {
            using (var db = new DatabaseContext())
            {
                var land = new Land { annual = DolTests.CurrentYear(), dn = dn, sn = "7", Rai = "1", Ngan = "2", Wah = "50", price = price };
                db.Land.Add(land);
                db.SaveChanges();
                return land.lid;
            }
        }

        /// <summary>
        /// Only A1 holds a header. Each row is written from row 2, column A, e.g. Sheet(new
        /// object[] { "d", "7", 100 }) fills A2 = "d", B2 = "7" and C2 = 100.
        /// </summary>
        private static MultipartFormDataContent Sheet(params object[][] rows)
        {
            using (var package = new ExcelPackage())
            {
                var sheet = package.Workbook.Worksheets.Add("s");
                sheet.Cells[1, 1].Value = "dn";
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 2, c + 1].Value = rows[r][c];
                // The bytes are taken before the package is disposed at the end of the using
                // block.
                return UploadTests.Form(package.GetAsByteArray(), "sheet.xlsx");
            }
        }

        [Fact]
        public async Task PhotoIsStoredUnderTheHiddenFolder()
        {
            var client = app.Client();
            var name = "P_100_5_13_7_" + Doc + ".png";
            var answer = await (await client.PostAsync("/api/survey/upload", UploadTests.Form(UploadTests.Png(4, 4), name))).Json();
            var path = (string)answer["path"];
            // The answered path is the web root, then the folder from the class summary, then the
            // uploaded name unchanged.
            Assert.Equal(Path.Combine(app.Services.GetService<IWebHostEnvironment>().WebRootPath, "akb-332825293", name), path);
            Assert.Equal(UploadTests.Png(4, 4), File.ReadAllBytes(path));
            // ".PNG" is none of the hidden extension tokens, so no survey_photo row is made.
            using (var db = new DatabaseContext())
            {
                Assert.False(db.Photo.Any(p => p.filename == name));
            }

            // A second photo of the same name, or a file that is no image, is refused with the reason.
            var again = await client.PostAsync("/api/survey/upload", UploadTests.Form(UploadTests.Png(8, 8), name));
            // The reason comes back in the path field with status 500.
            Assert.Equal(HttpStatusCode.InternalServerError, again.StatusCode);
            Assert.Equal("The file '" + path + "' already exists.", (string)(await again.Json())["path"]);
            // The file still holds the first 4×4 image, so the refused upload did not overwrite
            // it.
            Assert.Equal(UploadTests.Png(4, 4), File.ReadAllBytes(path));
            // These three bytes are no image and are sent under an .html name. The upload gives
            // 500 and leaves no file beside the photo.
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.PostAsync("/api/survey/upload", UploadTests.Form(new byte[] { 60, 98, 62 }, Doc + ".html"))).StatusCode);
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(path), Doc + ".html")));
        }

        [Fact]
        public async Task PhotosAreListedAsGeoJson()
        {
            using (var db = new DatabaseContext())
            {
                db.Photo.Add(new Photo { lat = "13.75", lng = "100.5", filename = Doc + ".jpg" });
                db.SaveChanges();
            }
            var photos = JObject.Parse(await (await app.Client().GetAsync("/api/photo/list")).Content.ReadAsStringAsync());
            // The feature is picked by the file-name attribute from the class summary. Single also
            // requires the name to be listed once.
            var feature = photos["features"].Single(f => (string)f["properties"]["akb-332856231"] == Doc + ".jpg");
            // The pair is expected as [13.75, 100.5], lat before lng, as stored.
            Assert.Equal(new[] { 13.75, 100.5 }, feature["geometry"]["coordinates"].Select(c => (double)c));
        }

        [Fact]
        public async Task LandPricesAreImported()
        {
            // The land starts with no price.
            var lid = AddLand(Doc, null);
            // Bytes that are no workbook make the import fail with 500.
            Assert.Equal(HttpStatusCode.InternalServerError, (await app.Client().PostAsync("/api/landPrice/upload/xls", UploadTests.Form(new byte[] { 1, 2, 3 }, "sheet.xlsx"))).StatusCode);
            // The second row's dn matches no land.
            var rows = await (await app.Client().PostAsync("/api/landPrice/upload/xls", Sheet(new object[] { Doc, "7", 100 }, new object[] { Doc + "x", "7", 5 }))).Json();
            // Each sheet row yields one result in sheet order, and a row with no matching land
            // gets landId 0.
            Assert.Equal(new[] { lid, 0 }, rows.Select(r => (int)r["landId"]));
            Assert.Equal(new[] { "akb-332856299", "akb-332856262" }, rows.Select(r => (string)r["status"]));
            using (var db = new DatabaseContext())
            {
                var land = db.Land.Find(lid);
                // The price is stored as the string "100", and total_price is 650 × 100 = 65000.
                Assert.Equal(("100", 65000.0), (land.price, land.total_price));
            }
        }

        [Fact]
        public async Task LandUsesAreReplacedFromTheSheet()
        {
            var lid = AddLand(Doc + "u", "10");
            // The second land has an empty price, which the import treats as no price.
            var unpriced = AddLand(Doc + "n", "");
            using (var db = new DatabaseContext())
            {
                db.Landused.Add(new Landused { lid = lid, lu_type = 3 });
                db.Landused.Add(new Landused { lid = unpriced, lu_type = 3 });
                db.SaveChanges();
            }
            // A land with no price stops the import, and no land's uses are changed.
            Assert.Equal(HttpStatusCode.InternalServerError, (await app.Client().PostAsync("/api/survey/upload/xls", Sheet(new object[] { Doc + "u", "p", "w", 5 }, new object[] { Doc + "n", "p", "w", 5 }))).StatusCode);
            using (var db = new DatabaseContext())
            {
                // Both lands still hold only type 3, so even the priced land, listed first, was
                // left unchanged.
                Assert.Equal(new int?[] { 3, 3 }, db.Landused.Where(u => u.lid == lid || u.lid == unpriced).Select(u => u.lu_type));
            }
            // The first row has two areas, 2601 and 400, in columns D and E. The second row's dn
            // matches no land.
            var rows = await (await app.Client().PostAsync("/api/survey/upload/xls", Sheet(new object[] { Doc + "u", "p", "w", 2601, 400 }, new object[] { Doc + "none", "p", "w", 5 }))).Json();
            Assert.Equal(new[] { lid, 0 }, rows.Select(r => (int)r["landId"]));
            Assert.Equal(new[] { "akb-332856299", "akb-332856262" }, rows.Select(r => (string)r["status"]));
            using (var db = new DatabaseContext())
            {
                // The old type-3 use is gone. Column D became lu_type 1 and column E lu_type 2.
                var used = db.Landused.Where(u => u.lid == lid).OrderBy(u => u.lu_type).ToList();
                Assert.Equal(new int?[] { 1, 2 }, used.Select(u => u.lu_type));
                // 2601 = 6×400 + 2×100 + 1, giving "6", "2", "1". At the land's price of 10,
                // total_price is 26010.
                Assert.Equal(("6", "2", "1", 2601.0, 26010.0), (used[0].u_r, used[0].u_y, used[0].u_w, used[0].total_wa.Value, used[0].total_price));
                // 400 comes to 1, 0 and 0, and 400 × 10 = 4000.
                Assert.Equal(("1", "0", "0", 4000.0), (used[1].u_r, used[1].u_y, used[1].u_w, used[1].total_price));
                // The unmatched row with landId 0 adds no use.
                Assert.False(db.Landused.Any(u => u.lid == 0));
            }
        }

        [Fact]
        public async Task ParcelsComeFromTheHiddenFile()
        {
            var file = Path.Combine(Directory.GetCurrentDirectory(), "akb-332856247");
            // One point feature, tagged with Doc, is written where the endpoint reads it.
            File.WriteAllText(file, "{\"type\":\"FeatureCollection\",\"features\":[{\"type\":\"Feature\",\"geometry\":{\"type\":\"Point\",\"coordinates\":[100.5,13.75]},\"properties\":{\"parcel\":\"" + Doc + "\"}}]}");
            try
            {
                var parcels = JObject.Parse(await (await app.Client().GetAsync("/api/map/parcel")).Content.ReadAsStringAsync());
                // The answer holds the written feature alone, with its parcel property intact.
                Assert.Equal(Doc, (string)parcels["features"].Single()["properties"]["parcel"]);
            }
            finally
            {
                // The file is removed even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
