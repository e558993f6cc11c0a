/*
 * Checks a username and password against active rows of the user table and issues a 24-hour
 * HMAC-SHA256 JWT whose name claim holds the encrypted uid and whose role claim holds the role.
 * Authenticate calls checkCredentials, which leaves the matched user in the user_info field;
 * Authenticate then reads that field, so the two share instance state. getUserById decrypts that
 * name claim to load an active user. checkTokenExpire validates a token with the same secret that
 * signed it.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using LTax4.Models;
using Microsoft.Extensions.Options;
using LTax4.Helper;
using Microsoft.IdentityModel.Tokens;
using Google.Cloud.Storage.V1;
using Google.Apis.Auth.OAuth2;
using Microsoft.AspNetCore.Http;

namespace LTax4.services
{
    public class UserService : IUserService
    {
        /// <summary>
        /// Source of Secret, the key used both for signing in checkCredentials and for validating
        /// in checkTokenExpire.
        /// </summary>
        private readonly AppSettings appSettings;
        /// <summary>
        /// Written by checkCredentials and read right after by Authenticate; it is null after a
        /// failed match.
        /// </summary>
        private User_table user_info;
        public UserService(IOptions<AppSettings> appSettings)
        {
            this.appSettings = appSettings.Value;
        }

        /// <summary>
        /// Returns true and fills user_info with a trimmed copy plus a fresh token when username,
        /// password and u_status 0 all match; returns false on no match or on any exception.
        /// </summary>
        bool checkCredentials(string username, string password)
        {
            using (var db = new DatabaseContext())
            {
                try
                {
                    this.user_info = db.user_table.
                            Where(x => 
                                x.username == username &&
                                x.pass_word == password && 
                                x.u_status==0
                             ).FirstOrDefault();

                    if (this.user_info == null)
                    return false;

                    // Only the listed columns are copied into a new object, so pass_word and any
                    // other columns stay unset on what is returned.
                    this.user_info = new User_table 
                    {
                        uid = this.user_info.uid,
                        first_name = this.user_info.first_name,
                        last_name = this.user_info.last_name,
                        role = this.user_info.role,
                        username = this.user_info.username,
                        u_status = this.user_info.u_status
                    };

                    var tokenHandler = new JwtSecurityTokenHandler();
                    // The secret's ASCII bytes become the symmetric key; checkTokenExpire derives
                    // its key the same way, so tokens validate only while the secret is unchanged.
                    var key = Encoding.ASCII.GetBytes(appSettings.Secret);
                    var tokenDescriptor = new SecurityTokenDescriptor
                    {
                        Subject = new ClaimsIdentity(new[]{
                        new Claim(ClaimTypes.Name,TextEncrypt.Encrypt(Convert.ToString(this.user_info.uid))),
                        new Claim(ClaimTypes.Role,Convert.ToString(this.user_info.role)),
                    })
                        ,
                        Expires = DateTime.UtcNow.AddHours(24),
                        SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256)
                    };
                    var token = tokenHandler.CreateToken(tokenDescriptor);
                    // The serialized token is stored on the copied user, so the caller gets it
                    // together with the profile.
                    this.user_info.token = tokenHandler.WriteToken(token);

                    return true;
                }
                catch (System.Exception)
                {

                    // Any failure, whether in the query or in token creation, is reported as a
                    // failed login.
                    return false;

                }
            }

        }

        /// <summary>
        /// On failure returns a new, empty User_table rather than null, so callers must check a
        /// field such as token or uid to tell success.
        /// </summary>
        public User_table Authenticate(string username, string password)
        {
            User_table try_get_userInfo = new User_table();
            if (checkCredentials(username, password))
            {

                try_get_userInfo = this.user_info;

                try_get_userInfo.pass_word = null;

            }

            return try_get_userInfo;
        }

        /// <summary>
        /// Takes the encrypted uid from the token's name claim and returns a User_table holding
        /// only uid and first_name. Returns null for null or empty input, an empty decryption
        /// result, or no user with u_status 0.
        /// </summary>
        public User_table getUserById(string userId)
        {
            User_table userInfo = null;
            if (userId == null || userId == string.Empty)
            {
                return userInfo;
            }

            using (var db = new DatabaseContext())
            {
                string decrypt_uid = TextEncrypt.Decrypt(userId);

                if (decrypt_uid == string.Empty)
                    return userInfo;

                var currentUser = db.user_table
                                    .Where(x => x.uid == Convert.ToInt32(decrypt_uid))
                                    .Where(x => x.u_status == 0)
                                    .FirstOrDefault();

                if (currentUser == null)
                {
                    return userInfo;
                }

                userInfo = new User_table
                {
                    uid = currentUser.uid,
                    first_name = currentUser.first_name
                };

                return userInfo;
            }
        }

        /// <summary>
        /// Returns true when ValidateToken accepts the token with this secret's key, with the
        /// issuer and audience checks turned off. Any exception, such as a bad signature, a
        /// malformed token or an expired one under the library's default lifetime check, gives
        /// false.
        /// </summary>
        public bool checkTokenExpire(string token)
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            var key = Encoding.ASCII.GetBytes(appSettings.Secret);
            try
            {
                tokenHandler.ValidateToken(token, new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = new SymmetricSecurityKey(key),
                    ValidateIssuer = false,
                    ValidateAudience = false
                }, out SecurityToken validatedToken);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
