/*
 * Checks that POST /api/mgConfig reloads the province, amphoe, tambon and title tables from
 * stubbed responses on dopa_data_hr paths 2 to 5. A province row that is in none of the responses
 * is seeded first. Afterwards each table must hold exactly the served rows, so the stale province
 * 99 being gone shows the tables are replaced rather than merged.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class ReloadTests
    {
        private readonly LTaxApp app;
        public ReloadTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task ReferenceTablesAreReplacedFromTheDopaServer()
        {
            using (var db = new DatabaseContext())
            {
                db.Sys_province.Add(new Sys_province { province_id = "99", province_name = "เก่า" });
                db.SaveChanges();
            }
            // app.Serve answers the given path with this JSON, one stub per table: 2 provinces, 3
            // amphoes, 4 tambons, 5 title codes.
            app.Serve("dopa/api/v1/mock/dopa_data_hr/2", "[{\"province_id\":\"09\",\"province_name\":\"ชัยภูมิ\"}]");
            app.Serve("dopa/api/v1/mock/dopa_data_hr/3", "[{\"amphoe_id\":\"0901\",\"amphoe_name\":\"เมืองชัยภูมิ\",\"province_id\":\"09\"},{\"amphoe_id\":\"0902\",\"amphoe_name\":\"บ้านเขว้า\",\"province_id\":\"09\"}]");
            app.Serve("dopa/api/v1/mock/dopa_data_hr/4", "[{\"tambon_id\":\"090101\",\"tambon_name\":\"ในเมือง\",\"amphoe_id\":\"0901\",\"zipcode\":\"36000\"}]");
            app.Serve("dopa/api/v1/mock/dopa_data_hr/5", "[{\"ot_id\":3,\"type_cat\":1,\"title_name\":\"นางสาว\",\"t_index\":3}]");

            Assert.Equal(HttpStatusCode.OK, (await app.Client().PostAsync("/api/mgConfig", null)).StatusCode);
            using (var db = new DatabaseContext())
            {
                Assert.Equal("09:ชัยภูมิ", string.Join(",", db.Sys_province.Select(p => p.province_id + ":" + p.province_name)));
                // Ordered before comparing because the amphoe query has no fixed order.
                Assert.Equal(new[] { "0901:09", "0902:09" }, db.Sys_amphoe.Select(a => a.amphoe_id + ":" + a.province_id).OrderBy(a => a));
                Assert.Equal("090101:ในเมือง:0901:36000", string.Join(",", db.Sys_tambon.Select(t => t.tambon_id + ":" + t.tambon_name + ":" + t.amphoe_id + ":" + t.zipcode)));
                Assert.Equal("3:1:นางสาว:3", string.Join(",", db.Title_code.Select(t => t.ot_id + ":" + t.type_cat + ":" + t.title_name + ":" + t.t_index)));
            }
        }
    }
}
