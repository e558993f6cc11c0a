using System;
using System.IO;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using LTax4.Helper;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LTax4.Tests
{
    /// <summary>
    /// The real Program and Startup, over the MariaDB that db/start.sh starts, with the upstream
    /// stand-in server on 127.0.0.1:8022 serving the folder <see cref="UpstreamFolder"/>; plain-http
    /// hosts reach it through http_proxy, as at the start.
    /// </summary>
    public class LTaxApp : WebApplicationFactory<Program>
    {
        public readonly string UpstreamFolder = Directory.CreateTempSubdirectory("ltax4-upstream-").FullName;
        private readonly WebApplication upstream;

        public LTaxApp()
        {
            // The program runs from src/, as at the start: it reads its templates one folder above.
            Directory.SetCurrentDirectory(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../src")));
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:8022");
            Environment.SetEnvironmentVariable("no_proxy", "127.0.0.1,localhost");
            upstream = Upstream.Program.Build(UpstreamFolder, "http://127.0.0.1:8022");
            upstream.StartAsync().Wait();
        }

        protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseContentRoot(Directory.GetCurrentDirectory());

        protected override void Dispose(bool disposing)
        {
            upstream.StopAsync().Wait();
            base.Dispose(disposing);
        }

        /// <summary>Puts a file where the upstream stand-in serves it.</summary>
        public void Serve(string path, string content)
        {
            var file = Path.Combine(UpstreamFolder, path.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, content);
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<LTaxApp>
    {
    }

    public static class Api
    {
        /// <summary>The key that Startup validates tokens with: the setting Secret of src/appsettings.json.</summary>
        public const string Secret = "JWT_SIGNING_KEY_PLACEHOLDER_0000";

        /// <summary>A token made as login makes it: the encrypted uid as Name, the role as Role.</summary>
        public static string Token(int uid = 1, string role = "100", string key = Secret, DateTime? expires = null)
        {
            var handler = new JwtSecurityTokenHandler();
            var descriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new[]
                {
                    new Claim(ClaimTypes.Name, TextEncrypt.Encrypt(uid.ToString())),
                    new Claim(ClaimTypes.Role, role)
                }),
                NotBefore = (expires ?? DateTime.UtcNow.AddHours(6)).AddHours(-7),
                Expires = expires ?? DateTime.UtcNow.AddHours(6),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.ASCII.GetBytes(key)), SecurityAlgorithms.HmacSha256Signature)
            };
            return handler.WriteToken(handler.CreateToken(descriptor));
        }

        /// <summary>A client that sends a token of the given role.</summary>
        public static HttpClient Client(this LTaxApp app, string role = "100", int uid = 1)
        {
            var client = app.CreateClient();
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token(uid, role));
            return client;
        }

        public static StringContent Body(object value)
        {
            return new StringContent(JsonConvert.SerializeObject(value), Encoding.UTF8, "application/json");
        }

        public static async Task<JToken> Json(this HttpResponseMessage response)
        {
            return JToken.Parse(await response.Content.ReadAsStringAsync());
        }
    }
}
