/*
 * Covers two helper endpoints: a CSV upload that fills the parcel staging table, and the owner
 * code generator queried by owner type and name.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class CommonTests
    {
        private readonly LTaxApp app;
        public CommonTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task ParcelCsvReplacesTheStagingTable()
        {
            var client = app.Client();
            using (var db = new DatabaseContext())
            {
                // This leftover row is expected to be gone after the upload.
                db.DolParcel.Add(new DolParcel { parcel_no = "old" });
                db.SaveChanges();
            }
            // Lines end as a Windows program writes them.
            var csv = "province,parcel_no,rai,ngan,wa,fname\r\n95,1001,1,2,3,สมชาย\r\n95,1002,0,1,0,สมหญิง\r\n95,,0,0,0,ไม่มีเลขที่\r\n";
            var form = new MultipartFormDataContent { { new ByteArrayContent(Encoding.UTF8.GetBytes(csv)), "file", "parcels.csv" } };
            // Two rows are expected afterwards: the line with an empty parcel_no is skipped, and
            // each stored row keeps parcel_no, rai, ngan, wa and fname from its line.
            Assert.Equal(200, (int)(await (await client.PostAsync("/api/upload", form)).Json())["result_code"]);
            using (var db = new DatabaseContext())
            {
                var rows = db.DolParcel.OrderBy(p => p.aid).ToList();
                Assert.Equal(new[] { "1001|1|2|3|สมชาย", "1002|0|1|0|สมหญิง" }, rows.Select(p => string.Join("|", p.parcel_no, p.rai, p.ngan, p.wa, p.fname)));
            }
            // A form with no file part gets a plain text reply starting with "Upload Failed: "
            // instead of the JSON result.
            var empty = await client.PostAsync("/api/upload", new MultipartFormDataContent { { new StringContent("x"), "note" } });
            Assert.StartsWith("Upload Failed: ", await empty.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task OwnerCodeIsComputedFromTheNameForType1AndPrefixedForOthers()
        {
            var client = app.Client();
            Func<string, string, string, Task<string>> code = async (type, first, last) =>
                (string)(await (await client.GetAsync($"/api/gencode?type={type}&firstname={Uri.EscapeDataString(first)}&lastname={Uri.EscapeDataString(last)}")).Json())["code"];
            // Type 1 gives a code derived from the names, type 2 puts a fixed prefix before the
            // first and last name joined together, and an unknown type gives an empty code.
            Assert.Equal("แ67400004600", await code("1", "แจ่มใส", "ใจดี"));
            Assert.Equal("1760บริษัทจำกัด", await code("2", "บริษัท", "จำกัด"));
            Assert.Equal("", await code("9", "บริษัท", "จำกัด"));
        }
    }
}
