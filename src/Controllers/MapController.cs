/*
 * Relays map requests from authenticated users to a remote map web service and returns its answers
 * to the browser. Most actions read a server base address from appsettings.json in the directory
 * above the application base directory, use a fixed address when that key is absent, then append a
 * fixed query path plus a search value and send a GET through one shared static HttpClient. A
 * successful response body comes back as 200 OK and any other status as 404. The search action can
 * turn deed or survey numbers into a parcel code through the Land table for the current year, and
 * the map action saves a downloaded image to disk, one request at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using LTax4.Helper;
using Microsoft.AspNetCore.Mvc;
using LTax4.Models;
using Microsoft.Extensions.Configuration;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace LTax4.Controllers
{
    /// <summary>
    /// [Authorize] on the class makes every action require an authenticated user.
    /// </summary>
    [Authorize]
    [ApiController]
    public class MapController : ControllerBase
    {
        /// <summary>
        /// Only the search action queries this context.
        /// </summary>
        private readonly DatabaseContext _context;
        public MapController(DatabaseContext context)
        {
            _context = context;
        }


        /// <summary>
        /// Being static, this client is shared by every request and controller instance, so
        /// connections are reused; getMap is the only action that builds its own client instead.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        // The building map image is one file (22.png): requests write it one at a time.
        private static readonly SemaphoreSlim mapImage = new SemaphoreSlim(1, 1);



        /// <summary>
        /// Request body for api/map/json: JsonProperty gives PostalCode the JSON key "pc" for
        /// Newtonsoft.Json.
        /// </summary>
        public class Search
        {
            private String postalCode;

            [JsonProperty("pc")]
            public String PostalCode
            {
                get { return postalCode; }
                set { postalCode = value; }
            }
        }


        /// <summary>
        /// The fallback request sits in a try with an empty catch, so a failure there leaves
        /// resultWebClient null and ends in 404, while a failure against the configured server
        /// propagates out of the action.
        /// </summary>
        [HttpPost("api/map/json")]
        public async Task<IActionResult> getJson([FromBody]Search s)
        {
            String value = null;
            // When BaseDirectory ends with a separator, for example "/app/bin/", the first
            // GetParent gives "/app/bin" and the second gives "/app", the folder checked for
            // appsettings.json.
            DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent(directory.FullName);
            if (System.IO.File.Exists(directory.FullName + @"/appsettings.json"))
            {
                // The configuration is rebuilt on every call, so edits to the file take effect on
                // the next request.
                var builder = new ConfigurationBuilder().SetBasePath(directory.FullName).AddJsonFile("appsettings.json");
                var config = builder.Build();
                // A missing WSServer key yields null, which selects the fallback address below.
                value = config["WSServer"];
            }

            HttpResponseMessage resultWebClient = null;
            if (value == null)
            {
                value = "http://proapp1.land.go.th:8003";
                Console.WriteLine(value);
                try
                {
                    resultWebClient = await client.GetAsync(value + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + s.PostalCode + "&t=w");
                }
                catch(Exception ex)
                {
                }
            }
            else
            {
                Console.WriteLine("VSSSSL");
                resultWebClient = await client.GetAsync(value + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + s.PostalCode + "&t=w");
            }

            // The null check covers the swallowed exception in the fallback branch.
            if (resultWebClient != null && resultWebClient.IsSuccessStatusCode)
            {
                var responseBody = await resultWebClient.Content.ReadAsStringAsync();
                return Ok(responseBody);
            }
            else
            {
                return NotFound();
            }
        }



        /// <summary>
        /// search_type decides where the url value comes from: 1 uses search_txt as is, while 2 and
        /// 3 use the parcel_code of the current year's Land row whose dn or sn equals search_txt.
        /// Any other type, or no matching row, leaves search_url empty, and the remote service is
        /// still called with an empty url value.
        /// </summary>
        [HttpGet("api/map/search/{search_type}/{search_txt}")]
        public async Task<IActionResult> search(int search_type, String search_txt)
        {
            //1 = parcel code , 2 = dn , 3 = sn
            String value = null;
            DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent(directory.FullName);

            if (System.IO.File.Exists(directory.FullName + @"/appsettings.json"))
            {
                var builder = new ConfigurationBuilder().SetBasePath(directory.FullName).AddJsonFile("appsettings.json");
                var config = builder.Build();
                value = config["WSServer"];
            }

            HttpResponseMessage resultWebClient = null;

            String search_url = String.Empty;
            if (search_type == 1)
            {
                search_url = search_txt;
            }
            else if (search_type == 2)
            {
                LTax4.Helper.General general = new LTax4.Helper.General();
                int current_year = general.getCurrentYear();
                // FirstOrDefault gives null when no row matches; when several match, the query
                // sets no order, so which row is used is up to the database.
                var land = (from l in _context.Land where l.annual == current_year && l.dn == search_txt select l).FirstOrDefault();

                if (land != null)
                {
                    search_url = land.parcel_code;
                }
            }
            else if (search_type == 3)
            {
                LTax4.Helper.General general = new LTax4.Helper.General();
                int current_year = general.getCurrentYear();
                var land = (from l in _context.Land where l.annual == current_year && l.sn == search_txt select l).FirstOrDefault();

                if (land != null)
                {
                    search_url = land.parcel_code;
                }
            }

            // Both branches send the same request and differ only in the base address.
            if (value == null)
            {
                value = "http://proapp1.land.go.th:8003";
                resultWebClient = await client.GetAsync(value + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + search_url + "&t=w");
            }
            else
            {
                resultWebClient = await client.GetAsync(value + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + search_url + "&t=w");
            }

            // No null check is needed here, because a failed GetAsync throws instead of returning
            // null.
            if (resultWebClient.IsSuccessStatusCode)
            {
                var responseBody = await resultWebClient.Content.ReadAsStringAsync();
                return Ok(responseBody);
            }
            else
            {
                return NotFound();
            }
        }


        /// <summary>
        /// Request body for api/map/search; without JsonProperty attributes, the JSON keys are the
        /// property names search_type and sText.
        /// </summary>
        public class SearchMap
        {
            private int searchType;


            public int search_type
            {
                get { return searchType; }
                set { searchType = value; }
            }

            private String searchText;
            public String sText
            {
                get { return searchText; }
                set { searchText = value; }
            }
        }

        /// <summary>
        /// Works like getJson with sText as the url value, but the outer catch turns any exception
        /// into a 200 OK whose text is "Exception occured" followed by the message.
        /// </summary>
        [HttpPost("api/map/search")]
        public async Task<IActionResult> searchMap([FromBody]SearchMap sm)
        {
            try
            {
                String value = null;
                DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
                directory = Directory.GetParent(directory.FullName);

                if (System.IO.File.Exists(directory.FullName + @"/appsettings.json"))
                {
                    var builder = new ConfigurationBuilder().SetBasePath(directory.FullName).AddJsonFile("appsettings.json");
                    var config = builder.Build();
                    value = config["WSServer"];
                }

                HttpResponseMessage resultWebClient = null;

                if (value == null)
                {
                    value = "http://proapp1.land.go.th:8003";
                    Console.WriteLine(value);
                    try
                    {
                        resultWebClient = await client.GetAsync(value + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + sm.sText + "&t=w");
                    }
                    catch (Exception ex)
                    {
                    }
                }
                else
                {
                    Console.WriteLine("VSSSSL");
                    resultWebClient = await client.GetAsync(value + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + sm.sText + "&t=w");
                }

                if (resultWebClient.IsSuccessStatusCode)
                {
                    var responseBody = await resultWebClient.Content.ReadAsStringAsync();
                    return Ok(responseBody);
                }
                else
                {
                    return NotFound();
                }
            }
            catch (Exception e )
            {
                return Ok("Exception occured" + e.Message);
            }
        }

        [HttpGet("api/map/popup/{url}")]
        public async Task<IActionResult> getPopup(String url)
        {
            HttpResponseMessage resultWebClient = null;
            // The route value keeps the %2F of the escaped URL: unescape it. Popups come from the
            // DOL's map hosts (land.go.th, dol.go.th), never from another host.
            var popup = new Uri(Uri.UnescapeDataString(url));
            // The leading dot lets only subdomains through, so the bare domain, or a host that
            // only ends in the same letters without the dot, gets 400. A string that is not an
            // absolute URI makes the Uri constructor throw before this check.
            if (!popup.Host.EndsWith(".land.go.th") && !popup.Host.EndsWith(".dol.go.th"))
            {
                return BadRequest();
            }
            resultWebClient = await client.GetAsync(popup);


            if (resultWebClient.IsSuccessStatusCode)
            {
                var responseBody = await resultWebClient.Content.ReadAsStringAsync();
                return Ok(responseBody);
            }
            else
            {
                return NotFound();
            }
        }





        /// <summary>
        /// Builds the building-map URL from the query string, saves the response body to 22.png in
        /// the base directory, and answers 200 with no body. Each value is pasted in as sent: a
        /// missing key adds an empty string, and a repeated key such as pos=1&amp;pos=2 adds "1,2".
        /// </summary>
        [HttpGet("api/map")]
        public async Task<IActionResult> getMap()
        {
            var province = HttpContext.Request.Query["province"];
            var dol = HttpContext.Request.Query["dol"];
            var bld1 = HttpContext.Request.Query["bld1"];
            var pos = HttpContext.Request.Query["pos"];
            var bldname = HttpContext.Request.Query["bldname"];
            var pdname = HttpContext.Request.Query["pdname"];
            var yypaper = HttpContext.Request.Query["yypaper"];
            var pdno = HttpContext.Request.Query["pdno"];
            var tao = HttpContext.Request.Query["tao"];
            var taoid = HttpContext.Request.Query["taoid"];
            var urlback = HttpContext.Request.Query["urlback"];
            string mapUrl = "http://map.dol.go.th/bld/?province=" + province + "&dol="+dol+"&bld1="+bld1+"&pos="+
                pos+"&bldname="+bldname+"&pdname="+pdname+"&yypaper="+yypaper+"&pdno="+pdno+"&tao="+tao+"&taoid="+taoid+"&urlback="+urlback;

            // FileMode.Create truncates the file and FileShare.None refuses a second writer, so
            // concurrent requests would collide; the semaphore makes them wait instead, within
            // this process only.
            await mapImage.WaitAsync();
            try
            {
                // This client is disposed after each call, and the response body is written
                // whatever its status code.
                using (HttpClient httpClient = new HttpClient())
                using (HttpRequestMessage httpRequestMessage = new HttpRequestMessage(HttpMethod.Get, mapUrl))
                using (Stream stream = await (await httpClient.SendAsync(httpRequestMessage)).Content.ReadAsStreamAsync())
                using (Stream streamToWriteTo = new FileStream(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "22.png"), FileMode.Create, FileAccess.Write, FileShare.None, 3145728, true))


                    await stream.CopyToAsync(streamToWriteTo);
            }
            finally
            {
                // Released in finally so that a failed download or write cannot leave later
                // requests waiting forever.
                mapImage.Release();
            }


            return Ok();
        }


        /// <summary>
        /// Latitude and longitude stay strings and are never parsed, so they reach the remote URL
        /// exactly as the client sent them.
        /// </summary>
        public class LatLng
        {
            private String latitude;
            private String longitude;

            public String lat
            {
                get { return latitude; }
                set { latitude = value; }
            }
            public String lng
            {
                get { return longitude; }
                set { longitude = value; }
            }

        }

        /// <summary>
        /// With no PcURL the url value is "lat,lng", so lat "13.75" and lng "100.5" give
        /// url=13.75,100.5. With PcURL set, LocationWhereSQL and a space come first, and a missing
        /// LocationWhereSQL adds nothing, leaving " 13.75,100.5".
        /// </summary>
        [HttpPost("api/map/search/loc")]
        public async Task<IActionResult> queryByLocation([FromBody]LatLng latLng)
        {
            String pcUrl = null;
            String locationWhereSql = null;
            DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent(directory.FullName);

            if (System.IO.File.Exists(directory.FullName + @"/appsettings.json"))
            {
                var builder = new ConfigurationBuilder().SetBasePath(directory.FullName).AddJsonFile("appsettings.json");
                var config = builder.Build();
                pcUrl = config["PcURL"];
                locationWhereSql = config["LocationWhereSQL"];
            }

            string uri = String.Empty;
            if (pcUrl == null)
            {
                uri = "http://proapp1.land.go.th:8003/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + latLng.lat + "," + latLng.lng + "&t=w";
            }
            else
            {
                uri = pcUrl + "/json/map_v3/map_json_v3.php?qhash=1804290921l4x7gl&url=" + locationWhereSql + " " + latLng.lat + "," + latLng.lng + "&t=w";
            }


            HttpResponseMessage resultWebClient = await client.GetAsync(uri);
            if (resultWebClient.IsSuccessStatusCode)
            {
                var responseBody = await resultWebClient.Content.ReadAsStringAsync();

                JsonSerializer serializer = new JsonSerializer();
                // Unlike the other actions, the body is parsed so that the client gets JSON rather
                // than a string; a body that is not valid JSON makes DeserializeObject throw.
                var jsonObject = JsonConvert.DeserializeObject(responseBody);
                return Ok(jsonObject);
            }
            else
            {
                return NotFound();
            }
        }

    }
}
