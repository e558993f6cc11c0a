/*
 * Integration tests that call the report, roll, land-check and signboard endpoints of the running
 * app over HTTP and check what comes back or what gets written to disk. Output turns response
 * bodies and written files into plain text or cell grids: PDF text through the fonts' ToUnicode
 * ranges, the first xlsx sheet as rows, and docx text by paragraph. Seed writes owners, parcels
 * and the office straight through DatabaseContext, and reads roll rows back the same way. Each
 * test uses its own year, so one test's batches and year-scoped lists stay apart from another's.
 * Seed.Office runs before each test so that notices can find a municipal office and its district.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using iTextSharp.text.pdf;
using LTax4.Models;
using LTax4.Models.report;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>Reads what the report jobs hand back: PDF text, xlsx cells, docx text.</summary>
    public static class Output
    {
        /// <summary>The text of the pages, decoded through the fonts' ToUnicode maps.</summary>
        public static string PdfText(byte[] pdf)
        {
            // The PdfReader is used twice: once to collect glyph maps from every object, then to
            // read each page's content stream.
            var reader = new PdfReader(pdf);
            // Maps a two-byte glyph code to the character it prints as; text is decoded through
            // this map rather than through any font program.
            var glyphs = new Dictionary<int, string>();
            // Object 0 of a PDF cross-reference table is always the free-list head, so the scan
            // starts at 1 and visits every other object number.
            for (int i = 1; i < reader.XrefSize; i++)
            {
                // Only streams can hold a CMap. Other objects, and missing ones that come back as
                // null, fail the pattern and are skipped.
                if (!(reader.GetPdfObject(i) is PrStream stream)) continue;
                // Reading the bytes as ASCII keeps the hex CMap entries intact. Binary streams
                // such as images or fonts just produce text that does not match.
                var text = Encoding.ASCII.GetString(PdfReader.GetStreamBytes(stream));
                // Looks for three four-digit hex codes in a row, as in a range entry <low> <high>
                // <target>, and maps only the low code to the target. For example, "<0003> <0003>
                // <0041>" maps code 3 to 'A'. A range wider than one code maps only its first
                // code, and a later match for the same code overwrites an earlier one.
                foreach (Match m in Regex.Matches(text, @"<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>"))
                    glyphs[System.Convert.ToInt32(m.Groups[1].Value, 16)] = ((char)System.Convert.ToInt32(m.Groups[3].Value, 16)).ToString();
            }
            var result = new StringBuilder();
            // Pages are numbered from 1 up to and including NumberOfPages.
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                var parser = new PdfContentParser(new PrTokeniser(reader.GetPageContent(page)));
                var operands = new List<PdfObject>();
                // Parse refills operands with a statement's operands followed by its operator. An
                // empty list means the content stream has ended.
                while (parser.Parse(operands).Count > 0)
                {
                    // The operator always sits last in the operand list.
                    var op = operands[operands.Count - 1].ToString();
                    // Tj shows one string, while TJ shows an array that mixes strings with kerning
                    // numbers. OfType below drops those numbers. Any other operator yields no
                    // text.
                    var strings = op == "Tj" ? new[] { operands[0] } : op == "TJ" ? ((PdfArray)operands[0]).ArrayList.ToArray() : new PdfObject[0];
                    // Each string is taken as raw bytes, two per glyph code, high byte first. For
                    // example, bytes 0x00 0x03 give code 3. A trailing odd byte is ignored, and a
                    // code with no map entry prints as "?".
                    foreach (var bytes in strings.OfType<PdfString>().Select(s => s.GetOriginalBytes()))
                        for (int b = 0; b + 1 < bytes.Length; b += 2)
                            result.Append(glyphs.GetValueOrDefault(bytes[b] << 8 | bytes[b + 1], "?"));
                    // End-of-text and positioning operators start a new line. This puts each
                    // "field: value" pair the reports print on its own line for the Contains
                    // checks, and several such operators in a row leave blank lines.
                    if (op == "ET" || op == "Td" || op == "TD" || op == "T*" || op == "Tm") result.Append('\n');
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Asserts 200 before parsing, so a failing endpoint fails here with its status code and
        /// not later inside the PDF reader.
        /// </summary>
        public static async Task<string> PdfText(this HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return PdfText(await response.Content.ReadAsByteArrayAsync());
        }

        /// <summary>The first sheet's rows, each cell as text.</summary>
        public static List<List<string>> Cells(byte[] xlsx)
        {
            // The package reads from an in-memory copy of the bytes, and the using block disposes
            // it once the rows have been copied out.
            using (var package = new ExcelPackage(new MemoryStream(xlsx)))
            {
                // First throws if the workbook has no sheets, so an empty export fails the test.
                var sheet = package.Workbook.Worksheets.First();
                // Dimension is the sheet's used range. Rows and columns are walked from 1 up to
                // its end, so the result's index 0 is the sheet's first row, which is the header
                // row in these exports.
                var end = sheet.Dimension.End;
                // Text is each cell's displayed string, so numbers come back formatted, for
                // example "12" rather than 12.0.
                return Enumerable.Range(1, end.Row).Select(r => Enumerable.Range(1, end.Column).Select(c => sheet.Cells[r, c].Text).ToList()).ToList();
            }
        }

        public static async Task<List<List<string>>> Cells(this HttpResponseMessage response)
        {
            // Same status guard as the PDF overload, applied before the xlsx parse.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return Cells(await response.Content.ReadAsByteArrayAsync());
        }

        public static string DocxText(byte[] docx)
        {
            // Opened read-only. Every paragraph's InnerText is joined with "\n", so an empty
            // paragraph gives an empty line, which is what the letter tests match as "\n\n"
            // between letters.
            using (var word = WordprocessingDocument.Open(new MemoryStream(docx), false))
                return string.Join("\n", word.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(p => p.InnerText));
        }

        /// <summary>A file the program wrote under its own folder (src/, the working directory).</summary>
        public static byte[] Written(string folder, string name) => File.ReadAllBytes(Path.Combine(Directory.GetCurrentDirectory(), folder, name));
    }

    /// <summary>Rows the report jobs only read.</summary>
    public static class Seed
    {
        /// <summary>
        /// A counter shared by every Parcel call in the test process and never reset, so parcel
        /// codes stay distinct across tests even for the same owner id.
        /// </summary>
        private static int parcels;

        /// <summary>The municipal office with its district, which the notices print.</summary>
        public static void Office()
        {
            using (var db = new DatabaseContext())
            {
                // Reuses the first municipal row when one exists, so repeated runs do not add
                // offices.
                var m = db.Municipal.FirstOrDefault();
                // A new office gets tambon 999901, the same tambon that Seed.Parcel gives its
                // parcels.
                if (m == null) db.Municipal.Add(m = new Municipal { m_name = "เทศบาลตำบลทดสอบ", tambon_id = "999901" });
                else if (m.tambon_id == null) { m.tambon_id = "999901"; db.Update(m); }
                // Distinct collapses the list to one code when the office's tambon is already
                // 999901. Only codes with no district row yet are added, so the calls made by
                // later test constructors add nothing.
                foreach (var code in new[] { "999901", m.tambon_id }.Distinct().Where(c => !db.Districts.Any(d => d.district_code == c)))
                    db.Districts.Add(new Districts { district_code = code, district = "สุไหงโก-ลก", amphoe_code = "9613", amphoe = "สุไหงโก-ลก", province_code = "96", province = "นราธิวาส", zipcode = "96120" });
                // A single save covers both the office change and any new districts.
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Each call adds a new owner with a fixed prefix, last name and address; only the first
        /// name varies. The tests build expected strings such as prefix + first name + " " + last
        /// name from these fields.
        /// </summary>
        public static int Owner(string fname)
        {
            using (var db = new DatabaseContext())
            {
                var owner = new Owner { o_type = 1, prefix = "นาย", fname = fname, lname = "ใจดี", address = "12", moo = "3", road = "Main", zip_code = "96120", pop_id = "3960100012345" };
                db.Owner.Add(owner);
                db.SaveChanges();
                // owner_id is filled in by SaveChanges, which is why it is read only after the
                // save.
                return owner.owner_id;
            }
        }

        /// <summary>
        /// A parcel of the year owned by owner (line 1), priced 250 a wah, with one land use of 100 wah.
        /// The owner's first parcel has the deed number 77{owner}, the n-th 77{owner}-{n}.
        /// </summary>
        public static int Parcel(int year, int owner, int lu_type = 1, string price = "250", bool used = true)
        {
            using (var db = new DatabaseContext())
            {
                // Counts this owner's holdings across every year. For example, the first parcel
                // sees held = 0 and gets dn "77{owner}", and the second sees held = 1 and gets
                // "77{owner}-2".
                int held = db.LandOwner.Count(o => o.owner_id == owner);
                // One ngan is 100 square wah, which matches the 100 wah of land use. At price 250
                // the parcel is worth 100 × 250 = 25,000, the net value the batch test expects.
                var land = new Land { annual = year, parcel_code = $"96A{owner}-{++parcels}", l_type = "CH", dn = "77" + owner + (held > 0 ? "-" + (held + 1) : ""), price = price, Rai = "0", Ngan = "1", Wah = "0", tambon_id = "999901" };
                db.Land.Add(land);
                // Saved first so that land.lid exists before the owner link and land use refer to
                // it.
                db.SaveChanges();
                db.LandOwner.Add(new LandOwner { lid = land.lid, owner_id = owner, line_no = 1 });
                // Passing used = false leaves the parcel with no land use, which the no-price and
                // no-use checks rely on.
                if (used) db.Landused.Add(new Landused { lid = land.lid, lu_type = lu_type, total_wa = 100, u_y = "1", annual = year });
                db.SaveChanges();
                return land.lid;
            }
        }

        public static List<PDS3_NEW> Roll(int year, int lid)
        {
            // Reads the roll rows directly rather than through the API, so tests can check columns
            // the endpoints do not return, such as bid, b_age, pds_no and id.
            using (var db = new DatabaseContext())
                return db.PDS3_NEW.Where(p => p.annual == year && p.lid == lid).ToList();
        }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another and share the LTaxApp fixture injected
    /// below.
    /// </summary>
    [Collection("app")]
    public class ReportTests
    {
        private readonly LTaxApp app;
        /// <summary>
        /// xUnit builds a new instance for each test, so the office seed runs before every test.
        /// </summary>
        public ReportTests(LTaxApp app) { this.app = app; Seed.Office(); }

        [Fact]
        public async Task Pds3BatchIsCreatedPricedListedCheckedAndDeleted()
        {
            const int year = 2571;
            // app.Client() is the client the protected endpoints accept. The plain CreateClient()
            // used further down gets 401 from them.
            var client = app.Client();
            int owner = Seed.Owner("Batch");
            int lid = Seed.Parcel(year, owner);
            // Posting the year's pds3 job creates the year's first batch from the parcels seeded
            // so far.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"api/report/pds3/{year}", null)).StatusCode);
            // Single holds because no other test uses this year.
            var batch = (await (await client.GetAsync($"api/pds3/{year}")).Json()).Single();
            Assert.Equal(1, (int)batch["create_no"]);
            int pds_no = (int)batch["pdsNumber"];

            var row = (await (await client.GetAsync($"/api/report/pds3/json/{pds_no}")).Json()).Single();
            Assert.Equal(lid, (int)row["lid"]);
            Assert.Equal(owner, (int)row["l_owner_id"]);
            // agri is the 100 wah of land-use type 1. The net value is 100 × 250 = 25,000, and the
            // total tax of 2.5 is 0.01 % of 25,000.
            Assert.Equal(100.0, (double)row["agri"]);
            Assert.Equal(25000.0, (double)row["net_asset_price"]);
            Assert.Equal(2.5, (double)row["total_tax"]);

            // Asking about a parcel already in the year's roll returns value 400. The parcel added
            // next, which is not yet in the roll, returns 200.
            Assert.Equal(400, (int)(await (await client.PostAsync($"api/pds3/{year}/{lid}", null)).Json())["value"]);
            int other = Seed.Parcel(year, owner);
            Assert.Equal(200, (int)(await (await client.PostAsync($"api/pds3/{year}/{other}", null)).Json())["value"]);

            // The second kind of batch takes only the parcels not yet in the year's roll.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"api/report/pds32/{year}", null)).StatusCode);
            // The second batch is told apart from the first by create_no 2, because the year now
            // has two batches.
            var second = (await (await client.GetAsync($"api/pds3/{year}")).Json()).Single(b => (int)b["create_no"] == 2);
            Assert.Equal(other, (int)(await (await client.GetAsync($"/api/report/pds3/json/{second["pdsNumber"]}")).Json()).Single()["lid"]);

            // Deleting a batch returns "Deleted" and removes it from the year's list.
            Assert.Equal("Deleted", (string)(await (await client.DeleteAsync($"api/pds3/{pds_no}")).Json())["value"]);
            Assert.DoesNotContain(await (await client.GetAsync($"api/pds3/{year}")).Json(), b => (int)b["pdsNumber"] == pds_no);
            // The first parcel reads as not in the roll again, so the batch's rows went with it. A
            // second delete of the same batch returns 404.
            Assert.Equal(200, (int)(await (await client.PostAsync($"api/pds3/{year}/{lid}", null)).Json())["value"]);
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/pds3/{pds_no}")).StatusCode);
        }

        [Fact]
        public async Task Pds3RollIsPrintedAndItsRowsKept()
        {
            const int year = 2572;
            var client = app.Client();
            int owner = Seed.Owner("Roll");
            int lid = Seed.Parcel(year, owner);
            using (var db = new DatabaseContext())
            {
                // A 40 m² building at 1,000 a metre with 4,000 of depreciation, built five years
                // before the tax year, on the parcel's only land use. The expected figures are an
                // age of 5 and a net value of 40 × 1,000 − 4,000 = 36,000.
                var building = new Building { annual = year, ref_lid = lid, ref_luid = db.Landused.Single(u => u.lid == lid).luid, oid = owner, all_area = 40, price_per_meter = 1000, depreciation_price = 4000, build_year = year - 5, address = "12/1" };
                db.Building.Add(building);
                // Saved first so that building.bid exists for the building-use row.
                db.SaveChanges();
                db.BuildingUsed.Add(new BuildingUsed { bid = building.bid, used_type = 2, area = 40, annual = year });
                db.SaveChanges();
            }
            // The status is not checked here; the batch is read back below instead.
            await client.PostAsync($"api/report/pds3/{year}", null);
            int pds_no = (int)(await (await client.GetAsync($"api/pds3/{year}")).Json()).Single()["pdsNumber"];
            var rows = Seed.Roll(year, lid);
            // The parcel's land row has bid 0, and exactly one row carries the building.
            var built = rows.Single(r => r.bid != 0);
            Assert.Equal(5, built.b_age);
            // The 40 m² of use type 2 is reported as b_living.
            Assert.Equal(40.0, built.b_living);
            Assert.Equal(36000.0, built.b_net_price);

            // The PDF prints each field as "name: value", so fields are checked by label.
            var pdf = await (await client.GetAsync($"/api/report/pds3/pdf/{pds_no}")).PdfText();
            Assert.Contains("pds3Report", pdf);
            Assert.Contains("lid: " + lid, pdf);
            Assert.Contains("address: 12/1", pdf);
            // One header row plus one data row. The column is found by its header name, so the
            // checks do not depend on column order.
            var cells = await (await client.GetAsync($"/api/report/pds3/xls/{pds_no}")).Cells();
            Assert.Equal(2, cells.Count);
            Assert.Equal(lid.ToString(), cells[1][cells[0].IndexOf("lid")]);

            // Seeded after the batch, so this parcel is the year's only one missing from the roll,
            // as both the list and the count report.
            int outside = Seed.Parcel(year, owner);
            Assert.Equal(outside, (int)(await (await client.GetAsync($"api/report/pds3/land/notfound/{year}")).Json()).Single()["lid"]);
            Assert.Equal(1, (int)(await (await client.GetAsync($"api/report/pds3/land/notfound/count/{year}")).Json())["count"]);

            // A parcel regenerated while the year has one batch goes into a new batch, priced.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"/api/report/pds3/update/{year}/{outside}", null)).StatusCode);
            var regenerated = Seed.Roll(year, outside).Single();
            Assert.NotEqual(pds_no, regenerated.pds_no);
            Assert.Equal(2.5, regenerated.total_tax);

            // Deleting by the id of one roll row removes every row the parcel has in the year,
            // land and building alike. Deleting the same id again returns 404.
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"/api/report/pds3/{rows[0].id}")).StatusCode);
            Assert.Empty(Seed.Roll(year, lid));
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"/api/report/pds3/{rows[0].id}")).StatusCode);

            // Regenerating the owner writes each of its parcels once.
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().PostAsync($"api/pds3/createNewPDS3/{owner}/{year}", null)).StatusCode);
            var lands = await (await client.PostAsync($"api/pds3/createNewPDS3/{owner}/{year}", null)).Json();
            // Both of the owner's parcels come back, sorted so that the order of the response does
            // not matter.
            Assert.Equal(new[] { lid, outside }, lands.Select(l => (int)l["lid"]).OrderBy(l => l));
            Assert.Single(Seed.Roll(year, lid));
            Assert.Single(Seed.Roll(year, outside));

            // A building of mixed use 6, half of it, on a parcel's second land use: 12,500 of the
            // first use's 25,000 less the reduction of 12,500 - 5,000, taxed at 0.02 % of the net.
            int mixed = Seed.Parcel(year, owner);
            using (var db = new DatabaseContext())
            {
                // A second land use, type 3, on the same parcel. The building below refers to this
                // use rather than to the first one.
                var use = new Landused { lid = mixed, lu_type = 3, total_wa = 100, u_y = "1", annual = year };
                db.Landused.Add(use);
                db.SaveChanges();
                // No depreciation and a flag set to 1 for shared use. Ten square metres at 1,000 a
                // metre gives a building value of 10,000.
                var building = new Building { annual = year, ref_lid = mixed, ref_luid = use.luid, oid = owner, all_area = 10, price_per_meter = 1000, depreciation_price = 0, build_year = year - 5, same_used = 1 };
                db.Building.Add(building);
                db.SaveChanges();
                // Use type 6 at a 50 % ratio is the mixed share whose figures are worked out in
                // the comment above.
                db.BuildingUsed.Add(new BuildingUsed { bid = building.bid, used_type = 6, area = 10, used_ratio = 50, annual = year });
                db.SaveChanges();
            }
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"/api/report/pds3/update/{year}/{mixed}", null)).StatusCode);
            var share = Seed.Roll(year, mixed).Single(r => r.bid != 0);
            Assert.Equal(5000.0, share.net_asset_price);
            Assert.Equal(1.0, share.total_tax);
        }

        [Fact]
        public async Task Pds3NoticesArePrintedPerOwnerAndMerged()
        {
            const int year = 2573;
            var client = app.Client();
            // The first owner holds two parcels and the second holds one, which gives the two
            // notice rows and the owner order checked below.
            int first = Seed.Owner("Anan");
            int second = Seed.Owner("Boon");
            Seed.Parcel(year, first);
            Seed.Parcel(year, first);
            Seed.Parcel(year, second);
            using (var db = new DatabaseContext())
            {
                // Marks the test year as current in Annual.
                db.Annual.Add(new Annual { annual = year, current = 1 });
                // A parcel with no owner, and a building of the second owner on a parcel of another year.
                var ownerless = new Land { annual = year, parcel_code = "96A0-" + year, l_type = "CH", dn = "0", price = "250", Rai = "0", Ngan = "1", Wah = "0" };
                db.Land.Add(ownerless);
                db.SaveChanges();
                // A land use with no owner link, so this parcel has no owner to print a notice
                // for.
                db.Landused.Add(new Landused { lid = ownerless.lid, lu_type = 1, total_wa = 100, annual = year });
                // A stray roll row of another year naming both owners. Its "Elsewhere" must not
                // show up in this year's merged notices.
                db.PDS3_NEW.Add(new PDS3_NEW { annual = year + 100, l_owner_id = first, b_owner_id = second, dn = "Elsewhere" });
                db.SaveChanges();
            }
            await client.PostAsync($"api/report/pds3/{year}", null);

            var rows = await (await client.GetAsync($"/api/report/pds3p/json/{year}/{first}")).Json();
            // One row for each of the first owner's two parcels.
            Assert.Equal(2, rows.Count());
            var notice = rows[0];
            // personName joins the prefix and first name with no space, then a space and the last
            // name.
            Assert.Equal("นายAnan ใจดี", (string)notice["personName"]);
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"/api/report/pds3/check/{year}/{first}")).StatusCode);
            // The check returns 200 when the owner has rows in the year and 404 for a year with
            // none.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"/api/report/pds3/check/{year + 1}/{first}")).StatusCode);
            // The long address starts with the house number, then the moo and road numbers each
            // after its label.
            Assert.StartsWith("12 หมู่ที่ 3 ถนนMain", (string)notice["long_address"]);
            Assert.Contains("PersonName: นายAnan ใจดี", await (await client.GetAsync($"/api/report/pds3p/{year}/{first}")).PdfText());
            var all = await (await client.GetAsync($"/api/report/pds3p/pdf/{year}")).PdfText();
            Assert.Contains("นายAnan", all);
            Assert.Contains("นายBoon", all);
            var owners = await (await client.GetAsync($"/api/report/pds3p/xls/{year}")).Cells();
            // Row 0 is the header. The first names are sorted, so the order of the rows does not
            // matter.
            Assert.Equal(new[] { "Anan", "Boon" }, owners.Skip(1).Select(r => r[owners[0].IndexOf("fname")]).OrderBy(n => n));
            Assert.Equal(first, (int)(await (await client.GetAsync("/api/report/search/pds3p/json/search/Ana")).Json()).Single()["owner_id"]);
            // Every seeded owner shares the last name, so Single shows that both the first-name
            // fragment and the last-name fragment must match.
            Assert.Equal(second, (int)(await (await client.GetAsync("/api/report/search/pds3p/json/search/Bo ใจ")).Json()).Single()["owner_id"]);

            // The merged file is written under files2/print and its name is returned in "file".
            var merged = await (await client.PostAsync($"api/report/generate/pds3/pdf/{year}", Api.Body(new { oid = new[] { first, second } }))).Json();
            var text = Output.PdfText(Output.Written("files2/print", (string)merged["file"]));
            // The notices keep the order of the oid list, and the first owner's notice is present.
            Assert.True(text.IndexOf("นายAnan") < text.IndexOf("นายBoon") && text.IndexOf("นายAnan") >= 0);
            Assert.DoesNotContain("Elsewhere", text);
            // The CSV form is asked for through the Accept header as well as the path.
            var csv = new HttpRequestMessage(HttpMethod.Get, $"api/report/pds3p/{year}/genfile/0/10/csv");
            csv.Headers.Accept.ParseAdd("text/csv");
            var lines = (await (await client.SendAsync(csv)).Content.ReadAsStringAsync()).Trim().Split('\n');
            // Three lines once Trim has dropped the trailing newline.
            Assert.Equal(3, lines.Length);
            Assert.Contains(lines, l => l.Contains("Boon"));
            foreach (var url in new[] { $"api/report/pds3p/{year}/genfile/0/10/csv", $"api/report/pds3p/{year}/genfile/0/10/pdf" })
                Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync(url)).StatusCode);
            // The PDF form also writes one file for each owner, named by the owner id, under
            // files2/print.
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/report/pds3p/{year}/genfile/0/10/pdf")).StatusCode);
            Assert.Contains("นายBoon", Output.PdfText(Output.Written("files2/print", second + ".pdf")));
            var sheet = await (await client.PostAsync($"api/report/generate/pds3/owner/{year}", Api.Body(new { oid = new[] { second } }))).Json();
            // Data row 1, column index 3, holds the first name in this owner sheet.
            Assert.Equal("Boon", Output.Cells(Output.Written("files2/print", (string)sheet["file"]))[1][3]);
        }

        [Fact]
        public async Task Pds4CondoRollAndNoticesAreBuiltAndKept()
        {
            const int year = 2574;
            var client = app.Client();
            int owner = Seed.Owner("Condo");
            Seed.Parcel(year, owner);
            Seed.Parcel(year, owner);
            int room;
            using (var db = new DatabaseContext())
            {
                // Condo name, building name, district document number, room address and 50 m² of
                // use type 2 are the values the row checks below match.
                var condo = new Condo { annual = year, cd_name = "Sky", bld_name = "A", reg_no = "9/2560", tambon_id = "999901" };
                db.Condo.Add(condo);
                db.SaveChanges();
                db.CondoLand.Add(new CondoLand { CondoDistrictId = condo.cdid, DocumentNumber = "555", SerialNumber = "66" });
                var r = new Cd_room { cdid = condo.cdid, annual = year, address = "88/8", use_type = 2, main_building = 1, total_area = 50, price_per_meter = 20000, total_price = 1000000 };
                db.CondoRoom.Add(r);
                db.SaveChanges();
                db.CondoOwner.Add(new Condo_owner { cdr_id = r.cdrid, owner_id = owner, line_no = 1 });
                db.SaveChanges();
                room = r.cdrid;
            }
            // The year's first pds4 batch, built from the single room.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"/api/report/pds4/{year}", null)).StatusCode);
            int pds_no = (int)(await (await client.GetAsync($"api/pds4/{year}")).Json()).Single()["pds_no"];
            var row = (await (await client.GetAsync($"/api/report/pds4/json/{pds_no}")).Json()).Single();
            // condo_name joins the condo and building names with no separator.
            Assert.Equal("SkyA", (string)row["condo_name"]);
            // displayName comes from CondoLand's DocumentNumber, and tambon comes from the
            // district row for tambon 999901.
            Assert.Equal("555", (string)row["displayName"]);
            Assert.Equal("สุไหงโก-ลก", (string)row["tambon"]);
            // living is the room's 50 m² of use type 2.
            Assert.Equal(50.0, (double)row["living"]);
            Assert.Equal(owner, (int)row["owner_id"]);
            Assert.Contains("condo_name: SkyA", await (await client.GetAsync($"/api/report/pds4/pdf/{pds_no}")).PdfText());
            var cells = await (await client.GetAsync($"/api/report/pds4/xls/{pds_no}")).Cells();
            Assert.Equal("88/8", cells[1][cells[0].IndexOf("condo_no")]);

            Assert.Equal(owner, (int)(await (await client.GetAsync("/api/report/search/pds4p/json/search/Cond")).Json()).Single()["owner_id"]);
            // Lists owners with condo rows in the year, and only this test's owner has any.
            Assert.Equal(owner, (int)(await (await client.GetAsync($"/api/report/pds4p/{year}/genfile")).Json()).Single()["owner_id"]);
            var csv = await (await client.GetAsync($"/api/report/pds4p/{year}/genfile/csv")).Content.ReadAsStringAsync();
            Assert.StartsWith("owner_id", csv);
            Assert.Contains("Condo", csv);
            // o_name joins prefix, first name and last name with hyphens.
            Assert.Contains("o_name: นาย-Condo-ใจดี", await (await client.GetAsync($"/api/report/pds4p/{year}/{owner}")).PdfText());
            using (var db = new DatabaseContext())
            {
                // A stray row of another year for the same owner must not be printed with this
                // year's rooms.
                db.PDS4_NEW.Add(new PDS4_NEW { annual = year + 100, owner_id = owner, condo_no = "99/9" });
                db.SaveChanges();
            }
            // Counts the files in Reports before and after, to show that the year's room PDF
            // leaves no file behind there.
            int reports = Directory.GetFiles("Reports").Length;
            var rooms = await (await client.GetAsync($"/api/report/pds4p/pdf/{year}")).PdfText();
            Assert.Contains("condo_no: 88/8", rooms);
            Assert.DoesNotContain("99/9", rooms);
            Assert.Equal(reports, Directory.GetFiles("Reports").Length);
            Assert.Equal("Condo", (await (await client.GetAsync($"/api/report/pds4p/xls/{year}")).Cells())[1][3]);
            // The same owner listed twice gives two notices in the merged file, which is written
            // under Reports and named in "filename".
            var merged = await (await client.PostAsync($"/api/report/generate/pds4/pdf/{year}", Api.Body(new { oid = new[] { owner, owner } }))).Json();
            Assert.Equal(2, Regex.Matches(Output.PdfText(Output.Written("Reports", (string)merged["filename"])), "PDS4PReport").Count);
            var sheet = await (await client.PostAsync($"/api/report/generate/pds4/owner/{year}", Api.Body(new { oid = new[] { owner } }))).Json();
            Assert.Equal("Condo", Output.Cells(Output.Written("Reports", (string)sheet["filename"]))[1][3]);

            // The room's use and area are changed in the database only. The PUT below must pick
            // them up.
            using (var db = new DatabaseContext())
            {
                var r = db.CondoRoom.Single(c => c.cdrid == room);
                r.use_type = 3;
                r.total_area = 60;
                db.Update(r);
                db.SaveChanges();
            }
            var updated = await (await client.PutAsync($"/api/report/pds4/update/{year}/{room}", null)).Json();
            // The update recomputes the row: 60 m² now falls under other, and the stored row shows
            // use type 3.
            Assert.Equal(60.0, (double)updated["other"]);
            Assert.Equal(3, (int)(await (await client.GetAsync($"/api/report/pds4/json/{pds_no}")).Json()).Single()["used_type"]);

            // A second batch of the year; its rows alone can be deleted, the batch stays.
            await client.PostAsync($"/api/report/pds4/{year}", null);
            // The second batch has create_no 2 and holds the room again.
            int again = (int)(await (await client.GetAsync($"api/pds4/{year}")).Json()).Single(b => (int)b["create_no"] == 2)["pds_no"];
            Assert.Single(await (await client.GetAsync($"/api/report/pds4/json/{again}")).Json());
            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"/api/report/pds4/{again}")).StatusCode);
            Assert.Empty(await (await client.GetAsync($"/api/report/pds4/json/{again}")).Json());

            // Deleting the first batch through api/pds4 also removes its rows, and a second delete
            // returns 404.
            Assert.Equal("Deleted", (string)(await (await client.DeleteAsync($"api/pds4/{pds_no}")).Json())["value"]);
            Assert.Empty(await (await client.GetAsync($"/api/report/pds4/json/{pds_no}")).Json());
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/pds4/{pds_no}")).StatusCode);
        }

        [Fact]
        public async Task Pds1ClearsStrayRowsPricesTheYearAndListsOwners()
        {
            const int year = 2575;
            var client = app.Client();
            int owner = Seed.Owner("Pds1");
            int lid = Seed.Parcel(year, owner);
            await client.PostAsync($"api/report/pds3/{year}", null);
            using (var db = new DatabaseContext())
            {
                // Blanks the tax of the batch's row and adds a row for the same parcel under a
                // batch number no batch has.
                var row = db.PDS3_NEW.Single(p => p.lid == lid);
                row.total_tax = null;
                db.Update(row);
                db.PDS3_NEW.Add(new PDS3_NEW { lid = lid, annual = year, pds_no = 999999 });
                db.SaveChanges();
            }
            // pds1 leaves the parcel with one row again and prices it at 2.5.
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsync($"/api/report/pds1/{year}", null)).StatusCode);
            Assert.Equal(2.5, Seed.Roll(year, lid).Single().total_tax);
            // Single holds because only this test seeds parcels in this year.
            var listed = (await (await client.GetAsync($"/api/report/pds1/{year}/owner")).Json()).Single();
            Assert.Equal(owner, (int)listed["l_owner"]);
            Assert.Equal(2.5, (double)listed["tax"]);
        }

        [Fact]
        public async Task LettersAreFilledFromTheTemplates()
        {
            var client = app.Client();
            int owner = Seed.Owner("Letter");
            // Year 2576 has no parcels seeded; the letter is built from the owner row alone.
            var docx = await client.GetAsync($"/api/report/letter/docx/2576/{owner}");
            var text = Output.DocxText(await docx.Content.ReadAsByteArrayAsync());
            // One paragraph for each line. The three label paragraphs stand with nothing after
            // them for this owner, and the zip code comes last.
            Assert.Equal("นายLetter ใจดี\n12 หมู่ที่ 3 ถนนMain\nตำบล\nอำเภอ\nจังหวัด\n96120", text);
            Assert.Contains("นายLetter ใจดี", await (await client.GetAsync($"/api/report/letter/pdf/2576/{owner}")).PdfText());

            int other = Seed.Owner("Second");
            var batch = await (await client.PostAsync("api/report/generate/letter/docx/2576", Api.Body(new { oid = new[] { owner, other } }))).Json();
            var letters = Output.DocxText(Output.Written("files2/print", (string)batch["file"]));
            // Letters follow the oid order, with an empty paragraph after each letter, seen here
            // as "\n\n".
            Assert.StartsWith("นายLetter ใจดี\n12 หมู่ที่ 3 ถนนMain\nตำบล\nอำเภอ\nจังหวัด\n96120\n\n", letters);
            Assert.Contains("\nนายSecond ใจดี\n", letters);
        }

        [Fact]
        public async Task LandChecksFindTheParcels()
        {
            const int year = 2577;
            var client = app.Client();
            int owner = Seed.Owner("Check");
            int taxed = Seed.Parcel(year, owner);
            // A parcel priced "0", which is still included in the batch below.
            Seed.Parcel(year, owner, price: "0");
            await client.PostAsync($"api/report/pds3/{year}", null);
            // Added after the batch, with no price and no land use. It is the parcel found by the
            // no-price, not-in-roll and no-use checks.
            int unpriced = Seed.Parcel(year, owner, price: null, used: false);
            using (var db = new DatabaseContext())
            {
                // A row in another year for the taxed parcel, which must not change this year's
                // counts.
                db.PDS3_NEW.Add(new PDS3_NEW { annual = year + 100, lid = taxed, l_first = 1, tax_rate = 0.01 });
                db.SaveChanges();
            }

            // Only the parcel with no price is listed; the one priced "0" is not.
            Assert.Equal(unpriced, (int)(await (await client.GetAsync($"api/land/no_price/{year}")).Json()).Single()["lid"]);
            var notIn = await (await client.GetAsync($"api/land/notInPDS3/{year}")).Json();
            // Three parcels in the year, one of them not in the roll.
            Assert.Equal(3, (int)notIn["total"]);
            Assert.Equal(1, (int)notIn["notin"]);
            Assert.Equal("สุไหงโก-ลก", (string)notIn["lands"].Single()["districT_NAME"]);
            // The stored land type "CH" comes back as its printed label.
            Assert.Equal("โฉนด", (string)notIn["lands"].Single()["l_type"]);
            // Only the 250 parcel is listed as taxed, though the "0" parcel is in the roll too.
            Assert.Equal(taxed, (int)(await (await client.GetAsync($"api/land/inTax/{year}")).Json()).Single()["lid"]);
            Assert.Equal(owner, (int)(await (await client.GetAsync($"api/land/OwnerinTax/{year}")).Json()).Single()["owner"]["owner_id"]);
            // The owner is listed with cond_id_code equal to the owner id and name equal to the
            // first name, though no condo is seeded in this year.
            var condo = (await (await client.GetAsync($"api/condo/OwnerinTax/{year}")).Json()).Single();
            Assert.Equal(owner, (int)condo["cond_id_code"]);
            Assert.Equal("Check", (string)condo["name"]);
            var unused = (await (await client.GetAsync($"api/land/listAllNoUsed/{year}")).Json()).Single();
            Assert.Equal(unpriced, (int)unused["land"]["lid"]);
            Assert.Equal("นายCheck ใจดี", (string)unused["owner_name"]);

            // Counts the temp files, to show that producing the survey form leaves none behind.
            int temps = Directory.GetFiles("wwwroot/temp").Length;
            var survey = await (await client.GetAsync($"api/land/survey/{taxed}")).PdfText();
            Assert.Contains("owner_name: นายCheck ใจดี", survey);
            Assert.Contains($"parcel_code: 96A{owner}-", survey);
            Assert.Equal(temps, Directory.GetFiles("wwwroot/temp").Length);
            // A parcel id with no row returns 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("api/land/survey/987654")).StatusCode);
            // A parcel with no owner, then with a line-1 owner that is not there, has no form.
            using (var db = new DatabaseContext())
            {
                var land = new Land { annual = year, parcel_code = "96A0-" + year, dn = "0" };
                db.Land.Add(land);
                db.SaveChanges();
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/land/survey/{land.lid}")).StatusCode);
                // The line-1 link points to an owner id that has no owner row.
                db.LandOwner.Add(new LandOwner { lid = land.lid, owner_id = 987654, line_no = 1 });
                db.SaveChanges();
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"api/land/survey/{land.lid}")).StatusCode);
            }
        }

        [Fact]
        public async Task SignboardsAreKeptListedAndPrinted()
        {
            const int year = 2578;
            var client = app.Client();
            int owner = Seed.Owner("Sign");
            Seed.Parcel(year, owner);
            Seed.Parcel(year, owner);
            int type;
            using (var db = new DatabaseContext())
            {
                // The config's generated aid is the sign type id that the signboard refers to.
                var config = new SignboardConfig { annual = year, sign_desc = "Thai", sign_type = 1 };
                db.SignboardConfigs.Add(config);
                db.SaveChanges();
                type = config.aid;
            }
            var created = await client.PostAsync("api/signboard", Api.Body(new { owner_id = owner, annual = year, sign_type_id = type, SignWidth = 2.0, SignLength = 3.0, no_side = 2, tax = 600.0, s_desc = "Shop" }));
            // Creation returns 201 with the new id, and a Location that ends in the signboard's
            // address.
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            int id = (int)(await created.Json())["id"];
            Assert.EndsWith("/api/Signboard/" + id, created.Headers.Location.ToString());
            Assert.Equal("Shop", (string)(await (await client.GetAsync($"api/Signboard/{id}")).Json())["s_desc"]);
            var update = new { id, owner_id = owner, annual = year, sign_type_id = type, SignWidth = 2.0, SignLength = 4.0, no_side = 2, tax = 800.0, s_desc = "Shop" };
            // The update carries the same id in its body and returns 204. The length changes from
            // 3 to 4.
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync($"api/signboard/{id}", Api.Body(update))).StatusCode);
            // Each list item pairs the signboard under "s" with its owner under "n".
            var listed = (await (await client.GetAsync($"api/signboard/list/{year}")).Json()).Single(l => (int)l["s"]["id"] == id);
            Assert.Equal(4.0, (double)listed["s"]["signLength"]);
            Assert.Equal(1, (int)listed["s"]["uid"]);
            Assert.Equal("Sign", (string)listed["n"]["fname"]);

            var pp1 = await (await client.GetAsync($"api/signboard/pp1/{year}/{owner}")).PdfText();
            // The area is 2 × 4 = 8 after the update. The owner name here has spaces between
            // prefix, first name and last name.
            Assert.Contains("area: 8", pp1);
            Assert.Contains("ownerName: นาย Sign ใจดี", pp1);

            Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync($"api/signboard/{id}")).StatusCode);
            // A second delete of the same signboard returns 404.
            Assert.Equal(HttpStatusCode.NotFound, (await client.DeleteAsync($"api/signboard/{id}")).StatusCode);
        }
    }
}
