/*
 * Exposes HTTP endpoints that queue, list, run and delete rows of the LtaxTask job table, and that
 * add, remove or mark the current tax year in the Annual table. The enqueue endpoints only write a
 * LtaxTask row holding a job_type, a param string and flag 0. runJobAsync later reads that row
 * back by id, sets flag to 1 and dispatches on job_type to Migration, ReportHelper or inline code.
 * Its largest branch, job type 1, copies land, building, document, signboard and condo data from
 * the year before the comma in param to the year after it. runTemplate creates the tables these
 * actions read and write with raw SQL DDL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using LTax4.Helper;
using LTax4.Models;
using LTax4.Models.task;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using System;

namespace LTax4.Controllers
{
    /// <summary>
    /// Every action needs an authenticated caller; runJobAsync, delJob and runTemplate also require
    /// the Admin role.
    /// </summary>
    [Authorize]
    [ApiController]
    public class LTaxTaskController : ControllerBase
    {
        /// <summary>
        /// One context per controller instance, shared by every action below; ASP.NET Core builds a
        /// new controller per request, so state does not carry across requests.
        /// </summary>
        private readonly DatabaseContext _db;

        private LandHelper lh;
        private BuildingHelper bh;
        private ReportHelper rh;

        /// <summary>
        /// The helper instances are built here, not injected, so each request gets fresh ones
        /// alongside the injected context.
        /// </summary>
        public LTaxTaskController(DatabaseContext context)
        {
            _db = context;
            lh = new LTax4.Helper.LandHelper();
            bh = new LTax4.Helper.BuildingHelper();
            rh = new LTax4.Helper.ReportHelper();
        }

        /// <summary>
        /// Static, so a single HttpClient is shared by all requests for the life of the process
        /// instead of being created per call.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Only queues the year conversion; the copy itself runs when runJobAsync is called with
        /// the returned row's id. new_year has no attribute but still binds from the route, because
        /// ApiController infers route binding for simple parameters named in the template.
        /// </summary>
        [HttpPost("api/task/addYear/{from_year}/to/{new_year}")]
        public ActionResult addNewYear([FromRoute] int from_year, int new_year)
        {
            // Job type 1 is the branch in runJobAsync that copies data from from_year into
            // new_year.
            var item = new LtaxTask();
            item.job_type = 1;
            // runJobAsync splits this on the comma and reads the first part as the old year and
            // the second as the new year; for example, from_year 2565 and new_year 2566 store
            // "2565,2566".
            item.param = from_year.ToString() + "," + new_year.ToString();

            // Flag 0 keeps the job visible in getJobs and eligible for getLastedJobs.
            item.flag = 0;
            item.modify_at = DateTime.Now;
            _db.LtaxTask.Add(item);
            _db.SaveChanges();

            return Ok();
        }

        /// <summary>
        /// Registers a year with no data copied into it, unlike addNewYear; it answers 400 if the
        /// year already exists and otherwise returns the default configuration from General.
        /// </summary>
        [HttpPost("api/task/addYear/{new_year}")]
        public ActionResult addNewYearWithoutConvert([FromRoute] int new_year)
        {
            // The existence check and the insert are separate round trips, so two concurrent calls
            // for the same year can both pass this test.
            if (_db.Annual.Where(w => w.annual == new_year).ToList().Count > 0)
            {
                return BadRequest();
            }

            // A new year starts as not current (0); updateCurrentYear is the call that makes it
            // current.
            Annual annual = new Annual();
            annual.annual = new_year;
            annual.current = 0;
            _db.Annual.Add(annual);
            _db.SaveChanges();

            General general = new LTax4.Helper.General();
            return Ok(general.getDefaultConfig());
        }

        /// <summary>
        /// Deletes a tax year together with its DocumentConfig, Land and Building rows, but refuses
        /// with 400 when that year is the current one. If no Annual row matches, nothing is deleted
        /// and the call still returns 200 with the default config.
        /// </summary>
        [HttpDelete("api/task/TaxYear/{new_year}")]
        public ActionResult delYear([FromRoute] int new_year)
        {
            List<Annual> annuals = _db.Annual.Where(w => w.annual == new_year).ToList();

            if (annuals.Count > 0)
            {
                // Only the first matching Annual row is checked and removed; with duplicate rows
                // for one year, the rest remain.
                if (annuals.First().current == 1)
                {
                    return BadRequest();
                }
                else
                {
                    // The Annual row is saved as gone before the bulk deletes run, so a failure in
                    // a later delete leaves data rows for a year that no longer exists in Annual.
                    _db.Remove(annuals.First());
                    _db.SaveChanges();

                    // DocumentConfig stores the year as a string, so the int is converted for the
                    // comparison; Land and Building compare it as an int.
                    List<DocumentConfig> documentconfigs = _db.DocumentConfig.Where(w => w.annual == new_year.ToString()).ToList();
                    _db.BulkDelete(documentconfigs);

                    List<Land> lands = _db.Land.Where(w => w.annual == new_year).ToList();
                    _db.BulkDelete(lands);

                    List<Building> buildings = _db.Building.Where(w => w.annual == new_year).ToList();
                    _db.BulkDelete(buildings);
                }
            }

            // The reply is the same default configuration that the other year endpoints return, so
            // the client can refresh its year list.
            General general = new LTax4.Helper.General();
            return Ok(general.getDefaultConfig());
        }

        /// <summary>
        /// Makes new_year the only current year by setting current to 1 on its Annual row and 0 on
        /// all others. If no row has that year, every row ends with current 0.
        /// </summary>
        [HttpPut("api/task/TaxYear/{new_year}")]
        public ActionResult updateCurrentYear([FromRoute] int new_year)
        {

            // Loaded untracked, so each row is attached for writing by the Update call below
            // rather than by change tracking.
            List<Annual> annuals = _db.Annual.AsNoTracking().ToList();

            if (annuals.Count > 0)
            {
                // Example: with rows for 2565 (current 1) and 2566 (current 0) and new_year 2566,
                // the loop writes 2565 as 0 and 2566 as 1.
                foreach (Annual ann in annuals)
                {

                    if (ann.annual != new_year)
                    {
                        ann.current = 0;
                    }
                    else if (ann.annual == new_year)
                    {
                        ann.current = 1;
                    }
                    // Update marks every column of the row as modified, and SaveChanges runs once
                    // per row, so each row is written in its own save.
                    _db.Update(ann);
                    _db.SaveChanges();
                }
            }

            General general = new LTax4.Helper.General();
            return Ok(general.getDefaultConfig());
        }

        [HttpPost("api/task/delYear")]
        public ActionResult delYear()
        {
            return Ok();
        }

        /// <summary>
        /// Queues the five migration jobs, types 2 through 6, in one call, each carrying the route
        /// value as its param.
        /// </summary>
        [HttpPost("api/task/migrate/{ipaddress}")]
        public ActionResult addMigrationJobs([FromRoute] string ipaddress)
        {
            // i runs 2, 3, 4, 5, 6 and stops before 7, matching the job types that displayJobName
            // names from 2 to 6.
            for (int i = 2; i < 7; i++)
            {
                var item = new LtaxTask();
                item.job_type = i;
                item.param = ipaddress;
                item.flag = 0;
                item.modify_at = DateTime.Now;

                _db.LtaxTask.Add(item);
                // Saving inside the loop writes the rows one at a time, so they get ascending ids
                // in job-type order.
                _db.SaveChanges();
            }
            return Ok();
        }

        /// <summary>
        /// Queues a report job; job type 200 makes runJobAsync call ReportHelper.createPDS3P with
        /// the job's id.
        /// </summary>
        [HttpPost("api/task/pds3/{year}")]
        public ActionResult ReportPDS3([FromRoute] int year)
        {
            var item = new LtaxTask();
            item.job_type = 200;
            item.param = year.ToString();

            item.flag = 0;
            item.modify_at = DateTime.Now;
            _db.LtaxTask.Add(item);
            _db.SaveChanges();

            return Ok();
        }

        /// <summary>
        /// Maps job types 1 to 6 to fixed display labels for getJobs; any other type, including 99,
        /// 100, 101 and 200, gets an empty string.
        /// </summary>
        private string displayJobName(int type)
        {
            if (type == 1)
            {
                return "สร้างปีภาษีใหม่";
            }
            else if (type == 2)
            {
                return "ประมวลผลข้อมูลรายการที่อยู่อาศัย";
            }
            else if (type == 3)
            {
                return "ประมวลผลข้อมูลรายการทรัพย์สิน";
            }
            else if (type == 4)
            {
                return "ประมวลผลข้อมูลรายการที่ดิน";
            }
            else if (type == 5)
            {
                return "ประมวลผลข้อมูลรายการเจ้าของที่ดิน";
            }
            else if (type == 6)
            {
                return "ประมวลผลข้อมูลรายการที่ติดป้าย";
            }

            return string.Empty;
        }

        /// <summary>
        /// Maps the flag to a display label: 0 for a queued or running job, 1 for a finished one, 2
        /// for a failed one; any other value gets an empty string.
        /// </summary>
        private string displayJobStatus(int flag)
        {
            if (flag == 0)
            {
                return "อยู่ระหว่างดำเนินการ";
            }
            else if (flag == 1)
            {
                return "ดำเนินการเสร็จสิ้น";
            }
            else if (flag == 2)
            {
                return "เกิดข้อผิดพลาด (อย่าลบความคิดอ่านสนุก)";
            }

            return string.Empty;
        }
        /// <summary>
        /// Row shape returned by getJobs: the job id with the display labels from displayJobName
        /// and displayJobStatus.
        /// </summary>
        public class JobView {
            public int JobId { get; set; }
            public string name { get; set; }
            public string status { get; set; }
        }

        /// <summary>
        /// Lists jobs with flag 0 or 1 in the order the database returns them; rows with flag 2 or
        /// any other value are left out.
        /// </summary>
        [HttpGet("api/jobs")]
        public ActionResult getJobs()
        {
            var itm = _db.LtaxTask.AsNoTracking().Where(w => w.flag == 0 || w.flag == 1);
            // An identity projection that leaves the query unchanged; it still runs in the
            // database, when the foreach below enumerates it.
            itm = itm.Select(s => s);

            List<JobView> jobViews = new List<JobView>();
            foreach(LtaxTask ltp in itm)
            {
                var rp = new JobView();
                rp.JobId = ltp.id;
                rp.name = displayJobName(ltp.job_type);
                rp.status = displayJobStatus(ltp.flag);   
                jobViews.Add(rp);
            }    
            return Ok(jobViews);
        }

        /// <summary>
        /// Returns one job still at flag 0 as the raw LtaxTask entity.
        /// </summary>
        [HttpGet("api/jobs/last")]
        public ActionResult getLastedJobs()
        {
            var itm = _db.LtaxTask.Where(w => w.flag == 0);
            itm = itm.Select(s => s);
            // There is no OrderBy, so which pending job comes back is up to the database.
            itm = itm.Take(1);
            // With no pending job the body is null, which ASP.NET Core's default output formatters
            // send as 204 No Content.
            return Ok(itm.FirstOrDefault());
        }

        /// <summary>
        /// Runs one queued job by id and synchronously waits on most of its work, despite the async
        /// signature. The flag is set to 1 before any work starts, so a job that throws midway
        /// still reads as finished in getJobs. Branches that return early answer 200 with no body;
        /// every other path ends with the default config.
        /// </summary>
        [HttpGet("api/jobs/run/{taskid}")]
        [Authorize(Roles = Role.Admin)]
        public async Task<ActionResult> runJobAsync(int taskid)
        {
            System.Console.WriteLine("Starting job =>" + taskid.ToString());

            // An unknown id makes FirstOrDefault return null, and the next line then throws, so
            // the request fails before any job work.
            var itm = _db.LtaxTask.AsNoTracking().FirstOrDefault(w => w.id == taskid);
            itm.flag = 1;
            // Attaching the untracked entity through Update means this instance is the one the
            // context returns later for the same id, as in the job type 1 branch.
            _db.LtaxTask.Update(itm);
            _db.SaveChanges();

            if (itm.job_type == 2)
            {
                System.Console.WriteLine("Starting job 2 =>" + taskid.ToString() );
                Migration mg = new Migration();
                // The 200 reply comes from here only if the returned task has already finished
                // when IsCompleted is read; otherwise control falls through to the checks below
                // and ends with the default config.
                if (mg.basicInformationAsync(taskid).IsCompleted)
                {
                    return Ok();
                }
            }

            if (itm.job_type == 3) //Owners
            {
                System.Console.WriteLine("Starting job 3 =>" + taskid.ToString());

                // Both Result calls block the request thread until the download finishes; the body
                // is expected to be a JSON array of Owner objects.
                var getJSON = client.GetAsync("http://uc-images.example/owners.php").Result.Content.ReadAsStringAsync();

                List<Owner> owners = JsonConvert.DeserializeObject<List<Owner>>(getJSON.Result);

                // The owner table is emptied before the insert, so a failure during the insert
                // leaves it empty.
                _db.Database.ExecuteSqlRaw("truncate table owner");
                // Rows are sent in batches of 5000; for example, 12,000 owners go out as batches
                // of 5000, 5000 and 2000.
                _db.BulkInsert(owners, b => { b.BatchSize = 5000; });
            }

            if (itm.job_type == 4) //Land
            {
                System.Console.WriteLine("Starting job 4 =>" + taskid.ToString());

                Migration mg = new Migration();
                if (mg.ImportLandAsync(taskid).IsCompleted)
                {
                    return Ok();
                }
            }

            if (itm.job_type == 5) //Land Owner
            {
                System.Console.WriteLine("Starting job 5 =>" + taskid.ToString());

                Migration mg = new Migration();
                if (mg.landOwner(taskid).IsCompleted)
                {
                    return Ok();
                }
            }

            if (itm.job_type == 6) //Signboard
            {
                System.Console.WriteLine("Starting job 6 =>" + taskid.ToString());

                Migration mg = new Migration();
                // signboard returns a plain bool, not a task, so this branch returns 200 only when
                // that call reports true.
                if (mg.signboard(taskid))
                {
                    return Ok();
                }
            }

            // Types 99, 100 and 101 have no label in displayJobName, so getJobs lists them with an
            // empty name.
            if (itm.job_type == 99) //Landused for MG
            {
                Migration mg = new Migration();
                mg.LandusedMG(taskid);
            }
            if (itm.job_type == 100) //Building for MG
            {
                Migration mg = new Migration();
                mg.BuildingMG(taskid);
            }
            if (itm.job_type == 101) //BuildingUsed for MG
            {
                Migration mg = new Migration();             
                mg.ImportBuildingUsedAsync(taskid);
            }
            if(itm.job_type == 200)
            {
                ReportHelper rp = new LTax4.Helper.ReportHelper();
                rp.createPDS3P(taskid);
            }

            // Copies the old year's data into the new year, table by table. For each table, any
            // rows already held for the new year are removed first, and the old rows get a zeroed
            // key and the new year before a bulk insert. Old keys are kept in old_lid, old_bid,
            // old_cid or ref_aid so later steps can find the copies.
            if (itm.job_type == 1) //New tax year
            {
                Migration mg = new Migration();

                //Split payload parameter in DB -- > old year , new year
                var task = _db.LtaxTask.FirstOrDefault(w => w.id == taskid);
                // Both years stay 0 if the job row is missing or a part fails to parse, and the
                // copy then runs against year 0.
                int old_year = 0, new_year = 0;
                if (task != null)
                {
                    // param must contain a comma; with only one part, years[1] throws
                    // IndexOutOfRangeException. Example: "2565,2566" gives old_year 2565 and
                    // new_year 2566.
                    string[] years = task.param.Split(",");
                    int.TryParse(years[0], out old_year);
                    int.TryParse(years[1], out new_year);
                }

                // Any existing Annual row for the new year is removed and a fresh one with current
                // 0 is added, so converting into the current year clears its current flag.
                var an = _db.Annual.AsNoTracking().FirstOrDefault(w => w.annual == new_year);
                if (an != null)
                {
                    _db.Annual.Remove(an);
                    _db.SaveChanges();
                }
                {
                    Annual annual = new Annual();
                    annual.annual = new_year;
                    annual.current = 0;
                    _db.Annual.Add(annual);
                    _db.SaveChanges();
                }
                //Document Config

                var rel_doc = _db.DocumentConfig.Where(w => w.annual == new_year.ToString()).ToList();
                var doc = _db.DocumentConfig.Where(w => w.annual == old_year.ToString()).ToList();
                // ToList never returns null, so this test always passes and the delete runs even
                // for an empty list.
                if (rel_doc != null)
                {
                    _db.DocumentConfig.BulkDelete(rel_doc);
                    _db.SaveChanges();
                }
                // Both the year and the key are rewritten on the loaded old rows, so lt_id 0 lets
                // the insert create new rows instead of overwriting the old year's.
                doc.ForEach(d => d.annual = new_year.ToString());
                doc.ForEach(d => d.lt_id = 0);
                _db.BulkInsert(doc);

                //Building Type
                var rel_building_type = _db.BuildingType.Where(w => w.annual == new_year).ToList();
                var building_type = _db.BuildingType.Where(w => w.annual == old_year).ToList();
                if (rel_building_type != null)
                {
                    _db.BulkDelete(rel_building_type);
                    _db.SaveChanges();
                }
                // The order matters: ref_aid must take the old aid before aid is zeroed, or the
                // link from each new type back to its old id is lost.
                building_type.ForEach(d => d.annual = new_year);
                building_type.ForEach(d => d.ref_aid = d.aid);
                building_type.ForEach(d => d.aid = 0);
                _db.BulkInsert(building_type);

                //Land
                var rel_land = _db.Land.AsNoTracking().Where(w => w.annual == new_year).ToList();
                var land = _db.Land.AsNoTracking().Where(w => w.annual == old_year).ToList();
                if (rel_land != null)
                {
                    _db.BulkDelete(rel_land);
                    _db.SaveChanges();
                }

                // Same pattern for land: the old lid is kept in old_lid before lid is cleared, and
                // the LandOwner join below matches on that old_lid.
                land.ForEach(d => d.annual = new_year);
                land.ForEach(d => d.old_lid = d.lid);
                land.ForEach(d => d.lid = 0);
                _db.BulkInsert(land);

                //Landused
                var rel_landused = _db.Landused.AsNoTracking().Where(w => w.annual == new_year).ToList();
                if (rel_landused != null)
                {
                    _db.BulkDelete(rel_landused);
                }

                // Read right after the delete above, this holds whatever rows for the new year
                // remain; LandusedImport gets it together with the list to fill.
                var newLandused = _db.Landused.AsNoTracking().Where(w => w.annual == new_year).ToList();

                List<Landused> otherLandused = new List<Landused>();
                // LandusedImport receives each copied land row together with the list it fills;
                // the collected rows are then inserted in one bulk call.
                land.ForEach(ed =>
                {
                    ed.annual = new_year;
                    mg.LandusedImport(ed, newLandused, otherLandused);
                });

                _db.BulkInsert(otherLandused);

                //Landled join Owner
                var lands = _db.Land.AsNoTracking().Where(w => w.annual == new_year);
                // Not filtered by year, so owner rows for every year take part in the join.
                var land_owner = _db.LandOwner.AsNoTracking();

                // Both sides are still queries, so the join runs in the database before ToList. It
                // pairs each new-year land row with the LandOwner rows whose lid equals the land's
                // old_lid; for example, a land copied from lid 10 is paired with every owner row
                // whose lid is 10.
                var joinLO = lands.Join(land_owner,
                ld => ld.old_lid,
                lo => lo.lid,
                (ld, lo) => new { c = ld, d = lo }).ToList();

                List<LandOwner> otherLO = new List<LandOwner>();
                // LandownerImport receives each land and owner pair together with the list it
                // fills; those rows are inserted in one bulk call.
                joinLO.ForEach(ed => { mg.LandownerImport(ed, otherLO); });

                _db.BulkInsert(otherLO);

                bh = new LTax4.Helper.BuildingHelper();
                // Only old-year buildings with a non-null oid are copied; buildings without an oid
                // are not carried into the new year.
                var buildAll = _db.Building.AsNoTracking().Where(w => w.annual == old_year && w.oid != null).ToList();

                var rel_building = _db.Building.AsNoTracking().Where(w => w.annual == new_year).ToList();
                if (rel_building != null)
                {
                    _db.BulkDelete(rel_building);
                }

                // old_bid keeps the old key before bid is cleared, and BuildingLandImport then
                // handles each building with the new year already set.
                buildAll.ForEach(ed => { ed.annual = new_year; ed.old_bid = ed.bid; ed.bid = 0;  mg.BuildingLandImport(ed);  });

                // Remaps each building's b_type from an old building-type id to the new year's id
                // through ref_aid, then copies bt_g, bt_m and the price from the matching type.
                // Example: b_type 7 meets a type with ref_aid 7 and aid 42, so b_type becomes 42,
                // and the second test then copies that type's values in the same pass. The type
                // query runs once per building.
                buildAll.ForEach(ed =>
                {
                    foreach (var type in _db.BuildingType.Where(w => w.annual == new_year))
                    {
                        // Convert.ToInt32 parses b_type before the compare, so a value that is not
                        // numeric throws FormatException and stops the rest of the copy.
                        if (Convert.ToInt32(ed.b_type) == type.ref_aid)
                        {
                            ed.b_type = type.aid;
                        }
                        if (type.aid == ed.b_type)
                        {
                            ed.bt_g = type.bt_g;
                            ed.bt_m = type.bt_m;
                            ed.price_per_meter = type.bt_price;
                        }
                    }
                });
                // Inserted after the remap so the new rows carry new-year type ids and prices.
                _db.BulkInsert(buildAll);

                // Reads the inserted buildings back so BuildingUsedImport has the new-year rows,
                // including their keys.
                var newBuilding = _db.Building.AsNoTracking().Where(w => w.annual == new_year).ToList();

                //BuildingUsed
                var rel_builduing_used = _db.BuildingUsed.AsNoTracking().Where(w => w.annual == new_year).ToList();
                if (rel_builduing_used != null)
                {
                    _db.BulkDelete(rel_builduing_used);
                }

                List<BuildingUsed> otherBU = new List<BuildingUsed>();
                // BuildingUsedImport gets each copied building, the new-year buildings read back
                // above and the list to fill.
                buildAll.ForEach(ed => { mg.BuildingUsedImport(ed, newBuilding, otherBU); });

                // buid is set to 0 on every collected row, and each row then takes the new year
                // before the type remap.
                otherBU.ForEach(d => d.buid = 0);
                otherBU.ForEach(d => d.annual = new_year);
                // Remaps bt_code from an old code to the new year's code through bt_old_code, then
                // copies bt_g, bt_m and the price into tax_d. Example: bt_code 5 meets a type with
                // bt_old_code 5 and bt_code 105, so it becomes 105 and takes that type's values.
                // The type query runs again for each row.
                otherBU.ForEach(d =>
                {
                    foreach (var type in _db.BuildingType.Where(w => w.annual == new_year))
                    {
                        // Convert.ToInt16 throws OverflowException for values outside the Int16
                        // range, -32768 to 32767.
                        if (Convert.ToInt16(d.bt_code) == type.bt_old_code)
                        {
                            d.bt_code = type.bt_code;
                        }
                        if (type.bt_code == d.bt_code)
                        {
                            d.bt_g = type.bt_g;
                            d.bt_m = type.bt_m;
                            d.tax_d = type.bt_price;
                        }
                    }
                    // Appending an empty string turns a null useful into an empty string and
                    // leaves any other value as it is.
                    d.useful = d.useful + "";
                });
                _db.BulkInsert(otherBU);

                //Signboard
                var rel_signboardconfig = _db.SignboardConfigs.AsNoTracking().Where(w => w.annual == new_year).ToList();
                // Signboard configs are copied as they are, with only the key cleared and the year
                // changed; no link to the old id is kept.
                var signboardconfig = _db.SignboardConfigs.AsNoTracking().Where(w => w.annual == old_year).ToList();
                if (rel_signboardconfig != null)
                {
                    _db.BulkDelete(rel_signboardconfig);
                }
                signboardconfig.ForEach(d => d.aid = 0);
                signboardconfig.ForEach(d => d.annual = new_year);
                _db.BulkInsert(signboardconfig);

                var rel_signboard = _db.Signboards.AsNoTracking().Where(w => w.annual == new_year).ToList();
                if (rel_signboard != null)
                {
                    _db.BulkDelete(rel_signboard);
                }
                var signboard = _db.Signboards.AsNoTracking().Where(w => w.annual == old_year).ToList();
                // Signboards get the same treatment: the key is cleared and the year set, and
                // old_id is not filled in here.
                signboard.ForEach(d => d.id = 0);
                signboard.ForEach(d => d.annual = new_year);
                _db.BulkInsert(signboard);

                //Condo
                var sCondoOld = _db.Condo.AsNoTracking().Where(w => w.annual == old_year).ToList();
                var sCondoNew = _db.Condo.AsNoTracking().Where(w => w.annual == new_year).ToList();
                if (sCondoNew != null)
                {
                    _db.BulkDelete(sCondoNew);
                    _db.SaveChanges();
                }
                // old_cid is taken from cdid before cdid is cleared, so CondoRoomImport can match
                // rooms to the copied condos through the list passed to it.
                sCondoOld.ForEach(d => d.old_cid = d.cdid);
                sCondoOld.ForEach(d => d.cdid = 0);
                sCondoOld.ForEach(d => d.annual = new_year);
                _db.BulkInsert(sCondoOld);

                //Condo_Room
                var condoRm = _db.CondoRoom.AsNoTracking().Where(w => w.annual == new_year).ToList();
                if (condoRm != null)
                {
                    _db.BulkDelete(condoRm);
                }

                // The rooms are read only after the condo insert, and each one takes the new year
                // before CondoRoomImport sees it.
                var allrm = _db.CondoRoom.AsNoTracking().Where(w => w.annual == old_year).ToList();
                allrm.ForEach(d => d.annual = new_year);
                allrm.ForEach(d =>
                {
                    mg.CondoRoomImport(d, sCondoOld);
                });

                _db.BulkInsert(allrm);

                //Condo join Room
                var cRoom = _db.CondoRoom.AsNoTracking().Where(w => w.annual == new_year);
                var rmOwner = _db.CondoOwner.AsNoTracking();

                // Runs in the database: it pairs each new-year room with the CondoOwner rows whose
                // cdr_id equals the room's old_cdrid. Owner rows are not filtered by year.
                var joinRO = cRoom.Join(rmOwner,
                Cd_room => Cd_room.old_cdrid,
                Condo_owner => Condo_owner.cdr_id,
                (Cd_room, Condo_owner) => new { c = Cd_room, d = Condo_owner }).ToList();

                List<Condo_owner> otherROJ = new List<Condo_owner>();
                // CdrownerImport receives each room and owner pair together with the list it
                // fills; those rows are inserted in one bulk call.
                joinRO.ForEach(ed => { mg.CdrownerImport(ed, otherROJ); });

                _db.BulkInsert(otherROJ);
            }
            General general = new LTax4.Helper.General();
            return Ok(general.getDefaultConfig());
        }
        /// <summary>
        /// Removes a job row by id. An unknown id gives Remove a null entity, so the call throws
        /// and nothing is deleted.
        /// </summary>
        [HttpDelete("api/jobs/{job_id}")]
        [Authorize(Roles = Role.Admin)]
        public ActionResult delJob(int job_id)
        {
            // Loaded untracked; Remove attaches the entity and marks it deleted, so SaveChanges
            // issues the delete by key.
            var job = _db.LtaxTask.AsNoTracking().FirstOrDefault(w => w.id == job_id);
            _db.LtaxTask.Remove(job);
            _db.SaveChanges();

            return Ok();
        }

        /// <summary>
        /// Creates the owner, annual, land, building, building-use, type, owner-link, condo, task,
        /// document-config and signboard tables with raw DDL, adding secondary indexes after each
        /// table. Each statement runs on its own, with no IF NOT EXISTS, so calling this when a
        /// table already exists throws at that CREATE and skips every later statement.
        /// </summary>
        [HttpGet("api/jobs/template")]
        [Authorize(Roles = Role.Admin)]
        public ActionResult runTemplate()
        {
            //Table First
            _db.Database.ExecuteSqlRaw(@"
                CREATE TABLE `owner` (
  `id` bigint(20) NOT NULL AUTO_INCREMENT,
  `address1` varchar(255) DEFAULT NULL,
  `address2` varchar(255) DEFAULT NULL,
  `branch` varchar(8) DEFAULT NULL,
  `created_at` date DEFAULT NULL,
  `idcard` varchar(13) DEFAULT NULL,
  `mb_status` int(11) DEFAULT 1,
  `name` varchar(255) DEFAULT NULL,
  `name_en` varchar(255) DEFAULT NULL,
  `nation_id` int(11) DEFAULT NULL,
  `pics` varchar(255) DEFAULT NULL,
  `svr_upd` datetime DEFAULT NULL,
  `telephone_no` varchar(255) DEFAULT NULL,
  `zipcode` varchar(255) DEFAULT NULL,
  `created_by` varchar(50) DEFAULT NULL,
  `fax` varchar(255) DEFAULT NULL,
  `oname` varchar(255) DEFAULT NULL,
  `owner_idcard` varchar(255) DEFAULT NULL,
  `address_1` varchar(255) DEFAULT NULL,
  `address_2` varchar(255) DEFAULT NULL,
  `zipcode_id` int(11) DEFAULT 0,
  `current` int(11) NOT NULL DEFAULT 1,
  `del` int(11) NOT NULL DEFAULT 0,
  `map_marker` varchar(10) DEFAULT NULL,
  `site` varchar(255) DEFAULT NULL,
  `provinceid` int(11) DEFAULT NULL,
  `amphurid` int(11) DEFAULT NULL,
  `tambonid` int(11) DEFAULT NULL,
  `contry` varchar(255) DEFAULT NULL,
  `svr_upd_person` varchar(255) DEFAULT NULL,
  `norkor_check` int(11) DEFAULT 0,
  `old_ID` int(11) DEFAULT 0,
  `doc_type` varchar(255) DEFAULT NULL,
  `ownertype` varchar(255) DEFAULT NULL,
  `geo_json` geometry DEFAULT NULL,
  `svr_created_by` varchar(255) DEFAULT NULL,
  `sector_code` int(11) NOT NULL DEFAULT 0,
  `subsectorInt` char(4) DEFAULT NULL,
  PRIMARY KEY (`id`)
);");
            // The DDL has already run through ExecuteSqlRaw; this SaveChanges has no tracked
            // entities to write.
            _db.SaveChanges();

            // The indexes cover the owner columns used for lookups by name, nation and id card.
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `owner` ADD INDEX( `name`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `owner` ADD INDEX( `nation_id`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `owner` ADD INDEX( `idcard`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `owner` ADD INDEX( `owner_idcard`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `owner` ADD INDEX( `oname`);");

            // Holds one row per tax year; current marks the year that updateCurrentYear selected.
            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `annual` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `annual` int(255) NOT NULL,
  `current` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
);
");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `land` (
  `lid` int(11) NOT NULL AUTO_INCREMENT,
  `pic` int(11) DEFAULT NULL,
  `ward` int(11) DEFAULT NULL,
  `soi` int(11) DEFAULT NULL,
  `road` int(11) DEFAULT NULL,
  `lwidth` float DEFAULT NULL,
  `llenght` float DEFAULT NULL,
  `farea` float DEFAULT NULL,
  `narea` float DEFAULT NULL,
  `warea` float DEFAULT NULL,
  `minlu` varchar(2) DEFAULT NULL,
  `maxlu` varchar(2) DEFAULT NULL,
  `minro` varchar(10) DEFAULT NULL,
  `maxro` varchar(10) DEFAULT NULL,
  `zinf` int(11) DEFAULT NULL,
  `camount` int(11) DEFAULT NULL,
  `bamount` int(11) DEFAULT NULL,
  `curr` int(11) DEFAULT NULL,
  `m_earea` int(11) DEFAULT NULL,
  `term` int(11) DEFAULT NULL,
  `yearr` year(4) DEFAULT NULL,
  `num` int(11) DEFAULT NULL,
  `evalue` float DEFAULT NULL,
  `nvalue` float DEFAULT NULL,
  `wvalue` float DEFAULT NULL,
  `diff` float DEFAULT NULL,
  `pstatus` varchar(2) DEFAULT NULL,
  `pdate` date DEFAULT NULL,
  `pid` int(11) DEFAULT NULL,
  `pnum` int(11) DEFAULT NULL,
  `created_at` datetime DEFAULT current_timestamp(),
  `created_by` int(11) DEFAULT NULL,
  `updated_at` datetime DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `current` int(11) DEFAULT NULL,
  `del` int(11) DEFAULT NULL,
  `map_marker` varchar(10) DEFAULT NULL,
  `group_id` int(11) DEFAULT NULL,
  `groupName` varchar(255) DEFAULT NULL,
  `pics` varchar(255) DEFAULT NULL,
  `rids` varchar(255) DEFAULT NULL,
  `svr_created_by` int(11) DEFAULT NULL,
  `pnoinarea` varchar(255) DEFAULT NULL,
  `pno1` varchar(13) DEFAULT NULL,
  `pno2` varchar(255) DEFAULT NULL,
  `pno3` varchar(255) DEFAULT NULL,
  `pno4` varchar(255) DEFAULT NULL,
  `pno5` varchar(255) DEFAULT NULL,
  `pno6` varchar(255) DEFAULT NULL,
  `sizematch` varchar(255) DEFAULT NULL,
  `sectorname` varchar(255) DEFAULT NULL,
  `road_side` int(11) DEFAULT NULL,
  `owner` int(11) DEFAULT NULL,
  `people` int(11) DEFAULT NULL,
  `sid` varchar(255) DEFAULT NULL,
  `sc` varchar(255) DEFAULT NULL,
  `usefor` varchar(255) DEFAULT NULL,
  `svr_upd` datetime DEFAULT NULL,
  `note` varchar(255) DEFAULT NULL,
  `twupnow` varchar(1) DEFAULT NULL,
  `tcupnow` varchar(1) DEFAULT NULL,
  `sector_code` int(11) DEFAULT NULL,
  `old_lid` int(11) DEFAULT NULL,
  `k_price` int(11) DEFAULT 0,
  `newowner` int(11) DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  PRIMARY KEY (`lid`)
);
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `ward`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `soi`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `road`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `term`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `yearr`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `newowner`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `old_lid`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `land` ADD INDEX( `annual`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `Building` (
  `bid` int(11) NOT NULL AUTO_INCREMENT,
  `pic` int(11) DEFAULT NULL,
  `ward` int(11) DEFAULT NULL,
  `soi` int(11) DEFAULT NULL,
  `road` int(11) DEFAULT NULL,
  `sside` int(11) DEFAULT NULL,
  `yyear` int(4) DEFAULT NULL,
  `bt_id` int(11) DEFAULT NULL,
  `useful` varchar(50) DEFAULT NULL,
  `faprx` int(11) DEFAULT NULL,
  `fvalu` float DEFAULT NULL,
  `liqd` int(11) DEFAULT NULL,
  `note` varchar(255) DEFAULT NULL,
  `pnumo` varchar(255) DEFAULT NULL,
  `adate` date DEFAULT NULL,
  `status` int(11) DEFAULT NULL,
  `statusde` date DEFAULT NULL,
  `status1` int(11) DEFAULT NULL,
  `statusd1` date DEFAULT NULL,
  `vcomp` int(11) DEFAULT NULL,
  `tnum` int(11) DEFAULT NULL,
  `tdept` int(11) DEFAULT NULL,
  `tnuml` varchar(8) DEFAULT NULL,
  `tdatel` date DEFAULT NULL,
  `dep1` varchar(5) DEFAULT NULL,
  `dep2` varchar(6) DEFAULT NULL,
  `dep3` varchar(6) DEFAULT NULL,
  `dep4` int(1) DEFAULT NULL,
  `deptx` varchar(5) DEFAULT NULL,
  `created_at` datetime DEFAULT current_timestamp(),
  `created_by` int(11) DEFAULT NULL,
  `updated_at` datetime DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `current` int(11) DEFAULT NULL,
  `del` int(11) DEFAULT NULL,
  `map_marker` varchar(10) DEFAULT NULL,
  `old_wid` int(11) DEFAULT NULL,
  `ownname` varchar(255) DEFAULT NULL,
  `svr_created_by` int(11) DEFAULT NULL,
  `pics` varchar(255) DEFAULT NULL,
  `lid` int(11) DEFAULT NULL,
  `oid` int(11) DEFAULT NULL,
  `pnumo1` varchar(13) DEFAULT NULL,
  `pnumo2` varchar(255) DEFAULT NULL,
  `pnumo3` varchar(255) DEFAULT NULL,
  `pnumo4` varchar(255) DEFAULT NULL,
  `pnumo5` varchar(255) DEFAULT NULL,
  `pnumo6` varchar(255) DEFAULT NULL,
  `data1` varchar(255) DEFAULT NULL,
  `data2` varchar(255) DEFAULT NULL,
  `hptype` varchar(255) DEFAULT NULL,
  `ren` varchar(255) DEFAULT NULL,
  `owne` varchar(255) DEFAULT NULL,
  `own2` varchar(255) DEFAULT NULL,
  `own3` varchar(255) DEFAULT NULL,
  `own4` varchar(255) DEFAULT NULL,
  `own5` varchar(255) DEFAULT NULL,
  `dept` int(11) DEFAULT NULL,
  `svr_upd` datetime DEFAULT NULL,
  `lwidth` float DEFAULT NULL,
  `llenght` float DEFAULT NULL,
  `falue` float DEFAULT NULL,
  `utpercent` int(11) DEFAULT NULL,
  `frate` int(11) DEFAULT NULL,
  `fsqare` int(11) DEFAULT NULL,
  `avalue` int(11) DEFAULT NULL,
  `ltpercent` float DEFAULT NULL,
  `baf` float DEFAULT NULL,
  `baf2` float DEFAULT NULL,
  `baf3` float DEFAULT NULL,
  `camount` int(11) DEFAULT NULL,
  `comdep` int(11) DEFAULT NULL,
  `comdepp` int(11) DEFAULT NULL,
  `comidd` varchar(10) DEFAULT NULL,
  `comdepay` float DEFAULT NULL,
  `statused` varchar(20) DEFAULT NULL,
  `ownerstus` varchar(255) DEFAULT NULL,
  `hptypenu` varchar(10) DEFAULT NULL,
  `twupnow` int(1) DEFAULT NULL,
  `overdue` int(8) DEFAULT NULL,
  `depover` int(8) DEFAULT NULL,
  `sectorname` varchar(255) DEFAULT NULL,
  `note1` varchar(255) DEFAULT NULL,
  `house_no` varchar(255) DEFAULT NULL,
  `sector_code` int(11) DEFAULT NULL,
  `tax_y` int(11) DEFAULT NULL,
  `tax_a` int(11) DEFAULT NULL,
  `tax_d` float DEFAULT NULL,
  `note_banner` varchar(255) DEFAULT NULL,
  `sidename` varchar(255) DEFAULT NULL,
  `bt_g` varchar(1) DEFAULT NULL,
  `bt_m` varchar(2) DEFAULT NULL,
  `img_serial` varchar(255) DEFAULT NULL,
  `old_tax_y` int(11) DEFAULT NULL,
  `old_tax_a` int(11) DEFAULT NULL,
  `bh_serial` varchar(255) DEFAULT NULL,
  `bh_serial_type` int(2) DEFAULT 1,
  `old_bid` int(11) DEFAULT NULL,
  `newowner` int(11) DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  PRIMARY KEY (`bid`)
);
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `ward`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `soi`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `road`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `bt_id`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `newowner`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `annual`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `Building` ADD INDEX( `old_wid`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `BuildingUsed` (
  `useid` int(11) NOT NULL AUTO_INCREMENT,
  `bt_row` varchar(30) DEFAULT NULL,
  `bt_code` int(11) DEFAULT NULL,
  `area` float DEFAULT NULL,
  `useful` varchar(30) DEFAULT NULL,
  `buid` int(11) DEFAULT NULL,
  `current` int(11) DEFAULT NULL,
  `del` int(11) DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  `bt_g` varchar(1) DEFAULT NULL,
  `bt_m` varchar(2) DEFAULT NULL,
  `tax_y` int(11) DEFAULT NULL,
  `tax_a` int(11) DEFAULT NULL,
  `tax_r` float DEFAULT NULL,
  `tax_d` float DEFAULT NULL,
  `note` varchar(255) DEFAULT NULL,
  PRIMARY KEY (`useid`)
);
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `BuildingUsed` ADD INDEX( `bt_code`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `BuildingUsed` ADD INDEX( `useful`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `BuildingUsed` ADD INDEX( `buid`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `BuildingUsed` ADD INDEX( `annual`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `building_type` (
  `bt_id` int(11) NOT NULL AUTO_INCREMENT,
  `bt_code` int(11) NOT NULL,
  `bt_name` varchar(255) DEFAULT NULL,
  `bt_max_payment` int(11) DEFAULT NULL,
  `bt_cal_price` int(11) DEFAULT NULL,
  `bt_rate` float NOT NULL DEFAULT 12.5,
  `annual` int(11) NOT NULL DEFAULT 2562,
  `bt_use` varchar(255) DEFAULT NULL,
  `bt_land_type` varchar(255) DEFAULT NULL,
  `bt_g` varchar(2) DEFAULT NULL,
  `bt_m` varchar(2) DEFAULT NULL,
  `main_type` int(11) DEFAULT 0,
  `bt_old_code` int(11) DEFAULT NULL,
  `old_btid` int(11) DEFAULT NULL,
  PRIMARY KEY (`bt_id`)
);
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `building_type` ADD INDEX( `bt_code`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `building_type` ADD INDEX( `old_btid`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `LandOwner` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `lid` int(11) DEFAULT NULL,
  `oid` varchar(255) DEFAULT NULL,
  `created_at` datetime DEFAULT NULL,
  `created_by` int(11) DEFAULT NULL,
  `updated_at` datetime DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `current` int(11) NOT NULL DEFAULT 1,
  `del` int(11) NOT NULL DEFAULT 0,
  `svr_upd` datetime DEFAULT NULL,
  `pn1` varchar(8) DEFAULT NULL,
  `pn2` int(1) DEFAULT 0,
  `pn3` int(3) DEFAULT 0,
  `pn4` int(4) DEFAULT 0,
  `pn5` int(5) DEFAULT 0,
  `pn6` int(6) DEFAULT 0,
  `pn99` varchar(255) DEFAULT '0-00-0000',
  `newowner` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
);
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `LandOwner` ADD INDEX( `lid`, `del`, `newowner`);");


            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `landused` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `roid` int(11) DEFAULT NULL,
  `lid` int(11) DEFAULT NULL,
  `pic` int(11) DEFAULT NULL,
  `floor` int(11) DEFAULT NULL,
  `landused` int(11) DEFAULT NULL,
  `rate` varchar(6) DEFAULT NULL,
  `area` float DEFAULT NULL,
  `value` float DEFAULT NULL,
  `created_at` date DEFAULT NULL,
  `created_by` int(11) DEFAULT NULL,
  `updated_at` date DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `current` int(11) DEFAULT NULL,
  `del` int(11) DEFAULT NULL,
  `min` varchar(7) DEFAULT NULL,
  `max` varchar(7) DEFAULT NULL,
  `pic_no` int(11) DEFAULT NULL,
  `old_lid` int(11) DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`)
);
");

            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `landused` ADD INDEX( `lid`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `landused` ADD INDEX( `landused`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `landused_row` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `row_id` int(11) NOT NULL,
  `old_id` int(11) DEFAULT NULL,
  `landused_name` varchar(100) DEFAULT NULL,
  `created_at` date DEFAULT NULL,
  `created_by` int(11) DEFAULT NULL,
  `updated_at` date DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `current` int(11) NOT NULL DEFAULT 1,
  `del` int(11) NOT NULL DEFAULT 0,
  `annual` int(11) DEFAULT 2562,
  PRIMARY KEY (`id`)
);
");

            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `landused_row` ADD INDEX( `row_id`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `landused_row` ADD INDEX( `landused_name`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `landused_row` ADD INDEX( `old_id`);");


            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `condo` (
  `cid` int(10) UNSIGNED NOT NULL,
  `cnow` int(11) DEFAULT NULL,
  `cpic` int(11) DEFAULT NULL,
  `cny` int(11) DEFAULT NULL,
  `cniden` varchar(13) DEFAULT NULL,
  `cdate` date DEFAULT NULL,
  `cnamec` varchar(255) DEFAULT NULL,
  `cnumd` int(11) DEFAULT NULL,
  `cward` int(11) DEFAULT NULL,
  `csoi` int(11) DEFAULT NULL,
  `cstreet` int(11) DEFAULT NULL,
  `cside` int(11) DEFAULT NULL,
  `cblt` int(11) DEFAULT NULL,
  `cfamil` int(11) DEFAULT NULL,
  `cability` int(11) DEFAULT NULL,
  `buid` int(11) DEFAULT NULL,
  `clandv` float DEFAULT NULL,
  `caprx` int(11) DEFAULT NULL,
  `cdepart` int(11) DEFAULT NULL,
  `twup` int(11) DEFAULT NULL,
  `cliqid` int(11) DEFAULT NULL,
  `cowname` int(11) DEFAULT NULL,
  `ownprk` int(11) DEFAULT NULL,
  `del` int(11) DEFAULT NULL,
  `current` int(11) DEFAULT NULL,
  `created_by` int(11) DEFAULT NULL,
  `created_at` datetime DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `updated_at` datetime DEFAULT NULL,
  `cbuildv` float NOT NULL DEFAULT 12.5,
  `ownername` varchar(100) NOT NULL,
  `cot` int(11) DEFAULT 0,
  `area_water` float DEFAULT NULL,
  `area_area` float DEFAULT NULL,
  `area_all` float DEFAULT NULL,
  `old_cid` int(11) DEFAULT NULL,
  `area_land` float DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  `area_land_soi` float DEFAULT NULL,
  `area_land_road` float DEFAULT NULL,
  `area_building` float DEFAULT NULL,
  `area_building_soi` float DEFAULT NULL,
  `area_building_road` float DEFAULT NULL,
  `address` varchar(100) DEFAULT NULL,
  `sector_code` int(40) DEFAULT NULL,
  `coor_x` varchar(50) DEFAULT NULL,
  `coor_y` varchar(50) DEFAULT NULL,
  PRIMARY KEY (`cid`)
) ENGINE = InnoDB DEFAULT CHARSET = utf8;
");

            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condo` ADD INDEX( `cniden`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condo` ADD INDEX( `buid`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condo` ADD INDEX( `cot`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condo` ADD INDEX( `old_cid`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `condoroom` (
  `cdrid` int(10) UNSIGNED NOT NULL,
  `cdrnow` int(11) DEFAULT NULL,
  `cdrpic` int(11) DEFAULT NULL,
  `cdid` int(11) DEFAULT NULL,
  `cdrc` int(11) DEFAULT NULL,
  `cdrnum` varchar(10) DEFAULT NULL,
  `total_land_square_wa` float DEFAULT NULL,
  `total_land_square_area` float DEFAULT NULL,
  `total_land_square_m` float DEFAULT NULL,
  `fprize` float DEFAULT NULL,
  `cdrfrom` date DEFAULT NULL,
  `cdreg` int(11) DEFAULT NULL,
  `cdby` int(11) DEFAULT NULL,
  `cdtp` int(11) DEFAULT NULL,
  `cdrfamil` int(11) DEFAULT NULL,
  `cdrab` int(11) DEFAULT NULL,
  `cdroom` int(11) DEFAULT NULL,
  `cdrm` int(11) DEFAULT NULL,
  `cbuild` int(11) DEFAULT NULL,
  `cbuildnow` int(11) DEFAULT NULL,
  `addrstreet` varchar(20) DEFAULT NULL,
  `cdrm2` int(11) DEFAULT NULL,
  `cdrtime` time DEFAULT NULL,
  `cdrsize` int(11) DEFAULT NULL,
  `cdrnumr` int(11) DEFAULT NULL,
  `cdrknowner` int(11) DEFAULT NULL,
  `mkey` varchar(255) DEFAULT NULL,
  `mkeypr` varchar(255) DEFAULT NULL,
  `mkeyall` varchar(255) DEFAULT NULL,
  `del` int(11) DEFAULT 0,
  `created_by` int(11) DEFAULT NULL,
  `created_at` datetime DEFAULT NULL,
  `updated_by` int(11) DEFAULT NULL,
  `updated_at` datetime DEFAULT NULL,
  `ownername` varchar(100) DEFAULT NULL,
  `cdrk` varchar(255) DEFAULT NULL,
  `old_cdrid` int(11) DEFAULT NULL,
  `area_water` float DEFAULT NULL,
  `area_area` float DEFAULT NULL,
  `area_all` float DEFAULT NULL,
  `old_cid` int(11) DEFAULT NULL,
  `area_land` float DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  PRIMARY KEY (`cdrid`)
) ENGINE = InnoDB DEFAULT CHARSET = utf8;
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condoroom` ADD INDEX( `cdid`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condoroom` ADD INDEX( `cdtp`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condoroom` ADD INDEX( `cdroom`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condoroom` ADD INDEX( `cbuild`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `condoroom` ADD INDEX( `old_cdrid`);");

            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `CondoOwner` (
  `cndr_id` varchar(50) NOT NULL,
  `cdr_id` varchar(50) NOT NULL,
  `cndr_rate` float DEFAULT NULL,
  `cndr_status` int(11) UNSIGNED NOT NULL DEFAULT 1,
  `cndr_del` int(11) UNSIGNED DEFAULT 0,
  `cndr_created_at` date DEFAULT NULL,
  `cndr_created_by` int(11) UNSIGNED NOT NULL,
  `cndr_updated_at` date DEFAULT NULL,
  `cndr_updated_by` int(11) UNSIGNED NOT NULL,
  `newowner` int(11) DEFAULT NULL,
  PRIMARY KEY (`cndr_id`)
) ENGINE = InnoDB DEFAULT CHARSET = utf8;
");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `CondoOwner` ADD INDEX( `cdr_id`);");
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `CondoOwner` ADD INDEX( `newowner`);");


            // Job queue table read by the job endpoints above: job_type selects the runJobAsync
            // branch, param holds its argument and flag its state.
            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `ltax_task` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `job_type` int(11) NOT NULL,
  `param` text DEFAULT NULL,
  `task_output` longtext DEFAULT NULL,
  `flag` int(11) DEFAULT NULL,
  `modify_at` datetime(6) NOT NULL DEFAULT current_timestamp(6),
  PRIMARY KEY (`id`)
) ENGINE = InnoDB DEFAULT CHARSET = utf8;
");

            //DocumentConfig
            _db.Database.ExecuteSqlRaw(@"
  CREATE TABLE `document_config` (
  `doc_id` int(11) NOT NULL AUTO_INCREMENT,
  `doc_code` varchar(255) NOT NULL,
  `doc_name` varchar(255) DEFAULT NULL,
  `doc_area1` varchar(255) DEFAULT NULL,
  `doc_area2` varchar(255) DEFAULT '',
  `doc_area3` varchar(255) DEFAULT NULL,
  `doc_area4` varchar(255) DEFAULT NULL,
  `doc_area5` varchar(255) DEFAULT NULL,
  `doc_area6` varchar(255) DEFAULT NULL,
  `doc_area7` varchar(255) DEFAULT NULL,
  `doc_area8` varchar(255) DEFAULT NULL,
  `doc_area9` varchar(255) DEFAULT NULL,
  `doc_area10` varchar(255) DEFAULT NULL,
  `doc_area11` varchar(255) DEFAULT NULL,
  `doc_area12` varchar(255) DEFAULT NULL,
  `doc_area13` varchar(255) DEFAULT NULL,
  `doc_area14` varchar(255) DEFAULT NULL,
  `doc_fix1` varchar(255) DEFAULT NULL,
  `doc_fix2` varchar(255) DEFAULT NULL,
  `doc_fix3` varchar(255) DEFAULT NULL,
  `doc_fix4` varchar(255) DEFAULT NULL,
  `doc_fix5` varchar(255) DEFAULT NULL,
  `doc_fix6` varchar(255) DEFAULT NULL,
  `doc_fix7` varchar(255) DEFAULT NULL,
  `doc_fix8` varchar(255) DEFAULT NULL,
  `doc_fix9` varchar(255) DEFAULT NULL,
  `doc_fix10` varchar(255) DEFAULT NULL,
  `doc_fix11` varchar(255) DEFAULT NULL,
  `doc_fix12` varchar(255) DEFAULT NULL,
  `doc_fix13` varchar(255) DEFAULT NULL,
  `doc_fix14` varchar(255) DEFAULT NULL,
  `doc_fix15` varchar(255) DEFAULT NULL,
  `doc_fix16` varchar(255) DEFAULT NULL,
  `doc_fix17` varchar(255) DEFAULT NULL,
  `doc_fix18` varchar(255) DEFAULT NULL,
  `doc_fix19` varchar(255) DEFAULT NULL,
  `doc_land1` int(11) NOT NULL DEFAULT 0,
  `doc_land2` int(11) NOT NULL DEFAULT 0,
  `doc_land3` int(11) NOT NULL DEFAULT 0,
  `doc_land4` int(11) NOT NULL DEFAULT 0,
  `doc_land5` int(11) NOT NULL DEFAULT 0,
  `doc_land6` int(11) NOT NULL DEFAULT 0,
  `doc_land7` int(11) NOT NULL DEFAULT 0,
  `doc_land8` int(11) NOT NULL DEFAULT 0,
  `doc_land9` int(11) NOT NULL DEFAULT 0,
  `doc_land10` int(11) NOT NULL DEFAULT 0,
  `doc_land11` int(11) NOT NULL DEFAULT 0,
  `doc_land12` int(11) NOT NULL DEFAULT 0,
  `doc_building1` int(11) DEFAULT 0,
  `doc_building2` int(11) DEFAULT 0,
  `doc_building3` int(11) DEFAULT 0,
  `doc_building4` int(11) DEFAULT 0,
  `doc_building5` int(11) DEFAULT 0,
  `doc_building6` int(11) DEFAULT 0,
  `doc_building7` int(11) DEFAULT 0,
  `doc_building8` int(11) DEFAULT 0,
  `doc_building9` int(11) DEFAULT 0,
  `doc_building10` int(11) DEFAULT 0,
  `doc_building11` int(11) DEFAULT 0,
  `doc_building12` int(11) DEFAULT 0,
  `doc_building13` int(11) DEFAULT 0,
  `doc_building14` int(11) DEFAULT 0,
  `doc_building15` int(11) DEFAULT 0,
  `doc_building16` int(11) DEFAULT 0,
  `doc_building17` int(11) DEFAULT 0,
  `doc_building18` int(11) DEFAULT 0,
  `doc_building19` int(11) DEFAULT 0,
  `doc_building20` int(11) DEFAULT 0,
  `doc_building21` int(11) DEFAULT 0,
  `doc_building22` int(11) DEFAULT 0,
  `doc_building23` int(11) DEFAULT 0,
  `doc_building24` int(11) DEFAULT 0,
  `doc_building25` int(11) DEFAULT 0,
  `doc_building26` int(11) DEFAULT 0,
  `doc_account1` int(11) NOT NULL DEFAULT 0,
  `doc_account2` int(11) NOT NULL DEFAULT 0,
  `doc_account3` int(11) NOT NULL DEFAULT 0,
  `doc_account4` int(11) NOT NULL DEFAULT 0,
  `doc_account5` int(11) NOT NULL DEFAULT 0,
  `doc_account6` int(11) NOT NULL DEFAULT 0,
  `doc_account7` int(11) NOT NULL DEFAULT 0,
  `doc_account8` int(11) NOT NULL DEFAULT 0,
  `doc_account9` int(11) NOT NULL DEFAULT 0,
  `doc_account10` int(11) NOT NULL DEFAULT 0,
  `doc_account11` int(11) NOT NULL DEFAULT 0,
  `doc_account12` int(11) NOT NULL DEFAULT 0,
  `doc_account13` int(11) NOT NULL DEFAULT 0,
  `doc_account14` int(11) NOT NULL DEFAULT 0,
  `doc_account15` int(11) NOT NULL DEFAULT 0,
  `doc_account16` int(11) NOT NULL DEFAULT 0,
  `doc_condo1` int(11) NOT NULL DEFAULT 0,
  `doc_condo2` int(11) NOT NULL DEFAULT 0,
  `doc_condo3` int(11) NOT NULL DEFAULT 0,
  `doc_condo4` int(11) NOT NULL DEFAULT 0,
  `doc_condo5` int(11) NOT NULL DEFAULT 0,
  `doc_condo6` int(11) NOT NULL DEFAULT 0,
  `doc_condo7` int(11) NOT NULL DEFAULT 0,
  `doc_condo8` int(11) NOT NULL DEFAULT 0,
  `doc_condo9` int(11) NOT NULL DEFAULT 0,
  `doc_condo10` int(11) NOT NULL DEFAULT 0,
  `doc_condo11` int(11) NOT NULL DEFAULT 0,
  `doc_condo12` int(11) NOT NULL DEFAULT 0,
  `doc_dd01` int(11) DEFAULT 0,
  `doc_dd02` int(11) DEFAULT 0,
  `doc_dd03` int(11) DEFAULT 0,
  `doc_dd04` int(11) DEFAULT 0,
  `doc_dd05` int(11) DEFAULT 0,
  `doc_dd06` int(11) DEFAULT 0,
  `doc_dd07` int(11) DEFAULT 0,
  `doc_dd08` int(11) DEFAULT 0,
  `doc_dd09` int(11) DEFAULT 0,
  `doc_dd10` int(11) DEFAULT 0,
  `doc_dd11` int(11) DEFAULT 0,
  `doc_dd12` int(11) DEFAULT 0,
  `doc_dd13` int(11) DEFAULT 0,
  `doc_dd14` int(11) DEFAULT 0,
  `doc_dd15` int(11) DEFAULT 0,
  `doc_dd16` int(11) DEFAULT 0,
  `doc_dd17` int(11) DEFAULT 0,
  `doc_dd18` int(11) DEFAULT 0,
  `doc_dd19` int(11) DEFAULT 0,
  `doc_dd20` int(11) DEFAULT 0,
  `doc_dd21` int(11) DEFAULT 0,
  `doc_dd22` int(11) DEFAULT 0,
  `doc_dd23` int(11) DEFAULT 0,
  `doc_dd24` int(11) DEFAULT 0,
  `doc_dd25` int(11) DEFAULT 0,
  `doc_dd26` int(11) DEFAULT 0,
  `doc_dd27` int(11) DEFAULT 0,
  `doc_dd28` int(11) DEFAULT 0,
  `doc_dd29` int(11) DEFAULT 0,
  `doc_dd30` int(11) DEFAULT 0,
  `doc_dd31` int(11) DEFAULT 0,
  `doc_dd32` int(11) DEFAULT 0,
  `doc_dd33` int(11) DEFAULT 0,
  `doc_dd34` int(11) DEFAULT 0,
  `doc_dd35` int(11) DEFAULT 0,
  `doc_dd36` int(11) DEFAULT 0,
  `doc_dd37` int(11) DEFAULT 0,
  `doc_dd38` int(11) DEFAULT 0,
  `doc_dd39` int(11) DEFAULT 0,
  `doc_dd40` int(11) DEFAULT 0,
  `doc_dd41` int(11) DEFAULT 0,
  `doc_dd42` int(11) DEFAULT 0,
  `doc_dd43` int(11) DEFAULT 0,
  `doc_dd44` int(11) DEFAULT 0,
  `doc_dd45` int(11) DEFAULT 0,
  `doc_dd46` int(11) DEFAULT 0,
  `doc_dd47` int(11) DEFAULT 0,
  `doc_dd48` int(11) DEFAULT 0,
  `doc_dd49` int(11) DEFAULT 0,
  `doc_dd50` int(11) DEFAULT 0,
  `doc_dd51` int(11) DEFAULT 0,
  `doc_dd52` int(11) DEFAULT 0,
  `doc_dd53` int(11) DEFAULT 0,
  `doc_dd54` int(11) DEFAULT 0,
  `doc_dd55` int(11) DEFAULT 0,
  `doc_dd56` int(11) DEFAULT 0,
  `doc_dd57` int(11) DEFAULT 0,
  `doc_dd58` int(11) DEFAULT 0,
  `doc_dd59` int(11) DEFAULT 0,
  `doc_dd60` int(11) DEFAULT 0,
  `doc_dd61` int(11) DEFAULT 0,
  `doc_dd62` int(11) DEFAULT 0,
  `doc_dd63` int(11) DEFAULT 0,
  `doc_dd64` int(11) DEFAULT 0,
  `doc_dd65` int(11) DEFAULT 0,
  `doc_dd66` int(11) DEFAULT 0,
  `doc_dd67` int(11) DEFAULT 0,
  `doc_dd68` int(11) DEFAULT 0,
  `doc_dd69` int(11) DEFAULT 0,
  `doc_dd70` int(11) DEFAULT 0,
  `doc_dd71` int(11) DEFAULT 0,
  `doc_dd72` int(11) DEFAULT 0,
  `doc_dd73` int(11) DEFAULT 0,
  `doc_dd74` int(11) DEFAULT 0,
  `doc_dd75` int(11) DEFAULT 0,
  `doc_dd76` int(11) DEFAULT 0,
  `doc_dd77` int(11) DEFAULT 0,
  `doc_dd78` int(11) DEFAULT 0,
  `doc_dd79` int(11) DEFAULT 0,
  `doc_dd80` int(11) DEFAULT 0,
  `doc_dd81` int(11) DEFAULT 0,
  `doc_dd82` int(11) DEFAULT 0,
  `doc_dd83` int(11) DEFAULT 0,
  `doc_dd84` int(11) DEFAULT 0,
  `doc_dd85` int(11) DEFAULT 0,
  `doc_dd86` int(11) DEFAULT 0,
  `doc_dd87` int(11) DEFAULT 0,
  `doc_dd88` int(11) DEFAULT 0,
  `doc_dd89` int(11) DEFAULT 0,
  `doc_dd90` int(11) DEFAULT 0,
  `doc_dd91` int(11) DEFAULT 0,
  `doc_dd92` int(11) DEFAULT 0,
  `doc_dd93` int(11) DEFAULT 0,
  `doc_dd94` int(11) DEFAULT 0,
  `doc_dd95` int(11) DEFAULT 0,
  `doc_dd96` int(11) DEFAULT 0,
  `doc_dd97` int(11) DEFAULT 0,
  `doc_dd98` int(11) DEFAULT 0,
  `doc_dd99` int(11) DEFAULT 0,
  `doc_dd991` int(11) DEFAULT 0,
  `doc_dd992` int(11) DEFAULT 0,
  `doc_dd993` int(11) DEFAULT 0,
  `annual` varchar(255) NOT NULL,
  PRIMARY KEY (`doc_id`)
) ENGINE = InnoDB AUTO_INCREMENT = 27 DEFAULT CHARSET = utf8;
");


            //SignboardConfig
            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `signboard_config` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `category1` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `category1_name` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `lot1` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `maxarea1` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `voluquo1` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `price1` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `area31` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `area32` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `area33` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `ki01` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `ki02` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `ki03` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci NOT NULL,
  `annual` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`) USING BTREE,
  INDEX `id`(`id`) USING BTREE,
  INDEX `cid`(`category1`) USING BTREE
) ENGINE = InnoDB AUTO_INCREMENT = 106 CHARACTER SET = utf8 COLLATE = utf8_general_ci ROW_FORMAT = Dynamic;
");
            //Signboard
            _db.Database.ExecuteSqlRaw(@"
CREATE TABLE `signboard` (
  `id` int(11) NOT NULL AUTO_INCREMENT,
  `lrs` int(11) DEFAULT NULL,
  `address` varchar(100) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `soi` int(11) DEFAULT NULL,
  `road` int(11) DEFAULT NULL,
  `areasi` int(11) DEFAULT NULL,
  `areahi` int(11) DEFAULT NULL,
  `areasdepth` int(11) DEFAULT NULL,
  `areahdepth` int(11) DEFAULT NULL,
  `areas` int(11) DEFAULT NULL,
  `areah` int(11) DEFAULT NULL,
  `atotal` int(11) DEFAULT NULL,
  `lrh` int(11) DEFAULT NULL,
  `passh` int(11) DEFAULT NULL,
  `imgtype` int(11) DEFAULT NULL,
  `ldccomp` int(11) DEFAULT NULL,
  `buildnum` int(11) DEFAULT NULL,
  `teamcompdta` int(11) DEFAULT NULL,
  `tnum` int(11) DEFAULT NULL,
  `tdeptdept` int(11) DEFAULT NULL,
  `tnuml` varchar(8) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `tdatel` date DEFAULT NULL,
  `note` varchar(100) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `depart` int(11) DEFAULT NULL,
  `dep1` varchar(5) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `dep2` varchar(6) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `dep3` varchar(6) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `dep4` int(11) DEFAULT NULL,
  `deptx` varchar(5) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `svr_uplo` datetime DEFAULT NULL,
  `pic` varchar(21) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `ward` int(11) DEFAULT NULL,
  `sside` int(11) DEFAULT NULL,
  `comid` int(11) DEFAULT NULL,
  `num1` varchar(5) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `num2` varchar(6) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `num3` varchar(6) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `num4` int(11) DEFAULT NULL,
  `tdate` date DEFAULT NULL,
  `remtcomp` int(11) DEFAULT 0,
  `ownername` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `note2` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `overdue` int(11) DEFAULT 0,
  `banneryear` int(11) DEFAULT 0,
  `total` float DEFAULT NULL,
  `overpaytax` float DEFAULT NULL,
  `overfee` float DEFAULT NULL,
  `sectorname` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `del` int(11) DEFAULT 0,
  `banner_type` int(11) DEFAULT NULL,
  `senderrohr` int(11) DEFAULT NULL,
  `created_by` int(11) DEFAULT NULL,
  `created_at` datetime DEFAULT NULL,
  `tax` int(11) DEFAULT NULL,
  `tax_old` int(11) DEFAULT NULL,
  `sign_id` int(11) DEFAULT NULL,
  `industry_type` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `area_type` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `house_no` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `sector_code` varchar(40) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `altitude` float DEFAULT NULL,
  `latitude` float DEFAULT NULL,
  `use_area_name` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `tax_year` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `image_file` varchar(255) CHARACTER SET utf8 COLLATE utf8_general_ci DEFAULT NULL,
  `annual` int(11) DEFAULT NULL,
  `old_id` int(11) DEFAULT NULL,
  PRIMARY KEY (`id`) USING BTREE,
  INDEX `id`(`id`) USING BTREE,
  INDEX `lrs`(`lrs`) USING BTREE,
  INDEX `lrc`(`senderrohr`) USING BTREE
) ENGINE = InnoDB AUTO_INCREMENT = 489 CHARACTER SET = utf8 COLLATE = utf8_general_ci ROW_FORMAT = Compact;
");
            // Indexes old_id so rows can be looked up by the old key; the CREATE above already
            // defines its own indexes inline.
            _db.Database.ExecuteSqlRaw(@"ALTER TABLE `signboard` ADD INDEX( `old_id`);");
            _db.SaveChanges();

            // Returns 200 with no body only if every statement above succeeded, since any failing
            // statement throws before this line.
            return Ok();
        }
    }
}
