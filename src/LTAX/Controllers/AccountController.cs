/*
 * Handles sign-in and token checks for the API. The login action first runs two gating checks, a
 * row count on the system_hide_tmp table and the byte length of a fixed executable path, and skips
 * them only when a config/info.json file defines main_to. If both pass, or are skipped, it matches
 * the credentials against user_table and issues a six-hour HMAC-SHA256 JWT. It returns that token
 * with lookup data from General. The other actions are a plain reachability probe and a
 * token-expiry check delegated to IUserService.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Text;
using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;
using IConfiguration = Microsoft.Extensions.Configuration.IConfiguration;

namespace LTAX.Controllers
{
    [ApiController]
    public class AccountController : ControllerBase
    {
        public class LoginResult
        {
            public string access_token { get; set; }
        }

        private readonly DatabaseContext _context;
        private IUserService userService;
        private readonly AppSettings appSettings;
        /// <summary>
        /// All three dependencies arrive by injection; only the AppSettings value is unwrapped, and
        /// its Secret becomes the JWT signing key.
        /// </summary>
        public AccountController(IUserService userService, DatabaseContext context, IOptions<AppSettings> appSettings)
        {
            this.userService = userService;
            this.appSettings = appSettings.Value;
            this._context = context;

        }
        [Route("api/auth/login")]
        [HttpPost]
        public ActionResult login([FromBody] LoginModel model)
        {

            // The info.json lookup is made against the directory reached after two GetParent steps
            // from the app's base directory.
            DirectoryInfo dir = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            dir = Directory.GetParent(dir.FullName);

            // If the file is missing, the gating checks always run; if it exists, they run only
            // when main_to is absent.
            if (System.IO.File.Exists(dir.FullName + @"\config\info.json"))
            {
                var builder = new ConfigurationBuilder().SetBasePath(dir.FullName).AddJsonFile("config/info.json");
                var config = builder.Build();

                // The indexer returns null when the key is missing, so any value at all for
                // main_to, even an empty string, skips both checks.
                if (config["main_to"] == null)
                {
                    int ress = 0;

                    // The connection is opened explicitly because a command created straight from
                    // GetDbConnection does not open it.
                    var conn = _context.Database.GetDbConnection();
                    using (var command = conn.CreateCommand())
                    {
                        command.CommandText = @"SELECT COUNT(id) FROM system_hide_tmp";
                        _context.Database.OpenConnection();

                        using (var query = command.ExecuteReader())
                        {
                            while (query.Read())
                            {
                                // COUNT yields a single row, so the loop assigns once; with no
                                // row, ress stays 0 and the next check fails.
                                ress = query.GetInt32(0);
                            }
                        }
                    }

                    //Check ค่า All db count
                    if (ress != 45)
                    {
                        return Unauthorized();
                    }

                    // FileInfo.Length throws FileNotFoundException when the file does not exist,
                    // so a missing executable surfaces as an exception rather than Unauthorized.
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(@"C:\program_files\LT_AX\LT_ax.exe");
                    var file = fileInfo.Length;
                    if (file != 396)
                    {
                        return Unauthorized();
                    }
                }

            }
            else
            {
                // This block repeats the same two checks as the main_to branch.
                int ress = 0;

                var conn = _context.Database.GetDbConnection();
                using (var command = conn.CreateCommand())
                {
                    command.CommandText = @"SELECT COUNT(id) FROM system_hide_tmp";
                    _context.Database.OpenConnection();

                    using (var query = command.ExecuteReader())
                    {
                        while (query.Read())
                        {
                            ress = query.GetInt32(0);
                        }
                    }
                }

                //Check ค่า All db count
                if (ress != 45)
                {
                    return Unauthorized();
                }

                System.IO.FileInfo fileInfo = new System.IO.FileInfo(@"C:\program_files\LT_AX\LT_ax.exe");
                var file = fileInfo.Length;
                if (file != 396)
                {
                    return Unauthorized();
                }
                    
            }

            if (ModelState.IsValid)
            {
                // The row must match username and password exactly and have u_status 0;
                // FirstOrDefault gives null when nothing matches.
                User_table login = _context.user_table.Where(m => m.username == model.username && m.pass_word == model.password && m.u_status == 0).FirstOrDefault();

                if (login == null)
                {
                    // Credential failures come back as HTTP 200 with status_code 401 in the body,
                    // unlike the gating failures, which use a real 401 response.
                    return Ok(new { status_code = 401 });
                }
                // A matched row whose uid is 0 is rejected the same way.
                if (login.uid == 0)
                {
                    return Ok(new { status_code = 401 });
                }

                // generate token that is valid for 6 hours
                var userDetail = new User_table
                {
                    uid = login.uid,
                    first_name = login.first_name,
                    last_name = login.last_name,
                    role = login.role,
                    username = login.username,
                    u_status = login.u_status
                };

                var tokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
                DefConfig config;
                // The secret's ASCII bytes form the symmetric HMAC-SHA256 key, so tokens validate
                // only against the same Secret.
                var tokenKey = Encoding.ASCII.GetBytes(appSettings.Secret);
                // The Name claim carries the uid after TextEncrypt.Encrypt, not the raw number,
                // and Role carries the role as text.
                var tokenDescriptor = new SecurityTokenDescriptor
                {
                    Subject = new ClaimsIdentity(new Claim[]{
                        new Claim(ClaimTypes.Name, TextEncrypt.Encrypt(Convert.ToString(userDetail.uid))),
                        new Claim(ClaimTypes.Role, Convert.ToString(userDetail.role))
                    }),
                    Expires = DateTime.UtcNow.AddHours(6),
                    SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(tokenKey), SecurityAlgorithms.HmacSha256Signature)
                };
                var securityToken = tokenHandler.CreateToken(tokenDescriptor);
                // WriteToken turns the token into its compact string, which is sent to the client
                // inside userDetail.
                userDetail.token = tokenHandler.WriteToken(securityToken);

                General gn = new General();

                // getDefaultConfig must run first, because its amphoe value selects which tambon
                // rows are loaded.
                config = gn.getDefaultConfig();
                List<Sys_tambon> listTambonData = gn.getTambonByID(config.amphoe);
                List<Title_code> listData = gn.getTitle();
                List<BuildingType> listBuildingType = gn.getBType();

                return Ok(new { status_code = 200, userDetail = userDetail, listTambonData = listTambonData, listData = listData, config = config, listBuildingType = listBuildingType });
            }

            // Reached only when model binding fails, and answered in the same HTTP 200 with
            // status_code 401 form.
            return Ok(new { status_code = 401 });
        }

        [Route("api/check")]
        [HttpGet]
        public ActionResult index()
        {
            return Ok("Hello");
        }

        [Route("/auth/check/{id}")]
        [HttpGet]
        public ActionResult checkLogin(string id)
        {
            // A true result from checkTokenExpire yields an empty 200; anything else yields 401.
            if (this.userService.checkTokenExpire(id))
            {
                return Ok();
            }
            else
            {
                return Unauthorized();
            }
        }
    }
}
