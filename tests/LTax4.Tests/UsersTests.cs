/*
 * Tests the user endpoints through clients acting in different roles. The default app.Client(),
 * named admin here, is compared with app.Client(role, uid), which acts as a signed-in user with
 * that role and uid. Create posts a role-200 user with a unique name and returns its uid for the
 * later steps.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using LTax4.Models;
using Xunit;

namespace LTax4.Tests
{
    [Collection("app")]
    public class UsersTests
    {
        private readonly LTaxApp app;
        public UsersTests(LTaxApp app) { this.app = app; }

        private async Task<int> Create(string username)
        {
            var created = await app.Client().PostAsync("/api/users", Api.Body(new { username, pass_word = "secret", first_name = "สมชาย", last_name = "ใจดี", role = 200 }));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            // The 201 body carries the new row, and its uid drives the later requests.
            return (int)(await created.Json())["uid"];
        }

        [Fact]
        public async Task UserIsCreatedReadUpdatedAndRetired()
        {
            var admin = app.Client();
            int uid = await Create("u" + Guid.NewGuid().ToString("N"));
            Assert.Contains(await (await admin.GetAsync("/api/users")).Json(), u => (int)u["uid"] == uid);
            Assert.Equal("สมชาย", (string)(await (await admin.GetAsync("/api/users/" + uid)).Json())["first_name"]);

            var self = app.Client("200", uid);
            Assert.Equal(uid, (int)(await (await self.GetAsync("/api/users/current")).Json())["uid"]);
            // The update by id sets role 300 and a new password.
            Assert.Equal(HttpStatusCode.NoContent, (await admin.PutAsync("/api/users/" + uid, Api.Body(new { uid, first_name = "สมหญิง", last_name = "ใจดี", role = 300, pass_word = "changed" }))).StatusCode);
            // Updating through /current changes the name fields and the username, but the database
            // check shows the role stays 300 and u_status stays 0.
            Assert.Equal(HttpStatusCode.NoContent, (await self.PutAsync("/api/users/current", Api.Body(new { username = "renamed", first_name = "สมหญิง", last_name = "ใจงาม", role = 100, u_status = 1 }))).StatusCode);
            using (var db = new DatabaseContext())
            {
                var user = db.user_table.Single(u => u.uid == uid);
                Assert.Equal(("สมหญิง", "ใจงาม", 300, 0, "changed", "renamed"), (user.first_name, user.last_name, user.role, user.u_status, user.pass_word, user.username));
            }

            // Delete retires the user by setting u_status to 1 and answers the row, and the list
            // then leaves the user out.
            Assert.Equal(1, (int)(await (await admin.DeleteAsync("/api/users/" + uid)).Json())["u_status"]);
            Assert.DoesNotContain(await (await admin.GetAsync("/api/users")).Json(), u => (int)u["uid"] == uid);
        }

        [Fact]
        public async Task UserRequestsAreRefusedWhereTheCodeChecksThem()
        {
            var admin = app.Client();
            string name = "u" + Guid.NewGuid().ToString("N");
            int uid = await Create(name);
            // A second create with a username already taken is refused.
            Assert.Equal(HttpStatusCode.BadRequest, (await admin.PostAsync("/api/users", Api.Body(new { username = name, role = 200 }))).StatusCode);
            // A role-200 user may not read another user's record.
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200", uid).GetAsync("/api/users/999999")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("/api/users/999999")).StatusCode);
            // The uid in the body must match the one in the path.
            Assert.Equal(HttpStatusCode.BadRequest, (await admin.PutAsync("/api/users/" + uid, Api.Body(new { uid = uid + 1 }))).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await admin.PutAsync("/api/users/999999", Api.Body(new { uid = 999999 }))).StatusCode);
            // A role-200 user may not change their own role through the by-id route.
            Assert.Equal(HttpStatusCode.Forbidden, (await app.Client("200", uid).PutAsync("/api/users/" + uid, Api.Body(new { uid, role = 100 }))).StatusCode);
            // A role-100 user deleting their own account gets 400, not 403.
            Assert.Equal(HttpStatusCode.BadRequest, (await app.Client("100", uid).DeleteAsync("/api/users/" + uid)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await admin.DeleteAsync("/api/users/999999")).StatusCode);
        }
    }
}
