/*
 * Starts the built program as a separate dotnet process from the src folder and waits until it
 * answers on a fixed loopback port. The tests then check the rendered pages, the script bundle and
 * a refused route against files in that folder. RealStart owns that process for the whole
 * HomeTests class and kills it when the fixture is disposed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace LTax4.Tests
{
    /// <summary>The program as start.sh runs it: its own build, from src/ as the working directory.</summary>
    public class RealStart : IDisposable
    {
        /// <summary>
        /// Five levels up from the test project's bin/configuration/framework folder is the
        /// repository root, whose src folder holds the app.
        /// </summary>
        public static readonly string Src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../src"));
        /// <summary>
        /// UseProxy is off so loopback requests are not routed through a system proxy.
        /// </summary>
        public readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { BaseAddress = new Uri("http://127.0.0.1:5095") };
        private readonly Process process;

        public RealStart()
        {
            // The parent of the test output folder is the build configuration, so the app dll
            // comes from the same configuration as the tests.
            var dll = Path.Combine(Src, "bin", new DirectoryInfo(AppContext.BaseDirectory).Parent.Name, "net10.0/LTax4.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", $"{dll} --urls {Client.BaseAddress}") { WorkingDirectory = Src, RedirectStandardOutput = true });
            // Reading stdout asynchronously keeps the redirected pipe drained so the child does
            // not block on a full buffer.
            process.BeginOutputReadLine();
            for (int i = 0; i < 100; i++)
            {
                // Any HTTP answer ends the wait. A refused connection surfaces as
                // AggregateException from Wait and is retried up to 100 times at 300 ms each,
                // about 30 seconds.
                try { Client.GetAsync("/").Wait(); return; } catch (AggregateException) { Thread.Sleep(300); }
            }
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    public class HomeTests : IClassFixture<RealStart>
    {
        private readonly HttpClient client;
        public HomeTests(RealStart start) { client = start.Client; }

        [Fact]
        public async Task PagesRenderAndTheBundleIsJavaScript()
        {
            foreach (var page in new[] { "/", "/Home/Report", "/Home/Cloud" })
            {
                var response = await client.GetAsync(page);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            }
            var bundle = await client.GetAsync("/Home/Mainef3333d553d7bed60015");
            Assert.Equal("application/javascript", bundle.Content.Headers.ContentType.MediaType);
            // The bundle route serves the script file from src; its text must equal the file and
            // its media type must be JavaScript.
            Assert.Equal(File.ReadAllText(Path.Combine(RealStart.Src, "Main.f3333d553d7bed60015.js")), await bundle.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task BulkLicenceIsRefused()
        {
            var response = await client.GetAsync("/Home/Test2");
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            // The refused route answers 500 with the body of wwwroot/index.html.
            Assert.Equal(File.ReadAllText(Path.Combine(RealStart.Src, "wwwroot/index.html")), await response.Content.ReadAsStringAsync());
        }
    }
}
