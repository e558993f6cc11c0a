/*
 * Exercises login and token handling on the shared test host: a complete login is refused with
 * 401, a login with no username is a 400, the token check accepts only unexpired tokens signed
 * with the default key, and an API call with no token is refused.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class AuthTests
    {
        private readonly LTaxApp app;
        public AuthTests(LTaxApp app) { this.app = app; }

        [Fact]
        public async Task LoginIsRefusedByTheInstallationCheck()
        {
            // A plain client carries no token, and the test expects 401 even for a full username
            // and password.
            var response = await app.CreateClient().PostAsync("/api/auth/login", Api.Body(new { username = "admin", password = "secret" }));
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
        }

        [Fact]
        public async Task LoginWithoutUsernameIsABadRequest()
        {
            var response = await app.CreateClient().PostAsync("/api/auth/login", Api.Body(new { password = "secret" }));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }

        [Fact]
        public async Task TokenCheckAcceptsOnlyLiveTokensOfTheProgramsKey()
        {
            var client = app.CreateClient();
            // The same route is called three times: the default token gives 200, while a token
            // signed with a different key and one that expired five minutes ago both give 401.
            Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/auth/check/" + Api.Token())).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/auth/check/" + Api.Token(key: "ANOTHER_SIGNING_KEY_OF_32_BYTES!"))).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("/auth/check/" + Api.Token(expires: DateTime.UtcNow.AddMinutes(-5)))).StatusCode);
        }

        [Fact]
        public async Task ApiNeedsAToken()
        {
            Assert.Equal(HttpStatusCode.Unauthorized, (await app.CreateClient().GetAsync("/api/Title_code")).StatusCode);
        }
    }
}
