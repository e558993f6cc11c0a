/*
 * Checks that creating a signboard answers 201 with a Location under /api/Signboard, and that an
 * update changes the signboard named in the route. Two signboards are made in year 2581, the first
 * is updated twice, and the database then shows which row changed.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class SignboardTests
    {
        private readonly LTaxApp app;
        public SignboardTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task SignboardIsCreatedAndUpdatedUnderItsRouteId()
        {
            var client = app.Client();
            var created = await client.PostAsync("/api/signboard", Api.Body(new { annual = 2581, s_desc = "ป้ายหนึ่ง" }));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            int first = (int)(await created.Json())["id"];
            // The Location uses the capitalised /api/Signboard, although the post went to
            // /api/signboard.
            Assert.EndsWith("/api/Signboard/" + first, created.Headers.Location.ToString());
            int second = (int)(await (await client.PostAsync("/api/signboard", Api.Body(new { annual = 2581, s_desc = "ป้ายสอง" }))).Json())["id"];

            // The route names the signboard, whatever id the body carries or lacks.
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/signboard/" + first, Api.Body(new { annual = 2581, s_desc = "ป้ายใหม่" }))).StatusCode);
            // The body names the second signboard, but the route names the first, and the first is
            // the one changed.
            Assert.Equal(HttpStatusCode.NoContent, (await client.PutAsync("/api/signboard/" + first, Api.Body(new { id = second, annual = 2581, s_desc = "ป้ายล่าสุด" }))).StatusCode);
            // Ordered by id: the first signboard now carries the last description, and the second
            // is untouched.
            using (var db = new DatabaseContext())
                Assert.Equal(new[] { "ป้ายล่าสุด", "ป้ายสอง" }, db.Signboards.Where(s => s.annual == 2581).OrderBy(s => s.id).Select(s => s.s_desc));
        }
    }
}
