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
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:8022/");
                listener.Start();
                var served = Task.Run(async () =>
                {
                    var context = await listener.GetContextAsync();
                    var seen = context.Request.HttpMethod + " " + context.Request.RawUrl;
                    var bytes = System.Text.Encoding.UTF8.GetBytes("upstream " + seen);
                    context.Response.StatusCode = 202;
                    await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                    context.Response.Close();
                });
                var response = await app.CreateClient().GetAsync("/api/not/here?x=1");
                await served;
                Assert.Equal(HttpStatusCode.Accepted, response.StatusCode);
                Assert.Equal("upstream GET /api/not/here?x=1", await response.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public async Task HealthCheckAnswersWithoutSignIn()
        {
            var response = await app.CreateClient().GetAsync("/api/testing/fc");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }
    }
}
