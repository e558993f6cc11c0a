/*
 * Sets up the web host's services and request pipeline: a MySQL-backed DatabaseContext,
 * AutoMapper, a scoped user service, JWT bearer authentication, optional cloud storage, open CORS
 * policies, and MVC with JSON and CSV formatters. Settings come from an appsettings.json found by
 * applying Directory.GetParent twice to the application base directory, and each method reads that
 * file itself. Configure places CORS and authentication before MVC, forwards /api requests to a
 * backend endpoint, and serves static files last.
 */
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using LTax4.Models;
using MySql.EntityFrameworkCore.Extensions;
using Microsoft.AspNetCore.Http;
using ProxyKit;
using AutoMapper;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using LTax4.services;
using Microsoft.AspNetCore.CookiePolicy;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using System.Net.Http;
using Microsoft.EntityFrameworkCore;
using AspNetCore.RouteAnalyzer;
using WebApiContrib.Core.Formatter.Csv;

namespace LTax4
{
    public class Startup
    {
        private IHostingEnvironment _currentEnvironment;
        public Startup(IHostingEnvironment env)
        {
            _currentEnvironment = env;
        }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            services.Configure<CookiePolicyOptions>(options =>
            {
                // This lambda determines whether user consent for non-essential cookies is needed for a given request.
                options.CheckConsentNeeded = context => true;
                options.MinimumSameSitePolicy = SameSiteMode.None;
            });

            // Creates one DatabaseContext per request scope, so every service resolved within a
            // request shares the same tracked entities.
            services.AddEntityFrameworkMySQL().AddDbContext<DatabaseContext>(ServiceLifetime.Scoped);
            services.AddProxy();
            services.AddAutoMapper(typeof(Startup));

            services.AddRouteAnalyzer();
            services.AddScoped<IUserService, UserService>();

            // configure jwt authentication: the signing key is the setting Secret of appsettings.json
            var secret = new ConfigurationBuilder().SetBasePath(Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).FullName).FullName)
                .AddJsonFile("appsettings.json").Build()["Secret"];
            services.Configure<LTax4.Helper.AppSettings>(appSettings => appSettings.Secret = secret);
            // Each character of the secret becomes one key byte, and non-ASCII characters become
            // '?'.
            var key = Encoding.ASCII.GetBytes(secret);
            services.AddAuthentication(x =>
            {
                x.DefaultAuthenticateScheme = JwtBearerDefaults.AuthenticationScheme;
                x.DefaultChallengeScheme = JwtBearerDefaults.AuthenticationScheme;
            })
            .AddJwtBearer(x =>
            {
                x.RequireHttpsMetadata = false;
                x.SaveToken = true;
                // Only the signature and expiry are checked, so the issuer and audience may be
                // anything. With ClockSkew zero, a token is rejected as soon as its exp time
                // passes, with none of the library's default five-minute grace.
                x.TokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = new SymmetricSecurityKey(key),
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    ValidateLifetime = true,
                    ClockSkew = TimeSpan.Zero
                };
                x.Events = new JwtBearerEvents
                {
                    OnTokenValidated = context =>
                    {
                        var userService = context.HttpContext.RequestServices.GetRequiredService<IUserService>();
                        return Task.CompletedTask;
                    }
                };

            });

            DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent(directory.FullName);
            if (System.IO.File.Exists( directory.FullName+ "/appsettings.json"))
            {
                IConfigurationRoot configuration = new ConfigurationBuilder()
                .SetBasePath(directory.FullName)
                .AddJsonFile("appsettings.json").Build();
                // The comparison is exact and case-sensitive. "True" registers GoogleCloudStorage
                // as a single shared ICloudStorage, while "true" or a missing key takes the else
                // branch, where no ICloudStorage is registered.
                if (configuration["AllowLocalStorage"] == "True")
                {
                    Console.WriteLine("Storage is local, loading GoogleCloudStorage configuration");
                    services.AddSingleton<ICloudStorage, GoogleCloudStorage>();
                }
                else
                {
                    Console.WriteLine("Bussiness storage, loading Cloud storage configuration");
                }
            }

                // Both policies accept every origin through SetIsOriginAllowed while still
                // allowing credentials. UseCors() without a name applies the default policy, and
                // "AllowAll" applies only where a policy is named.
                services.AddCors(options =>
                                    {options.AddDefaultPolicy(builder =>
                                        { builder.SetIsOriginAllowed(_ => true)
                                                 .AllowAnyHeader()
                                                 .AllowAnyMethod()
                                                 .AllowCredentials();
                                     });
                                     options.AddPolicy("AllowAll",builder =>
                                        { builder.SetIsOriginAllowed(_ => true)
                                                 .AllowAnyHeader()
                                                 .AllowAnyMethod()
                                                 .AllowCredentials();
                                     });
                    });
            

            // Endpoint routing is turned off because UseMvc with a route table needs it off.
            services.AddMvc(o => o.EnableEndpointRouting = false).SetCompatibilityVersion(CompatibilityVersion.Version_2_1).AddNewtonsoftJson(options => {
                // When the serializer meets an object it is already serializing, it leaves out
                // that property instead of throwing.
                options.SerializerSettings.ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling.Ignore;
                 })
            .AddCsvSerializerFormatters(); // Support Csv serializer. 
                
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
       
            if (!env.IsDevelopment())
            {
                app.UseExceptionHandler("/index.html");
            }

            DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent(directory.FullName);
            string endpoint = null;
            if (System.IO.File.Exists(directory.FullName + "/appsettings.json"))
            {
                IConfigurationRoot configuration = new ConfigurationBuilder()
                .SetBasePath(directory.FullName)
                .AddJsonFile("appsettings.json").Build();
                endpoint = configuration["endpoint"];
            }
                if (endpoint == null)
            {
                endpoint = "http://localhost:8022";
            }
            // CORS headers and the authenticated user must be set before MVC runs controllers, so
            // these calls come first.
            app.UseCors();
            app.UseAuthentication();
            // Maps "/" to Home.index by default. Requests that match no controller action pass on
            // to the middleware below.
            app.UseMvc(routes =>
            {
                routes.MapRoute(
                    name: "default",
                    template: "{controller=Home}/{action=index}/{id?}");
            });
            // Requests whose path starts with /api branch off here and never reach the static file
            // middleware. RunProxy ends that branch and returns the backend's response.
            app.Map("/api", apiApp =>
            {
                apiApp.RunProxy(async context =>
                {
                    var forwardContext = context.ForwardTo(endpoint);
                    return await forwardContext.Send();
                });
            });
           // Rewrites a directory request to its default file, such as index.html. It must come
           // before UseStaticFiles, which then serves that file.
           app.UseDefaultFiles();
            app.UseStaticFiles();  
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
        }
    }
}
