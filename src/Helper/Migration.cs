/*
 * Pulls tax data from a remote HTTP source to replace local database tables, and copies records
 * forward into a new tax year. Each import job loads an LtaxTask by id and uses its param as a
 * path segment of the source URL. It fetches a JSON list, truncates the target table, inserts the
 * list and then sets the task's flag to 2; all jobs but owner first save the flag as 1. Jobs share
 * one DatabaseContext per Migration instance and one static HttpClient, and several end by
 * rebuilding land_tax_land from land. The remaining methods rewrite old-year land uses, owners,
 * buildings, building uses and condo rooms so their ids and references point at the new year's
 * copies.
 */
using Dapper;
using Z.EntityFramework.Extensions;
using LTax4.Models;
using LTax4.Models.task;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;

using MySql.Data.MySqlClient;

namespace LTax4.Helper
{
    public class Migration
    {
        /// <summary>
        /// Created once per instance and used by every method, so a setting changed on it, such as
        /// AutoDetectChangesEnabled turned off in a job, stays in force for later calls on the same
        /// instance.
        /// </summary>
        private readonly LTax4.Models.DatabaseContext db;
        /// <summary>
        /// Used only for getCurrentYear in ImportLandAsync.
        /// </summary>
        private General general;
        public Migration()
        {
            db = new LTax4.Models.DatabaseContext();
            general = new General();
        }
        /// <summary>
        /// Static, so one HttpClient is shared by every Migration instance and every job; no base
        /// address is set, and each call passes a full URL.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Replaces title_code with the source's title code list. The flag is saved as 1 before the
        /// download, so a failed fetch or insert leaves the task at 1; it becomes 2 only after the
        /// new rows are saved.
        /// </summary>
        public async Task<bool> basicInformationAsync(int jobid)
        {
            // Find returns null for an unknown jobid and the next line then throws, so the task
            // row must exist before any job runs.
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            // Update marks every property of the task as modified, so the flag is written even
            // where change detection has been turned off.
            db.LtaxTask.Update(task);
            db.SaveChanges();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<Title_code>));
            // task.param becomes the path segment before /api/titlecode; a param of abc requests
            // abc/api/titlecode on the source host.
            Stream stream = await client.GetStreamAsync("http://tax-source.example/" + api_dbd + "/api/titlecode");
            // The as cast yields null when the parsed result is not a List<Title_code>.
            List<Title_code> title_codes = serializer.ReadObject(stream) as List<Title_code>;
            // The download and parse run before this truncate, so an exception from either leaves
            // the old title_code rows in place; the truncate itself runs at once, outside
            // SaveChanges.
            db.Database.ExecuteSqlRaw("truncate table title_code");
            db.Title_code.AddRange(title_codes);
            db.SaveChanges();
            // Find first looks in the context's tracked entities, so this returns the same task
            // object rather than a fresh copy from the database.
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            return true;
        }
        /// <summary>
        /// Replaces the owner table with the source's owner list and marks the task finished.
        /// </summary>
        public async Task<bool> owner(int jobid)
        {
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            string api_dbd = task.param;
            // Unlike the other jobs, this reads the body as a string, parses it with Json.NET and
            // never sets the flag to 1.
            HttpResponseMessage response = await client.GetAsync("http://tax-source.example/" + api_dbd + "/api/owner");
            string responseBody = await response.Content.ReadAsStringAsync();
            List<Owner> owners = JsonConvert.DeserializeObject<List<Owner>>(responseBody);
            Console.WriteLine("Count " + owners.Count().ToString());
            db.Database.ExecuteSqlRaw("truncate table owner");
            // BulkInsertAsync writes the rows straight to the owner table without the change
            // tracker, so the later SaveChanges saves only the task flag.
            await db.BulkInsertAsync(owners, bulk =>
            {
                bulk.Table = "owner";
            });
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            return true;
        }
        /// <summary>
        /// Replaces the land table with the source data, stamps every row with the current year and
        /// rebuilds land_tax_land from it.
        /// </summary>
        public async Task<bool> ImportLandAsync(int jobid)
        {
            // Read once before any change, so every land row of this run gets the same year value.
            int c_yr = general.getCurrentYear();
            var task =  db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            
            // The bulk inserts below bypass the change tracker; the task saves still work because
            // Update sets the task's state explicitly.
            db.ChangeTracker.AutoDetectChangesEnabled = false;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<Land>));
            Stream stream = await client.GetStreamAsync("http://tax-source.example/" + api_dbd + "/api/land");
            List<Land> lands = serializer.ReadObject(stream) as List<Land>;
            db.Database.ExecuteSqlRaw("truncate table land");
            // The table is empty after the truncate, so any id the database generates starts again
            // from 1.
            db.Database.ExecuteSqlRaw("alter table land auto_increment=1");
            // bulk.Table names the destination table for the insert.
            db.BulkInsert(lands, bulk => bulk.Table = "land");
            // c_yr is an int, so the appended text is only digits; a value n gives update land set
            // c_yr =n, overwriting c_yr on every row whatever the source sent.
            db.Database.ExecuteSqlRaw("update land set c_yr =" + c_yr);
            // Runs after the bulk insert and the c_yr update, so each freshly numbered land id is
            // copied into the emptied land_tax_land together with the year just set.
            db.Database.ExecuteSqlRaw("truncate table land_tax_land");
            db.Database.ExecuteSqlRaw("INSERT INTO land_tax_land(land_id,c_yr) SELECT id AS land_id,c_yr FROM land");
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            return true;
        }
        /// <summary>
        /// Replaces land_owner with the source's land relation list and then rebuilds
        /// land_tax_land; the flag goes to 1 before the download and to 2 after.
        /// </summary>
        public async Task<bool> landOwner(int jobid)
        {
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            
            db.ChangeTracker.AutoDetectChangesEnabled = false;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<LandOwner>));
            Stream stream = await client.GetStreamAsync("http://tax-source.example/" + api_dbd + "/api/landRelation");
            List<LandOwner> landOwners = serializer.ReadObject(stream) as List<LandOwner>;
            db.Database.ExecuteSqlRaw("truncate table land_owner");
            db.Database.ExecuteSqlRaw("alter table land_owner auto_increment=1");
            Console.WriteLine("Count landOwners " + landOwners.Count.ToString());
            // No table name is given, so the destination is the table the LandOwner entity maps
            // to.
            db.BulkInsert(landOwners);
            // The same land-to-land_tax_land copy runs in each land, land-owner, land-use and
            // building job, each after clearing land_tax_land, so it holds one row per land id.
            db.Database.ExecuteSqlRaw("truncate table land_tax_land");
            db.Database.ExecuteSqlRaw("INSERT INTO land_tax_land(land_id,c_yr) SELECT id AS land_id,c_yr FROM land");
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            return true;
        }
        /// <summary>
        /// Replaces landused with the source's land use list. It returns no value, so a caller
        /// learns of failure only through an exception and a flag left at 1.
        /// </summary>
        public async Task LandusedMG(int jobid)
        {
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            
            db.ChangeTracker.AutoDetectChangesEnabled = false;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<Landused>));
            Stream stream = await client.GetStreamAsync("http://tax-source.example/" + api_dbd + "/api/landUse");
            List<Landused> landuseds = serializer.ReadObject(stream) as List<Landused>;
            db.Database.ExecuteSqlRaw("truncate table landused");
            db.Database.ExecuteSqlRaw("alter table landused auto_increment=1");
            db.BulkInsert(landuseds, bulk => bulk.Table = "landused");
            // This job does not change land, so the rebuild reproduces the ids and years already
            // there.
            db.Database.ExecuteSqlRaw("truncate table land_tax_land");
            db.Database.ExecuteSqlRaw("INSERT INTO land_tax_land(land_id,c_yr) SELECT id AS land_id,c_yr FROM land");
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
        }
        /// <summary>
        /// Replaces building with the source's building list and rebuilds land_tax_land, with the
        /// same flag steps as LandusedMG.
        /// </summary>
        public async Task BuildingMG(int jobid)
        {
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            
            db.ChangeTracker.AutoDetectChangesEnabled = false;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<Building>));
            Stream stream = await client.GetStreamAsync("http://tax-source.example/" + api_dbd + "/api/building");
            List<Building> buildings = serializer.ReadObject(stream) as List<Building>;
            db.Database.ExecuteSqlRaw("truncate table building");
            db.Database.ExecuteSqlRaw("alter table building auto_increment=1");
            db.BulkInsert(buildings, bulk =>
            {
                bulk.Table = "building";
            });
            db.Database.ExecuteSqlRaw("truncate table land_tax_land");
            db.Database.ExecuteSqlRaw("INSERT INTO land_tax_land(land_id,c_yr) SELECT id AS land_id,c_yr FROM land");
            db.SaveChanges();
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
        }
        /// <summary>
        /// Same steps for building uses: it truncates bu and bulk-inserts with no table name, so
        /// the destination is whatever table BuildingUsed maps to.
        /// </summary>
        public async Task ImportBuildingUsedAsync(int jobid)
        {
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            
            db.ChangeTracker.AutoDetectChangesEnabled = false;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(List<BuildingUsed>));
            Stream stream = await client.GetStreamAsync("http://tax-source.example/" + api_dbd + "/api/BuildingUsed");
            List<BuildingUsed> buildingUseds = serializer.ReadObject(stream) as List<BuildingUsed>;
            db.Database.ExecuteSqlRaw("truncate table bu");
            db.Database.ExecuteSqlRaw("alter table bu auto_increment=1");
            db.BulkInsert(buildingUseds);
            db.Database.ExecuteSqlRaw("truncate table land_tax_land");
            db.Database.ExecuteSqlRaw("INSERT INTO land_tax_land(land_id,c_yr) SELECT id AS land_id,c_yr FROM land");
            db.SaveChanges();
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
        }

        //--------- signboard  -----------
        public class SignboardOld
        {
            /// <summary>
            /// Shape of one signboardHeader row as parsed by Json.NET; property names must match
            /// the JSON keys, ignoring case, and the Dapper parameters below are built from them.
            /// </summary>
            public int id { get; set; }
            public int? owner_id { get; set; }
            public int? annual { get; set; }
            public string s_code { get; set; }
            public string s_name { get; set; }
            public string setup_date { get; set; }
            public string parcel_code { get; set; }
            public string b_code { get; set; }
            public string address { get; set; }
            public string moo { get; set; }
            public string soi { get; set; }
            public string road { get; set; }
            public string tambon_id { get; set; }
            public string community { get; set; }
            public string nearby { get; set; }
            public string bkm { get; set; }
            public int? s_location { get; set; }
            public string s_other { get; set; }
            public int? s_option { get; set; }
            public int? s_character { get; set; }
            public int? sign_type_id { get; set; }
            public double? sw { get; set; }
            public double? sl { get; set; }
            public double? sa { get; set; }
            public int? no_side { get; set; }
            public int? stu { get; set; }
            public string s_desc { get; set; }
            public int? sm { get; set; }
            public int? srate { get; set; }
            public double? tax { get; set; }
            public string note { get; set; }
            public int? uid { get; set; }
            public DateTime? create_at { get; set; }
            public DateTime? modify_at { get; set; }
            public int? tax_status { get; set; }
        }
        public class SignboardImage
        {
            /// <summary>
            /// Id is stored in signboard_id, linking each image to a header row.
            /// </summary>
            public int Id { get; set; }
            public string img_name { get; set; }
        }
        /// <summary>
        /// Synchronous job that replaces signboard and signboard_image over a direct MySQL
        /// connection, then marks the task finished; a failure is thrown to the caller, and the
        /// task keeps its flag.
        /// </summary>
        public bool signboard(int jobid)
        {
            LTax4.Models.task.LtaxTask task = db.LtaxTask.Find(jobid);
            task.flag = 1;
            string api_dbd = task.param;
            db.LtaxTask.Update(task);
            db.SaveChanges();

            DateTime now = DateTime.Now;
            // Result blocks the calling thread until the body is read, which keeps the method
            // synchronous.
            var headerJson = client.GetAsync("http://tax-source.example/" + api_dbd + "/api/signboardHeader").Result.Content.ReadAsStringAsync().Result;
            var signboard_headers = JsonConvert.DeserializeObject<List<SignboardOld>>(headerJson);

            // A separate MySQL connection built from the context's connection string and disposed
            // when the block ends; Dapper opens it for each call while it is closed.
            using (var ConnectionDB = new MySqlConnection(db.getConnectionString()))
            {
                try
                {
                    // Runs before any insert, so if a later insert throws, signboard holds only
                    // the rows written so far.
                    ConnectionDB.Query("TRUNCATE TABLE `signboard`");

                    // annual, b_code, nearby, bkm, create_at and modify_at take values written
                    // into this SQL text; every other column takes the matching item property.
                    string sqlStrHeader = @"insert into signboard (
id, owner_id, annual, s_code, s_name, setup_date, parcel_code, b_code, address, moo, soi,  road, 
tambon_id, community, nearby, bkm, s_location, s_other, s_option, s_character, sign_type_id, sw, sl, 
sa, no_side, stu, s_desc, sm, srate, tax, note, uid, create_at, modify_at, tax_status) values (
@id, @owner_id, '1', @s_code, @s_name, @setup_date, @parcel_code, '440100', @address, @moo, @soi,  @road, 
@tambon_id, @community, '1.ติดร้านค้า อาคารพาณิชย์', '1.สำนักงาน สถานบันเทิง สถานบริการ', @s_location, @s_other, @s_option, @s_character, @sign_type_id, @sw, @sl, 
@sa, @no_side, @stu, @s_desc, @sm, @srate, @tax, @note, @uid, NOW(), NOW(), @tax_status);";


                    // One INSERT per header row; a null list from an empty or "null" body makes
                    // this loop throw, and the exception is thrown on below.
                    foreach (var item in signboard_headers)
                    {
                       ConnectionDB.Execute(sqlStrHeader,
                       new
                       {
                           id = item.id,
                           owner_id = item.owner_id,
                           s_code = item.s_code,
                           s_name = item.s_name,
                           setup_date = item.setup_date,
                           parcel_code = item.parcel_code,
                           address = item.address,
                           moo = item.moo,
                           soi = item.soi,
                           road = item.road,
                           tambon_id = item.tambon_id,
                           community = item.community,
                           nearby = item.nearby,
                           bkm = item.bkm,
                           s_location = item.s_location,
                           s_other = item.s_other,
                           s_option = item.s_option,
                           s_character = item.s_character,
                           sign_type_id = item.sign_type_id,
                           sw = item.sw,
                           sl = item.sl,
                           sa = item.sa,
                           no_side = item.no_side,
                           stu = item.stu,
                           s_desc = item.s_desc,
                           sm = item.sm,
                           srate = item.srate,
                           tax = item.tax,
                           note = item.note,
                           uid = item.uid,
                           create_at = now.ToString("yyyy-MM-dd HH:mm:ss"),
                           modify_at = now.ToString("yyyy-MM-dd HH:mm:ss"),
                           tax_status = item.tax_status
                       });
                    }
                    // These run once, after all rows are in, and rewrite matching stored values
                    // across the whole table.
                    ConnectionDB.Execute(@"UPDATE signboard SET s_location = '1.สำนักงาน สถานบันเทิง สถานบริการ' WHERE s_location = '32'");
                    ConnectionDB.Execute(@"UPDATE signboard SET s_option = '32' WHERE s_option = 'ไม่มี'");

                    // images
                    var imageJson = client.GetAsync("http://tax-source.example/" + api_dbd + "/api/signboardImage").Result.Content.ReadAsStringAsync().Result;
                    var signboard_images = JsonConvert.DeserializeObject<List<SignboardImage>>(imageJson);

                    // Truncated only after every header row is written, so a failure in the header
                    // phase leaves the old image rows in place.
                    ConnectionDB.Query("TRUNCATE TABLE `signboard_image`");
                    string sqlImage = @"INSERT INTO signboard_image (signboard_id, image_type_id, path) 
VALUES (@id, @type, @img_name) ";
                    foreach (var item in signboard_images)
                    {
                        // image_type_id is 3 for every row written here.
                        ConnectionDB.Execute(sqlImage,
                        new
                        {
                            id = item.Id,
                            type = 3,
                            img_name = item.img_name
                        });
                    }
                }
                catch (Exception)
                {
                    throw;
                }
            }

            // Reached only when no exception escapes the block above.
            task = db.LtaxTask.Find(jobid);
            task.flag = 2;
            db.LtaxTask.Update(task);
            db.SaveChanges();
            return true;
        }

        //--------- new tax year: each row copied from the old year is put on the new year's rows  -----------
        /// <summary>
        /// Adds to otherLandused a copy of each land use of the land that ed was copied from
        /// (old_lid), on ed and in ed's year, unless newLandused already holds it.
        /// </summary>
        public void LandusedImport(Land ed, List<Landused> newLandused, List<Landused> otherLandused)
        {
            // AsNoTracking lets each fetched row be changed and reused as a new row without
            // touching a tracked original. Example: ed has lid 50, old_lid 10 and annual A; a use
            // with lid 10 and luid 7 becomes lid 50, old_luid 7, luid 0 and annual A. It is
            // skipped if newLandused already has lid 50 with old_luid 7.
            foreach (var lu in db.Landused.AsNoTracking().Where(w => w.lid == ed.old_lid && w.annual != ed.annual).ToList())
            {
                if (newLandused.Any(n => n.lid == ed.lid && n.old_luid == lu.luid))
                {
                    continue;
                }
                lu.old_luid = lu.luid;
                // Zero clears the copied key, so the copy carries no old luid.
                lu.luid = 0;
                lu.lid = ed.lid;
                lu.annual = ed.annual;
                otherLandused.Add(lu);
            }
        }
        /// <summary>
        /// ed.c is a land of the new year, ed.d an owner of the land it was copied from: the owner
        /// goes on the new land in the same line.
        /// </summary>
        public void LandownerImport(dynamic ed, List<LandOwner> otherLO)
        {
            // The dynamic members are bound at run time, so an ed lacking c.lid, d.owner_id or
            // d.line_no throws here; nothing checks for an owner already added.
            otherLO.Add(new LandOwner { lid = ed.c.lid, owner_id = ed.d.owner_id, line_no = ed.d.line_no });
        }
        /// <summary>
        /// Puts a building copied into the new year on the land and land use copied from its old
        /// ones (old_lid, old_luid).
        /// </summary>
        public void BuildingLandImport(Building ed)
        {
            // ed.ref_lid still holds the old land id here, and FirstOrDefault takes the first land
            // of ed's year copied from it. With no such land, both references stay unchanged.
            var land = db.Land.AsNoTracking().FirstOrDefault(w => w.annual == ed.annual && w.old_lid == ed.ref_lid);
            if (land == null)
            {
                return;
            }
            ed.ref_lid = land.lid;
            // Searched on the new land only after ref_lid is replaced; if no use there has
            // old_luid equal to ed.ref_luid, ref_luid keeps its old value.
            var landused = db.Landused.AsNoTracking().FirstOrDefault(w => w.lid == land.lid && w.old_luid == ed.ref_luid);
            if (landused != null)
            {
                ed.ref_luid = landused.luid;
            }
        }
        /// <summary>
        /// Adds to otherBU a copy of each use of the building that ed was copied from (old_bid), on
        /// its copy in newBuilding and in that year.
        /// </summary>
        public void BuildingUsedImport(Building ed, List<Building> newBuilding, List<BuildingUsed> otherBU)
        {
            // The copy is found by a shared old_bid; with none in newBuilding, nothing is added.
            var building = newBuilding.FirstOrDefault(w => w.old_bid == ed.old_bid);
            if (building == null)
            {
                return;
            }
            // Unlike LandusedImport, nothing is checked against uses already copied, so each call
            // adds every matching use again. Example: old building 20 with uses 1 and 2, and copy
            // 35 in year Y, gives two rows with bid 35, old_bid 20, buid 0 and annual Y.
            foreach (var bu in db.BuildingUsed.AsNoTracking().Where(w => w.bid == ed.old_bid && w.annual != building.annual).ToList())
            {
                bu.buid = 0;
                bu.old_bid = bu.bid;
                bu.bid = building.bid;
                bu.annual = building.annual;
                otherBU.Add(bu);
            }
        }
        /// <summary>
        /// Moves a room of the old year onto the copy of its condo in condos (old_cid), keeping its
        /// own id in old_cdrid.
        /// </summary>
        public void CondoRoomImport(Cd_room d, List<Condo> condos)
        {
            // d is changed in place. With no copy of its condo, cdid keeps the old condo id, but
            // the room still gets old_cdrid and a cdrid of 0.
            var condo = condos.FirstOrDefault(w => w.old_cid == d.cdid);
            if (condo != null)
            {
                d.cdid = condo.cdid;
            }
            d.old_cdrid = d.cdrid;
            d.cdrid = 0;
        }
        /// <summary>
        /// ed.c is a room of the new year, ed.d an owner of the room it was copied from: the owner
        /// goes on the new room in the same line.
        /// </summary>
        public void CdrownerImport(dynamic ed, List<Condo_owner> otherROJ)
        {
            // Same run-time binding as LandownerImport, with c.cdrid as the room id and no check
            // for duplicates.
            otherROJ.Add(new Condo_owner { cdr_id = ed.c.cdrid, owner_id = ed.d.owner_id, line_no = ed.d.line_no });
        }
    }
}
