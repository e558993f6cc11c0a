/*
 * Checks the host's routing: /api/check is answered by an MVC controller, and an /api path that no
 * controller takes is passed on to the upstream endpoint the fixture serves from a folder. It also
 * checks that the health check answers through CreateClient, not the Client helper the other
 * classes use.
 */
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class StartTests
    {
        private readonly LTaxApp app;
        public StartTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task CheckAnswersHelloThroughMvc()
        {
            var response = await app.CreateClient().GetAsync("/api/check");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("Hello", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ApiPathWithoutControllerGoesToEndpoint()
        {
            // The query string ?x=1 plays no part in matching the served file.
            app.Serve("api/not/here", "from upstream");
            var response = await app.CreateClient().GetAsync("/api/not/here?x=1");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("from upstream", await response.Content.ReadAsStringAsync());
            // Nothing is served at api/not/posted. The post must answer 201 and leave its JSON
            // body, {"a":1}, as a file of that path under UpstreamFolder.
            var posted = await app.CreateClient().PostAsync("/api/not/posted", Api.Body(new { a = 1 }));
            Assert.Equal(HttpStatusCode.Created, posted.StatusCode);
            Assert.Equal("{\"a\":1}", File.ReadAllText(Path.Combine(app.UpstreamFolder, "api/not/posted")));
        }

        [Fact]
        public async Task HealthCheckAnswersWithoutSignIn()
        {
            var response = await app.CreateClient().GetAsync("/api/testing/fc");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }
    }
}
