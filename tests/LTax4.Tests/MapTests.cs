/*
 * Checks the map endpoints against files the app fixture serves upstream. Serve writes a response
 * body at a path, which the API then relays or stores. Deleting a served file shows that the API
 * passes an upstream 404 on. The image test also sends several requests at once and checks the
 * stored file afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>The DOL map service, answered by the upstream stand-in.</summary>
    [Collection("app")]
    public class MapTests
    {
        private readonly LTaxApp app;
        public MapTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task MapJsonComesFromTheMapServer()
        {
            app.Serve("json/map_v3/map_json_v3.php", "{\"parcel\":\"04D04001\"}");
            var client = app.Client();
            var byCode = await client.PostAsync("/api/map/json", Api.Body(new { pc = "04D04001" }));
            Assert.Equal("{\"parcel\":\"04D04001\"}", await byCode.Content.ReadAsStringAsync());
            // Search by lat and lng reaches the same served JSON file, so its parcel comes back.
            Assert.Equal("04D04001", (string)(await (await client.PostAsync("/api/map/search/loc", Api.Body(new { lat = "6.4", lng = "101.8" }))).Json())["parcel"]);

            File.Delete(Path.Combine(app.UpstreamFolder, "json/map_v3/map_json_v3.php"));
            // With the served file gone the upstream answers 404, and the API returns 404 too.
            Assert.Equal(HttpStatusCode.NotFound, (await client.PostAsync("/api/map/json", Api.Body(new { pc = "04D04001" }))).StatusCode);
        }

        [Fact]
        public async Task PopupIsFetchedFromTheGivenUrlOfTheMapHost()
        {
            app.Serve("popup/info.html", "<b>04D04001</b>");
            // The popup URL is passed escaped as one path segment. URLs on the configured map host
            // are fetched, and another host gets 400.
            var response = await app.Client().GetAsync("/api/map/popup/" + Uri.EscapeDataString("http://proapp1.land.go.th:8003/popup/info.html"));
            Assert.Equal("<b>04D04001</b>", await response.Content.ReadAsStringAsync());
            var elsewhere = await app.Client().GetAsync("/api/map/popup/" + Uri.EscapeDataString("http://dol.example/popup/info.html"));
            Assert.Equal(HttpStatusCode.BadRequest, elsewhere.StatusCode);
        }

        [Fact]
        public async Task BuildingMapImageIsStored()
        {
            app.Serve("bld", "PNG image");
            var response = await app.Client().GetAsync("/api/map?province=96&dol=1&bld1=2");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // The image is written as 22.png in the app base directory; the concurrent requests
            // below send other dol values and still write that same file.
            Assert.Equal("PNG image", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "22.png")));

            // Requests at the same time write the image one after the other.
            app.Serve("bld", new string('x', 20000000));
            var together = await Task.WhenAll(new[] { "1", "2", "3", "4", "5", "6" }.Select(dol => app.Client().GetAsync("/api/map?province=96&dol=" + dol)));
            Assert.All(together, r => Assert.Equal(HttpStatusCode.OK, r.StatusCode));
            // Each body is 20,000,000 bytes, so any other final length means writes overlapped or
            // one was cut short; all six requests must also answer 200.
            Assert.Equal(20000000, new FileInfo(Path.Combine(AppContext.BaseDirectory, "22.png")).Length);
        }
    }
}
