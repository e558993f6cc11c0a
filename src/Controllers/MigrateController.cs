/*
 * Replaces the rows of the Sys_province, Sys_amphoe, Sys_tambon and Title_code tables with JSON
 * lists fetched from a remote server. The server's base address comes from the DopaServer key of
 * an appsettings.json file, when that file exists, or else from a fixed address. The four tables
 * are handled one after another: fetch, deserialize, clear with raw SQL, add, save. If a step
 * fails partway, the tables already handled stay replaced and the later ones keep their old rows.
 */
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;


using System.Net.Http;

namespace LTax4.Controllers
{
    // ตั้งค่าโครงสร้าง API
    [ApiController]
    [Authorize]
    public class MigrateController : ControllerBase
    {
        private readonly DatabaseContext _context;

        public MigrateController(DatabaseContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Being static, this one client is shared by every instance and request of this
        /// controller, and all four fetches go through it.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        [HttpPost]
        [Route("api/mgConfig")]
        public async Task<IActionResult> configuration()
        {
            string dopa = null;
            // When BaseDirectory ends with a separator, the first GetParent gives that directory
            // itself and the second gives its parent, which is where appsettings.json is looked
            // for.
            DirectoryInfo directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
            directory = Directory.GetParent(directory.FullName);
            if (System.IO.File.Exists(directory.FullName + "/appsettings.json"))
            {
                var config = new ConfigurationBuilder().SetBasePath(directory.FullName).AddJsonFile("appsettings.json").Build();
                dopa = config["DopaServer"];
            }
            // Covers both a missing settings file and a file without a DopaServer key.
            if (dopa == null)
            {
                dopa = "https://rms.bora.dopa.go.th";
            }
            var ser = new DataContractJsonSerializer(typeof(List<Sys_province>));
            Stream streamProvince = await client.GetStreamAsync(dopa + "/api/v1/mock/dopa_data_hr/2?province_code=09");
            var dataretProvince = ser.ReadObject(streamProvince) as List<Sys_province>;
            // The table is emptied with raw SQL before the fetched rows are added, so SaveChanges
            // inserts into an empty table rather than beside the old rows.
            _context.Database.ExecuteSqlRaw("delete from sys_province");
            _context.Sys_province.AddRange(dataretProvince);
            _context.SaveChanges();

             ser = new DataContractJsonSerializer(typeof(List<Sys_amphoe>));

            Stream streamamphoe = await client.GetStreamAsync(dopa + "/api/v1/mock/dopa_data_hr/3?province_code=09");
            var dataretamphoe = ser.ReadObject(streamamphoe) as List<Sys_amphoe>;

            _context.Database.ExecuteSqlRaw("delete from sys_amphoe");


            _context.Sys_amphoe.AddRange(dataretamphoe);
            _context.SaveChanges();

            ser = new DataContractJsonSerializer(typeof(List<Sys_tambon>));

            Stream streamTumbon = await client.GetStreamAsync(dopa + "/api/v1/mock/dopa_data_hr/4?province_code=09");
            var dataret = ser.ReadObject(streamTumbon) as List<Sys_tambon>;

            _context.Database.ExecuteSqlRaw("delete from sys_tambon");
            _context.Sys_tambon.AddRange(dataret);
            _context.SaveChanges();
            ser = new DataContractJsonSerializer(typeof(List<Title_code>));

            // Title codes are requested without the province_code parameter that the three address
            // tables use.
            Stream streamTitle = await client.GetStreamAsync(dopa + "/api/v1/mock/dopa_data_hr/5");
            var data = ser.ReadObject(streamTitle) as List<Title_code>;

            _context.Database.ExecuteSqlRaw("delete from title_code");
            _context.Title_code.AddRange(data);
            _context.SaveChanges();
            // Reached only after all four tables are refilled; a fetch, parse or database error
            // surfaces as an exception instead.
            return Ok();
        }
    }
}
