/*
 * Tests the printed and exported forms: PDS1 land roll, PDS2 condo roll, PDS6 notices, PDS7 and
 * PDS8 tax sheets, the tax reduction notice, the mailing register with its Thailand Post exports,
 * and the land code and connection endpoints. Each test uses its own year (2640 to 2647), so rows
 * other tests leave in the shared database do not enter its rolls and counts. Rows are written
 * through Add, each in its own context, so generated ids are available to the rows that link to
 * them. Notice builds the standard notice most tests print. Results are read back as PDF text,
 * docx text or spreadsheet cells and compared field by field.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.report;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>The PDS1, PDS2, PDS6, PDS7 and PDS8 forms, the reduction notice and the mailing register.</summary>
    [Collection("app")]
    public class Report17Tests
    {
        private readonly LTaxApp app;
        /// <summary>
        /// xUnit creates a new instance for each test, so Seed.Office runs before every test in
        /// this class.
        /// </summary>
        public Report17Tests(LTaxApp app) { this.app = app; Seed.Office(); }

        /// <summary>
        /// Saves one row in a fresh context and returns it with its generated key filled in.
        /// Callers rely on that key (pa.pa_id, land.id) to link later rows.
        /// </summary>
        private static T Add<T>(T row) where T : class
        {
            using (var db = new DatabaseContext())
            {
                db.Add(row);
                db.SaveChanges();
                return row;
            }
        }

        /// <summary>A notice of the year for owner: a land with a building (one pds3 row), a condo room, tax 1500.</summary>
        private static int Notice(int year, int owner, string pa_no = "7")
        {
            // reduce_tax null marks a notice without a reduction. pa_date 5 March 2019 prints as
            // 2562 in the Buddhist era.
            var pa = Add(new PropertyAssessment { annual = year, owner_id = owner, pa_no = pa_no, pa_date = new DateTime(2019, 3, 5), pa_tax = 1500, net_tax = 1500, reduce_tax = null });
            // asset_price 40000 less usageReduce 1000 on the link row gives the net_asset_price
            // 39000 the PDS7 sheet prints.
            var land = Add(new PDS3_NEW { annual = year, l_owner_id = owner, b_owner_id = owner, l_first = 1, b_first = 1, mix_ratio = 100, lu_type = 1, dn = "D" + owner, total_price = 25000, asset_price = 40000 });
            var room = Add(new PDS4_NEW { annual = year, owner_id = owner, condo_name = "Sky" + owner, condo_no = "88/" + owner });
            // The link rows tie the notice (paid = pa_id) to its assets: asset_type 3 for a pds3
            // row, 4 for a pds4 room.
            Add(new PA_PDS_LIST { paid = pa.pa_id, pds_id = land.id, asset_type = 3, usageReduce = 1000, totalTax = 39, tax_rate_text = "0.1" });
            Add(new PA_PDS_LIST { paid = pa.pa_id, pds_id = room.id, asset_type = 4 });
            return pa.pa_id;
        }

        [Fact]
        public async Task Pds1LandRollIsListedPrintedAndExported()
        {
            const int year = 2640;
            var client = app.Client();
            int owner = Seed.Owner("Roll1");
            Seed.Parcel(year, owner);
            // Posted before the land roll is read. The year's roll is then expected to hold the
            // parcel's row and the building row added next.
            await client.PostAsync($"api/report/pds3/{year}", null);
            Add(new PDS3_NEW { annual = year, b_first = 1, lu_type = 1, bu_type = 7, b_area = 30, mix_ratio = 40, total_price = 100000, flag_pds7 = 0 });
            // A row with flag 1 is left off the roll, so only 2 rows come back.
            Add(new PDS3_NEW { annual = year, l_first = 1, dn = "flagged", flag = 1, flag_pds7 = 0 });
            var rows = await (await client.GetAsync($"/api/report/pds1/json/{year}")).Json();
            Assert.Equal(2, rows.Count());
            Assert.Equal(new[] { "1", "77" + owner, "1", "0", "1", "0" }, new[] { "no", "dn", "land_used_type", "rai", "yawn", "wa" }.Select(f => (string)rows[0][f]));
            Assert.Equal("1", (string)rows[1]["b_no"]);
            Assert.Equal("2", (string)rows[1]["b_used_type"]);
            // The building-only row has no land data, and its empty fields come back as null.
            Assert.Null((string)rows[1]["no"]);
            Assert.Null((string)rows[1]["b_area"]);
            Assert.Null((string)rows[1]["rai"]);
            Assert.Contains("dn: 77" + owner, await (await client.GetAsync($"/api/report/pds1/pdf/{year}")).PdfText());
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync($"/api/report/pds1/pdf/{year}")).StatusCode);
            var cells = await (await client.GetAsync($"/api/report/pds1/xls/{year}")).Cells();
            // One header row plus the two roll rows. Columns are located by header name.
            Assert.Equal(3, cells.Count);
            Assert.Equal("77" + owner, cells[1][cells[0].IndexOf("dn")]);
        }

        [Fact]
        public async Task Pds2CondoRollIsListedPrintedAndExported()
        {
            const int year = 2641;
            var client = app.Client();
            Add(new PDS4_NEW { annual = year, condo_name = "Tower", condo_no = "5/1", total_tax = 12 });
            // A condo row with flag_pds2 1 is left out of both the JSON and the PDF.
            Add(new PDS4_NEW { annual = year, condo_name = "Printed", flag_pds2 = 1 });
            var row = (await (await client.GetAsync($"/api/report/pds2/json/{year}")).Json()).Single();
            Assert.Equal("Tower", (string)row["condo_name"]);
            Assert.Equal(new General().getMunicipalLong(), (string)row["org_name"]);
            // The temp file count must be the same after the PDF is made, so the endpoint leaves
            // no files in wwwroot/temp.
            int temps = Directory.GetFiles("wwwroot/temp").Length;
            var pdf = await (await client.GetAsync($"/api/report/pds2/pdf/{year}")).PdfText();
            Assert.Contains("condo_no: 5/1", pdf);
            Assert.Equal(temps, Directory.GetFiles("wwwroot/temp").Length);
            Assert.DoesNotContain("Printed", pdf);
            var cells = await (await client.GetAsync($"/api/report/pds2/xls/{year}")).Cells();
            Assert.Equal("Tower", cells[1][cells[0].IndexOf("condo_name")]);
        }

        [Fact]
        public async Task Pds6NoticesAreFilledSearchedAndPrinted()
        {
            const int year = 2642;
            var client = app.Client();
            int owner = Seed.Owner("Notice");
            int pa = Notice(year, owner);

            // The notice counts the land and the building (pds3 rows) and the condo room (pds4 rows).
            var form = Output.DocxText(await (await client.GetAsync($"/api/report/pds6/pdf/{pa}")).Content.ReadAsByteArrayAsync());
            // The three 1s count the land, the building and the condo room that Notice links.
            // 7/2642 is pa_no over the year, and 1500 appears both in words and as 1,500.
            Assert.Equal("นายNotice ใจดี\nเมื่อวันที่ 05 เดือน มีนาคม พ.ศ. 2562\n" + new General().getMunicipal()
                + "\nหนึ่งพันห้าร้อยบาทถ้วน\n1\n1\n1\n12 หมู่ 3 ถนน Main\n\nต.(แขวง) \nอ.(เขต) \nจ.(จังหวัด) \n96120\n7/2642\n\n1,500", form);
            var word = Output.DocxText(await (await client.GetAsync($"/api/report/pds6/doc/{pa}")).Content.ReadAsByteArrayAsync());
            Assert.StartsWith("นายNotice ใจดี\n05 มีนาคม พ.ศ. 2562\n1\n1\n1\n1,500.00\nหนึ่งพันห้าร้อยบาทถ้วน\n", word);
            // The doc form ends with pa_no and year on separate lines, followed by the notice id.
            Assert.EndsWith("\n12 ม.3 ถ.Main\nตำบล\nอำเภอ\nจังหวัด\n96120\n7\n2642\n" + pa, word);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/report/pds6/pdf/987654")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/report/pds6/doc/987654")).StatusCode);

            int other = Seed.Owner("Second");
            // A null pa_no gives the second notice an empty line where the number would be, as the
            // check for "\n96120\n\n2642" below expects.
            int second = Notice(year, other, null);
            using (var db = new DatabaseContext())
                db.Database.ExecuteSqlRaw("UPDATE owner SET soi = 'Lane' WHERE owner_id = {0}", other);
            var batch = Output.DocxText(await (await client.GetAsync($"api/report/pds6/year/{year}/take/10/skip/0")).Content.ReadAsByteArrayAsync());
            Assert.Contains("นายNotice ใจดี\n05 มีนาคม 2562\n1\n1\n1\n1,500.00\n", batch);
            Assert.Contains("\n12 หมู่ที่ 3 ถนนMain\n", batch);
            Assert.Contains("\n12 หมู่ที่ 3 ตรอก/ซอยLane ถนนMain\n", batch);
            Assert.Contains("นายSecond ใจดี", batch);
            Assert.Contains("\n96120\n7\n2642", batch);
            Assert.Contains("\n96120\n\n2642", batch);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync($"api/report/pds6/year/{year}/take/10/skip/0")).StatusCode);

            var all = await (await client.GetAsync($"/api/report/pds6/pdf/all/{year}")).PdfText();
            Assert.Contains("name: นายSecond ใจดี", all);
            Assert.Contains("rec_no: เลขที่ใบเสร็จ 7", all);
            // Both notices of the year are in the combined PDF, each with one condo room, so
            // no_condo: 1 appears twice.
            Assert.Equal(2, Regex.Matches(all, "no_condo: 1").Count);

            var byMoo = await (await client.GetAsync($"/api/report/pds6/json/search/moo/{year}/3")).Json();
            Assert.Equal(new[] { "นายNotice ใจดี", "นายSecond ใจดี" }, byMoo.Select(n => (string)n["name"]).OrderBy(n => n));
            // Each endpoint formats the date its own way: this search writes it with an approval
            // prefix, and the text search below writes the day without a leading zero.
            Assert.Equal("ขออนุมัติ  ณ  วันที่  05 มีนาคม  ปี  2562", (string)byMoo[0]["rec_date"]);
            Assert.Equal("1", (string)byMoo[0]["no_building"]);
            // Both seeded owners are in moo 3, so searching moo 4 returns nothing.
            Assert.Empty(await (await client.GetAsync($"/api/report/pds6/json/search/moo/{year}/4")).Json());
            // The text Not matches only the first owner's name, so Single holds.
            var byText = (await (await client.GetAsync($"/api/report/pds6/json/search/txt/{year}/Not")).Json()).Single();
            Assert.Equal(pa, (int)byText["pa_id"]);
            Assert.Equal("วันที่ 5 มีนาคม พ.ศ. 2562", (string)byText["rec_date"]);
            Assert.Equal("1", (string)byText["no_condo"]);
        }

        [Fact]
        public async Task Pds7TaxSheetIsPrintedExportedAndMerged()
        {
            const int year = 2643;
            var client = app.Client();
            int owner = Seed.Owner("Sheet");
            int pa = Notice(year, owner);
            var pdf = await (await client.GetAsync($"/api/report/pds7/pdf/{year}/{pa}/{owner}")).PdfText();
            Assert.Contains("net_asset_price: 39000", pdf);
            Assert.Contains("b_order: 1", pdf);
            var cells = await (await client.GetAsync($"/api/report/pds7/xls/{year}/{pa}/{owner}")).Cells();
            // Header plus the single land row. The condo room is not on this sheet.
            Assert.Equal(2, cells.Count);
            Assert.Equal("39", cells[1][cells[0].IndexOf("total_tax")]);

            // A mixed use whose land use has no first row on the notice, and the owner's building
            // on another's land at a 40 % share of 10 m² at 1,000 less 10 %.
            var mixed = Add(new PDS3_NEW { annual = year, l_owner_id = owner, b_owner_id = owner, luid = 5, mix_ratio = 50, lu_type = 3, bu_type = 6, net_price_by_ratio = 8000 });
            // A 40 % share of 10 m² at 1,000 per m² less 10 % depreciation: 10 × 1000 = 10000,
            // less 10 % is 9000, and 40 % of that is 3600.
            var share = Add(new PDS3_NEW { annual = year, l_owner_id = 987654, b_owner_id = owner, b_first = 1, mix_ratio = 40, b_area = 10, price_per_meter = 1000, depreciation_rate = 10 });
            foreach (var row in new[] { mixed, share })
                Add(new PA_PDS_LIST { paid = pa, pds_id = row.id, asset_type = 3 });
            cells = await (await client.GetAsync($"/api/report/pds7/xls/{year}/{pa}/{owner}")).Cells();
            // 3600 from the share row, 40000 from the notice's land and 8000 from the mixed row's
            // net_price_by_ratio. Sorted as text, so 40000 comes before 8000.
            Assert.Equal(new[] { "3600", "40000", "8000" }, cells.Skip(1).Select(r => r[cells[0].IndexOf("asset_price")]).OrderBy(v => v));

            // A second owner's notice in the same year makes the merged page hold two sheets.
            Notice(year, Seed.Owner("Other"));
            var merged = await (await client.GetAsync($"api/report/pds7/year/{year}/take/10/skip/0")).PdfText();
            Assert.Equal(2, Regex.Matches(merged, "PDS7Report").Count);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync($"api/report/pds7/year/{year}/take/10/skip/0")).StatusCode);
        }

        [Fact]
        public async Task Pds8CondoOwnerSheetIsPrintedExportedAndMerged()
        {
            const int year = 2644;
            var client = app.Client();
            int owner = Seed.Owner("Room");
            Notice(year, owner);
            var pdf = await (await client.GetAsync($"/api/report/pds8/pdf/{year}/{owner}")).PdfText();
            // The given name and the surname print in separate fields.
            Assert.Contains("owner_name: Room", pdf);
            Assert.Contains("owner_name_sfx: ใจดี", pdf);
            Assert.Contains("zip_code: 96120", pdf);
            var cells = await (await client.GetAsync($"/api/report/pds8/xls/{year}/{owner}")).Cells();
            // Only the house number goes in owner_addr. The room number comes from the Notice
            // room, 88/{owner}.
            Assert.Equal("12", cells[1][cells[0].IndexOf("owner_addr")]);
            Assert.Equal("88/" + owner, cells[1][cells[0].IndexOf("condo_no")]);

            Notice(year, Seed.Owner("Other"));
            var merged = await (await client.GetAsync($"api/report/pds8/year/{year}/take/10/skip/0")).PdfText();
            Assert.Equal(2, Regex.Matches(merged, "PDS8Report").Count);
            Assert.Contains("condo_name: Sky" + owner, merged);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync($"api/report/pds8/year/{year}/take/10/skip/0")).StatusCode);
        }

        [Fact]
        public async Task ReductionNoticeIsFilledAndPaged()
        {
            const int year = 2645;
            var client = app.Client();
            int owner = Seed.Owner("Reduce");
            // A notice with a reduction: 1000 tax less 300 reduced gives the 700 printed after the
            // two 300.00 lines, and old_tax prints as stored, without decimals.
            var pa = Add(new PropertyAssessment { annual = year, owner_id = owner, pa_tax = 1000, reduce_tax = 300, old_tax = "500", reduce_tax_law = 50, net_tax = 250 });
            var doc = Output.DocxText(await (await client.GetAsync($"api/report/extra/{pa.pa_id}")).Content.ReadAsByteArrayAsync());
            Assert.Equal("1,000.00\n300.00\n300.00\n700.00\n500\n50\n250.00\n200.00\n\n\nนายReduce ใจดี", doc);
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/report/extra/987654")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync($"api/report/extra/{pa.pa_id}")).StatusCode);

            // A notice without a reduction leaves those fields blank on the page and shows 800
            // twice.
            Add(new PropertyAssessment { annual = year, owner_id = owner, pa_tax = 800, reduce_tax = null, net_tax = 800 });
            var page = Output.DocxText(await (await client.GetAsync($"api/report/extra/year/{year}/take/10/skip/0")).Content.ReadAsByteArrayAsync());
            // The page's format "#,##0.--" drops the decimal point: no digit follows it.
            Assert.StartsWith("1,000--\n300--\n300--\n700--\n500\n50\n250--\n200--\n\n\nนายReduce ใจดี\n\n800--\n\n\n\n\n\n800--\n", page);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync($"api/report/extra/year/{year}/take/10/skip/0")).StatusCode);
        }

        [Fact]
        public async Task MailingRegisterListsMarksAndExportsForThailandPost()
        {
            const int year = 2646;
            // uid 5 is recorded as create_by on the sent rows checked below.
            var client = app.Client(uid: 5);
            int owner = Seed.Owner("Mail");
            int waiting = Seed.Owner("Wait");
            Notice(year, owner);
            // An extra land row carrying flag 1 and remark "flag" for the same owner.
            Add(new PDS3_NEW { annual = year, l_owner_id = owner, lid = 31, dn = "D2", sn = "S2", no = -1, bid = -1, b_order = 2, remark = "flag", flag = 1 });
            foreach (var oid in new[] { owner, waiting })
                Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"api/extra/addo2pds/{year}/{oid}", null)).StatusCode);
            async Task<int[]> Listed(int type) => (await (await client.GetAsync($"api/extra/listSentPDS/{year}/{type}")).Json()).Select(o => (int)o["owner_id"]).Where(o => o == owner || o == waiting).ToArray();
            // Type 0 lists the owners still waiting. Only this test's two owners are kept, since
            // other tests may add their own.
            Assert.Equal(new[] { owner, waiting }, await Listed(0));

            // Marks the listed owners as sent by way 3. The unknown owner 987654 does not make the
            // request fail.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"api/extra/sentID/{year}/3", Api.Body(new[] { new { oid = owner }, new { oid = 987654 } }))).StatusCode);
            int no;
            using (var db = new DatabaseContext())
            {
                var sent = db.PDS_M.Single(p => p.annual == year && p.owner_id == owner);
                Assert.Equal((1, 3, 5), (sent.sent_status, sent.sent_way, sent.create_by));
                // The new sent_no is the highest for this year and way 3, so the batch number goes
                // up with each send.
                Assert.Equal(db.PDS_M.Where(p => p.annual == year && p.sent_way == 3).Max(p => p.sent_no), no = sent.sent_no);
            }
            Assert.Equal(new[] { waiting }, await Listed(0));
            // Listing by a batch number gives only that batch's owners, while 999999999, which is
            // no batch, is expected to list both owners.
            Assert.Equal(new[] { owner }, await Listed(no));
            Assert.Equal(new[] { owner, waiting }, await Listed(999999999));
            Assert.Contains(no, (await (await client.GetAsync($"api/extra/sentPDS/{year}")).Json()).Select(n => (int)n["no"]));
            // An owner with a parcel and a room this year, sent by post next year only.
            int later = Seed.Owner("Later");
            // This owner has a parcel and a room this year but is sent only in year + 1, so it
            // must stay out of this year's Thailand Post exports.
            Add(new PDS3_NEW { annual = year, l_owner_id = later, dn = "L" + later });
            Add(new PDS4_NEW { annual = year, owner_id = later, condo_no = "L" + later });
            foreach (var n in new[] { no, no + 1 })
                Add(new PDS_M { annual = year + 1, owner_id = later, sent_status = 1, sent_way = 3, sent_no = n });
            var post = (await (await client.GetAsync($"api/extra/sentThailandPost/{year}")).Json()).Select(n => (int)n);
            Assert.Contains(no, post);
            // Batch numbers come from this year's sent rows only: no + 1 exists only for next year
            // and is left out.
            Assert.DoesNotContain(no + 1, post);
            foreach (var url in new[] { $"api/extra/sentThailandPost/{year}", $"api/extra/sentThailandPostData/{year}/{no}", $"api/extra/pds4/sentThailandPostData/{year}" })
                Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync(url)).StatusCode);

            var csv = await (await client.GetAsync($"api/extra/sentThailandPostData/{year}/{no}")).Content.ReadAsStringAsync();
            // The CSV starts with a byte order mark and uses CRLF line ends and '|' between
            // columns. Columns are found by header name.
            var lines = csv.Trim('\uFEFF').Split("\r\n");
            var header = lines[0].Split('|').ToList();
            var land = lines.Single(l => l.StartsWith(owner + "|")).Split('|');
            Assert.Equal("นายMail ใจดี", land[header.IndexOf("เจ้าของที่ดิน/ผู้ครอบครอบที่ดิน")]);
            Assert.Equal("หมู่ที่ 3", land[header.IndexOf("Send to หมู่ที่")]);
            Assert.Equal("D" + owner, land[header.IndexOf("เลขที่เอกสารสิทธิ์")]);
            // The header has two ตำบล/แขวง columns, so looking up that name with IndexOf would
            // only ever find the first.
            Assert.Equal(2, header.Count(h => h == "ตำบล/แขวง"));
            Assert.DoesNotContain(lines, l => l.StartsWith(later + "|"));

            var rooms = Output.Cells(await (await client.GetAsync($"api/extra/pds4/sentThailandPostData/{year}")).Content.ReadAsByteArrayAsync());
            var room = rooms.Single(r => r[rooms[0].IndexOf("owner id")] == owner.ToString());
            Assert.Equal("88/" + owner, room[rooms[0].IndexOf("room no")]);
            // road soi joins soi and road. With no soi it keeps a leading space before the road
            // part.
            Assert.Equal(" ถนน Main", room[rooms[0].IndexOf("road soi")]);
            Assert.DoesNotContain(rooms, r => r[rooms[0].IndexOf("owner id")] == later.ToString());
        }

        [Fact]
        public async Task LandCodesAreRewrittenUnchangedAndTheConnectionIsChecked()
        {
            var client = app.Client();
            int lid = Seed.Parcel(2647, Seed.Owner("Code"));
            string Stored()
            {
                using (var db = new DatabaseContext())
                    return db.Database.SqlQueryRaw<string>("SELECT CONCAT(parcel_code, '|', dn) AS Value FROM land WHERE lid = {0}", lid).Single();
            }
            var before = Stored();
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/extra/encode")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/extra/decode")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync("api/extra/decode")).StatusCode);
            // encode followed by decode must leave the stored parcel_code and dn unchanged.
            Assert.Equal(before, Stored());
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("api/extra/bCal")).StatusCode);
            // Without a config.json, the connection endpoint answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/getConnection")).StatusCode);
            // With a connection string in config.json beside the settings, the connection is there.
            var config = Path.Combine(Directory.GetParent(Directory.GetParent(AppContext.BaseDirectory).FullName).FullName, "config.json");
            // Written two directories above the test binaries and removed in finally, so later
            // tests run again without a config file.
            File.WriteAllText(config, "{\"ConnectionStrings\":{\"DefaultConnection\":\"server=127.0.0.1\"}}");
            try { Assert.Equal(200, (int)(await (await client.GetAsync("api/getConnection")).Json())["annual"]); }
            finally { File.Delete(config); }
        }
    }
}
