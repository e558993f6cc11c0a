/*
 * Accepts CSV uploads of land records from admin users, saves each file under the web root, reads
 * it into a DataTable and maps its columns by name onto DolParcel, DolNS3, DolNS3A or DolCondo
 * objects. A successful upload replaces the whole content of the matching tmp_ table: a raw
 * delete, then a bulk insert of the mapped rows, both inside one transaction. GET endpoints report
 * row counts from those tables or hand further work to the model classes' own import methods.
 * DELETE endpoints empty each table. The only state the actions share is the injected database
 * context and the hosting environment, which locates the upload folder.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using LTax4.Helper;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Authorization;
using Z.EntityFramework.Extensions;
using Z.BulkOperations;

namespace LTax4.Controllers
{
    /// <summary>
    /// Every action needs an authenticated caller because of the class-level [Authorize]. Actions
    /// that also carry Roles = Role.Admin further require that role.
    /// </summary>
    [ApiController]
    [Authorize]
    public class DolController : ControllerBase
    {
        /// <summary>
        /// EF Core context that every action uses to read or clear the tmp_ tables. The upload
        /// actions open their transactions on its Database facade.
        /// </summary>
        private DatabaseContext _context;
        /// <summary>
        /// Used only for WebRootPath, which decides where uploaded files are written.
        /// </summary>
        private IHostingEnvironment _hostingEnvironment;
        public DolController(DatabaseContext context, IHostingEnvironment hostingEnvironment)
        {
            _context = context;
            _hostingEnvironment = hostingEnvironment;
        }

        /// <summary>
        /// Imports one CSV into a staging table chosen by id: 1 for parcels (tmp_parcel), 2 for NS3
        /// (tmp_ns3), 3 for NS3A (tmp_ns3a). The literal route api/dol/upload/condo takes
        /// precedence over this parameter route, so that path reaches UploadFileCondo instead.
        /// Admin only, with the server's request body size limit lifted for this action.
        /// </summary>
        [Route("api/dol/upload/{id}")]
        [HttpPost]
        [Authorize(Roles = Role.Admin)]
        [DisableRequestSizeLimit]
        public ActionResult UploadFile([FromRoute] int id)
        {
            // Any exception lands in the catch and becomes a bare 500 with no body. This includes
            // a request with no files (Files[0]), a failed write, a parse failure or a database
            // error.
            try
            {
                // Only the first file in the multipart form is read; any others are ignored.
                var file = Request.Form.Files[0];
                string folderName = "upFilesdol";
                string webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);
                string fileName = string.Empty;
                string FullPath = string.Empty;
                // The folder is created on first use so that the FileStream below can open a path
                // inside it.
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }

                // A zero-length upload skips saving and parsing and falls through to the final Ok,
                // whose Msg then carries an empty path.
                if (file.Length > 0)
                {
                    // The stored name is a fresh GUID plus the client's extension. For example,
                    // parcels.csv keeps only ".csv", so concurrent uploads do not overwrite each
                    // other and the client's base name never reaches the file system.
                    fileName = System.Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);
                    FullPath = Path.Combine(newPath, fileName);
                    using (var stream = new FileStream(FullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }
                    // The saved copy is read back from disk through the helper. The mapping below
                    // uses only the DataTable's column names and cell values, not column
                    // positions.
                    DataTable dt = LTax4.Helper.General.GetDataTableFromCSVFile(FullPath);
                    DolParcel dolParcel;
                    DolNS3 dolNS3;
                    DolNS3A dolNS3A;
                    // Holds the raw cell object. ToString on DBNull yields an empty string, so
                    // blank cells arrive as empty strings rather than null.
                    object value;
                    if (id == 1)
                    {
                        // Parcel branch: builds one DolParcel per CSV row and assigns each
                        // property whose name matches a column header.
                        List<DolParcel> dolParcels = new List<DolParcel>();
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            dolParcel = new DolParcel();
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                // Headers are lowercased and trimmed before matching, so a header
                                // " Parcel_No " becomes "parcel_no" and equals
                                // nameof(dolParcel.parcel_no). Columns with no matching property
                                // are ignored. If two headers normalize to the same name, the
                                // later column's value overwrites the earlier one because columns
                                // are visited left to right.
                                var colName = dt.Columns[i].ColumnName.ToLower().Trim();
                                value = dt.Rows[j][i];
                                if (colName.ToLower().Equals(nameof(dolParcel.province)))  {  dolParcel.province = value.ToString();  }
                                if (colName.ToLower().Equals(nameof(dolParcel.amphur)))  {  dolParcel.amphur = value.ToString();  }
                                if (colName.ToLower().Equals(nameof(dolParcel.parcel_no)))
                                { dolParcel.parcel_no = value.ToString(); }
                                if (colName.ToLower().Equals(nameof(dolParcel.utm_map1)))  {  dolParcel.utm_map1 = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.utm_map2)))  {  dolParcel.utm_map2 = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.utm_map3)))  {  dolParcel.utm_map3 = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.utm_map4)))  {  dolParcel.utm_map4 = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.rawang)))  {  dolParcel.rawang = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.utm_scale)))  {  dolParcel.utm_scale = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.land_no)))  {  dolParcel.land_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.tambol)))  {  dolParcel.tambol = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.survey_no)))  {  dolParcel.survey_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.rai)))  {  dolParcel.rai = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.ngan)))  {  dolParcel.ngan = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.wa)))  {  dolParcel.wa = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.subwa)))  {  dolParcel.subwa = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.line_no)))  {  dolParcel.line_no = value.ToString();  }
                                if (colName.ToLower().Equals("line_no"))  {  dolParcel.line_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.pers_id)))  {  dolParcel.pers_id = value.ToString();  }
                                if (colName.ToLower().Equals("pers_id"))  {  dolParcel.pers_id = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.title)))  {  dolParcel.title = value.ToString();  }
                                if (colName.ToLower().Equals("title"))  {  dolParcel.title = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.fname)))  {  dolParcel.fname = value.ToString();  }
                                if (colName.ToLower().Equals("fname"))  {  dolParcel.fname = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.lname)))  {  dolParcel.lname = value.ToString();  }
                                if (colName.ToLower().Equals("lname"))  {  dolParcel.lname = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_no)))  {  dolParcel.own_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_moo)))  {  dolParcel.own_moo = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_soi)))  {  dolParcel.own_soi = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_road)))  {  dolParcel.own_road = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_tambol)))  {  dolParcel.own_tambol = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_amphur)))  {  dolParcel.own_amphur = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_province)))  {  dolParcel.own_province = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolParcel.own_tel)))  {  dolParcel.own_tel = value.ToString();  }

                            }

                            // parcel_no is the one field this branch requires. A row whose
                            // parcel_no cell is blank is left out of the insert.
                            if (!dolParcel.parcel_no.Equals(string.Empty))
                            {
                                dolParcels.Add(dolParcel);
                            }
                        }

                        //start sql
                        if (dolParcels.Count > 0)
                        {
                            // The raw delete and the bulk insert share this transaction, so
                            // tmp_parcel is replaced as a whole. If anything throws before Commit,
                            // disposing tx at the end of the block rolls back the delete, and the
                            // catch returns 500. When no row survived filtering, this block is
                            // skipped and the existing table content stays as it was.
                            using var tx = _context.Database.BeginTransaction();
                            _context.Database.ExecuteSqlRaw("delete from tmp_parcel");
                            // ExecuteSqlRaw has already run the delete. SaveChanges only writes
                            // entity changes tracked by the context, and the raw statement does
                            // not create any.
                            _context.SaveChanges();
                            // BulkInsert comes from Z.EntityFramework.Extensions and writes the
                            // whole list in one bulk operation instead of adding entities to the
                            // context one by one.
                            _context.BulkInsert<DolParcel>(dolParcels);
                            tx.Commit();
                        }
                        // The parcel branch returns 200 whether or not any row was inserted,
                        // unlike the NS3 and NS3A branches below.
                        return Ok(new { code = StatusCodes.Status200OK});
                    }

                    // NS3 branch: the same header normalization and per-property matching as the
                    // parcel branch, keyed on ns3_no and targeting tmp_ns3.
                    if (id == 2)
                    {
                        List<DolNS3> dolNS3s = new List<DolNS3>();
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            dolNS3 = new DolNS3();
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                var colName = dt.Columns[i].ColumnName.ToLower().Trim();
                                value = dt.Rows[j][i];
                                // NS3 rows map moo, ns3_no, book and page where the parcel branch
                                // maps utm_map, rawang, land_no and survey_no. The owner fields
                                // are shared by both.
                                if (colName.ToLower().Equals(nameof(dolNS3.province)))  {  dolNS3.province = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.amphur)))  {  dolNS3.amphur = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.tambol)))  {  dolNS3.tambol = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.moo)))  {  dolNS3.moo = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.ns3_no)))  {  dolNS3.ns3_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.book)))  {  dolNS3.book = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.page)))  {  dolNS3.page = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.rai)))  {  dolNS3.rai = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.ngan)))  {  dolNS3.ngan = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.wa)))  {  dolNS3.wa = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.subwa)))  {  dolNS3.subwa = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.line_no)))  {  dolNS3.line_no = value.ToString();  }
                                if (colName.ToLower().Equals("line_no"))  {  dolNS3.line_no = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3.pers_id)))  {  dolNS3.pers_id = value.ToString();  }
                                if (colName.ToLower().Equals("pers_id"))  {  dolNS3.pers_id = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3.title)))  {  dolNS3.title = value.ToString();  }
                                if (colName.ToLower().Equals("title"))  {  dolNS3.title = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3.fname)))  {  dolNS3.fname = value.ToString();  }
                                if (colName.ToLower().Equals("fname"))  {  dolNS3.fname = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3.lname)))  {  dolNS3.lname = value.ToString();  }
                                if (colName.ToLower().Equals("lname"))  {  dolNS3.lname = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3.own_no)))  {  dolNS3.own_no = value.ToString();  }
                                if (colName.ToLower().Equals("own_no"))  {  dolNS3.own_no = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3.own_moo)))  {  dolNS3.own_moo = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.own_soi)))  {  dolNS3.own_soi = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.own_road)))  {  dolNS3.own_road = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.own_tambol)))  {  dolNS3.own_tambol = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.own_amphur)))  {  dolNS3.own_amphur = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.own_province)))  {  dolNS3.own_province = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3.own_tel)))  {  dolNS3.own_tel = value.ToString();  }

                            }

                            // Rows with a blank ns3_no are skipped.
                            if (!dolNS3.ns3_no.Equals(string.Empty))
                            {
                                dolNS3s.Add(dolNS3);
                            }
                        }

                        //start sql
                        if (dolNS3s.Count > 0)
                        {
                            // Same delete-then-bulk-insert transaction as for parcels, so a
                            // failure leaves the previous tmp_ns3 rows in place.
                            using var tx = _context.Database.BeginTransaction();
                            _context.Database.ExecuteSqlRaw("delete from tmp_ns3");
                            _context.SaveChanges();
                            _context.BulkInsert<DolNS3>(dolNS3s);
                            tx.Commit();
                            // Returns here only when at least one row was inserted. With no rows,
                            // control leaves the branch, fails the id == 3 test and reaches the
                            // final Ok, whose Msg carries the saved file path.
                            return Ok(new { code = StatusCodes.Status200OK });
                        }

                    }
                    // NS3A branch: maps ns3a_no, airmapname, utm_airmap1, utm_airmap2, utm_scale
                    // and land_no besides the shared area and owner fields, targeting tmp_ns3a.
                    if (id == 3)
                    {
                        List<DolNS3A> dolNS3As = new List<DolNS3A>();
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            dolNS3A = new DolNS3A();
                            for (int i = 0; i < dt.Columns.Count; i++)
                            {
                                // Same lowercase-and-trim header normalization as the other two
                                // branches.
                                var colName = dt.Columns[i].ColumnName.ToLower().Trim();
                                value = dt.Rows[j][i];
                                if (colName.ToLower().Equals(nameof(dolNS3A.province)))  {  dolNS3A.province = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.amphur)))  {  dolNS3A.amphur = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.tambol)))  {  dolNS3A.tambol = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.ns3a_no)))  {  dolNS3A.ns3a_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.airmapname)))  {  dolNS3A.airmapname = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.utm_airmap1)))  {  dolNS3A.utm_airmap1 = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.utm_airmap2)))  {  dolNS3A.utm_airmap2 = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.utm_scale)))  {  dolNS3A.utm_scale = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.land_no)))  {  dolNS3A.land_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.rai)))  {  dolNS3A.rai = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.ngan)))  {  dolNS3A.ngan = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.wa)))  {  dolNS3A.wa = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.subwa)))  {  dolNS3A.subwa = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.line_no)))  {  dolNS3A.line_no = value.ToString();  }
                                if (colName.ToLower().Equals("line_no"))  {  dolNS3A.line_no = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3A.pers_id)))  {  dolNS3A.pers_id = value.ToString();  }
                                if (colName.ToLower().Equals("pers_id"))  {  dolNS3A.pers_id = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3A.title)))  {  dolNS3A.title = value.ToString();  }
                                if (colName.ToLower().Equals("title"))  {  dolNS3A.title = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3A.fname)))  {  dolNS3A.fname = value.ToString();  }
                                if (colName.ToLower().Equals("fname"))  {  dolNS3A.fname = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3A.lname)))  {  dolNS3A.lname = value.ToString();  }
                                if (colName.ToLower().Equals("lname"))  {  dolNS3A.lname = value.ToString();  }  

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_no)))  {  dolNS3A.own_no = value.ToString();  }
                                if (colName.ToLower().Equals("own_no"))  {  dolNS3A.own_no = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_moo)))  {  dolNS3A.own_moo = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_soi)))  {  dolNS3A.own_soi = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_road)))  {  dolNS3A.own_road = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_tambol)))  {  dolNS3A.own_tambol = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_amphur)))  {  dolNS3A.own_amphur = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_province)))  {  dolNS3A.own_province = value.ToString();  }

                                if (colName.ToLower().Equals(nameof(dolNS3A.own_tel)))  {  dolNS3A.own_tel = value.ToString();  }

                            }

                            // Rows with a blank ns3a_no are skipped.
                            if (!dolNS3A.ns3a_no.Equals(string.Empty))
                            {
                                dolNS3As.Add(dolNS3A);
                            }
                        }

                        //start sql
                        if (dolNS3As.Count > 0)
                        {
                            // Same transaction pattern: tmp_ns3a is emptied and refilled together,
                            // or rolled back together if either step throws before Commit.
                            using var tx = _context.Database.BeginTransaction();
                            _context.Database.ExecuteSqlRaw("delete from tmp_ns3a");
                            _context.SaveChanges();
                            _context.BulkInsert<DolNS3A>(dolNS3As);
                            tx.Commit();
                            // As in the NS3 branch, this return is reached only when rows were
                            // inserted.
                            return Ok(new { code = StatusCodes.Status200OK });
                        }
                    }
                }
                // Reached in three cases: for a zero-length file, for an id other than 1, 2 or 3
                // (the file is saved but nothing is imported), or when the NS3 or NS3A branch kept
                // no rows. Msg is the saved path, or empty when nothing was saved.
                return Ok(new { code = StatusCodes.Status200OK, Msg = FullPath });
            }
            catch (System.Exception )
            {
                // The exception itself is discarded; the client sees only the status code.
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Imports a condominium CSV into tmp_condo through the same save, parse and map steps as
        /// UploadFile. It differs in two ways: the bulk insert uses a fixed column list, and the
        /// response reports counts. Admin only, with the request body size limit lifted.
        /// </summary>
        [Route("api/dol/upload/condo")]
        [HttpPost]
        [Authorize(Roles = Role.Admin)]
        [DisableRequestSizeLimit]
        public ActionResult UploadFileCondo()
        {
            try
            {
                // A request without a file throws here and the catch turns it into a 500.
                var file = Request.Form.Files[0];
                string folderName = "upFilesdol";
                string webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);
                string fileName ="";
                string FullPath ="";
                object oValue;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }

                if (file.Length > 0)
                {
                    // GUID-based name as in UploadFile, keeping only the client's extension.
                    fileName = System.Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);
                    FullPath = Path.Combine(newPath, fileName);
                    using (var stream = new FileStream(FullPath, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }
                    DataTable dt = LTax4.Helper.General.GetDataTableFromCSVFile(FullPath);
                    DolCondo dolCondo;
                    //start loop steps
                    List<DolCondo> dolCondos = new List<DolCondo>();
                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        dolCondo = new DolCondo();
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            // Headers are normalized as in UploadFile, so matching is by name
                            // after lowercasing and trimming, and unmatched columns are ignored.
                            var colName = dt.Columns[i].ColumnName.ToLower().Trim();
                            // ItemArray returns the row's values as a new array on each read. Its
                            // element i is the same value that dt.Rows[j][i] gives.
                            oValue = dt.Rows[j].ItemArray[i];
                            if (colName.ToLower().Equals(nameof(dolCondo.province )))  {  dolCondo.province = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.reg_no )))  {  dolCondo.reg_no = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.condo_name )))  {  dolCondo.condo_name = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.bld_name )))  {  dolCondo.bld_name = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.floor_no )))  {  dolCondo.floor_no = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.room_no )))  {  dolCondo.room_no = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.area )))  {  dolCondo.area = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.person_id )))  {  dolCondo.person_id = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.title )))  {  dolCondo.title = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.fname )))  {  dolCondo.fname = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.lname )))  {  dolCondo.lname = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.line_no )))  {  dolCondo.line_no = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_no )))  {  dolCondo.own_no = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_moo )))  {  dolCondo.own_moo = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_soi )))  {  dolCondo.own_soi = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_village )))  {  dolCondo.own_village = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_road )))  {  dolCondo.own_road = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_tambol )))  {  dolCondo.own_tambol = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_amphur )))  {  dolCondo.own_amphur = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_province )))  {  dolCondo.own_province = oValue.ToString();  }

                            if (colName.ToLower().Equals(nameof(dolCondo.own_tel )))  {  dolCondo.own_tel = oValue.ToString();  }

                        }
                        // reg_no is the required field here: rows whose reg_no cell is blank are
                        // dropped.
                        if (!dolCondo.reg_no.Equals(string.Empty))
                        {
                            dolCondos.Add(dolCondo);
                        }
                    }

                    //start sql
                    if (dolCondos.Count > 0)
                    {
                        // Delete and bulk insert share one transaction. If the insert throws,
                        // disposing tx rolls back the delete and the catch returns 500.
                        using var tx = _context.Database.BeginTransaction();
                        _context.Database.ExecuteSqlRaw("delete from tmp_condo");
                        _context.SaveChanges();
                        {
                            // The bulk operation writes its log into this StringBuilder through a
                            // StringWriter. The builder exists only inside this block.
                            var logger = new StringBuilder();
                            var config = new Action<BulkOperation<DolCondo>>(bulk =>
                            {
                                bulk.LogWriter = new StringWriter(logger);
                                // With UseCustomColumnList set, the insert sends only these 21
                                // named columns. Any other mapped property of DolCondo is not part
                                // of the inserted column set.
                                bulk.UseCustomColumnList = true;
                                bulk.CustomColumnList = new List<string>
                                {
                                   "reg_no",
                                   "condo_name",
                                   "bld_name",
                                   "floor_no",
                                   "room_no",
                                   "area",
                                   "person_id",
                                   "title",
                                   "fname",
                                   "lname",
                                   "line_no",
                                   "own_no",
                                   "own_moo",
                                   "own_soi",
                                   "own_village",
                                   "own_road",
                                   "own_tambol",
                                   "own_amphur",
                                   "own_province",
                                   "own_tel",
                                   "province"

                                };
                            });
                            // The config action is applied to the bulk operation before it runs,
                            // so the column list and log writer take effect for this insert.
                            _context.BulkInsert<DolCondo>(dolCondos,config);
                        }
                        tx.Commit();
                        // Both numbers are computed in memory from the inserted list. count is the
                        // number of distinct reg_no values and counts the number of rows: rows
                        // with reg_no A, A and B give count 2 and countFile 3.
                        int count = dolCondos.GroupBy(p => new { p.reg_no }).Count();
                        int counts = dolCondos.Count();
                        return Ok(new { code = StatusCodes.Status200OK ,count = count,countFile = counts });
                    }
                    //end insert sql

                }
                // Reached for a zero-length file or when no row had a reg_no. The response then
                // carries neither count, and tmp_condo is left as it was.
                return Ok(new { code = StatusCodes.Status200OK });
            }
            catch (System.Exception)
            {
                // The exception is discarded and only the status code is returned.
                return StatusCode(500);
            }  
        }

        /// <summary>
        /// Reports statistics on the parcel staging set. Only parcelCount is computed; parcelMax,
        /// landOfficeCount and landOfficeMax are returned as fixed zeros.
        /// </summary>
        [Route("api/dol/parcelInfo")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult calTempParcel()
        {
            // Grouping by parcel_no and counting the groups gives the number of distinct parcel
            // numbers. Rows with parcel_no 10, 10 and 11 give 2.
            int count = _context.DolParcel.GroupBy(p => new { p.parcel_no }).Select(g => new { g.Key.parcel_no, Count = g.Count() }).Count();

            return Ok(new {parcelCount= count ,parcelMax = 0,landOfficeCount = 0,landOfficeMax = 0});
        }

        /// <summary>
        /// Returns the total row count of the condo staging set as countFile and the number of
        /// distinct reg_no values as countDistinct. These are the same two measures UploadFileCondo
        /// reports for the rows it inserted.
        /// </summary>
        [Route("api/dol/condoInfo")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult calCondoInfo()
        {
            int countFile = _context.DolCondo.Count();
            int count = 0;
            // Counting reg_no groups yields distinct registrations: rows with reg_no A, A and B
            // give 2 while countFile is 3.
            count = _context.DolCondo.GroupBy(p => new { p.reg_no }).Count();

            return Ok(new { countDistinct = count,countFile = countFile });
        }

        /// <summary>
        /// Returns the row count of the NS3 staging set. This action carries no role restriction,
        /// so the class-level [Authorize] admits any authenticated user.
        /// </summary>
        [Route("api/dol/ns3Info")]
        [HttpGet]
        public ActionResult calNS3Info()
        {
            int count = _context.DolNS3.Count();
            return Ok(new { count = count });
        }

        /// <summary>
        /// Returns the row count of the NS3A staging set. Like calNS3Info, it carries no role
        /// restriction.
        /// </summary>
        [Route("api/dol/ns3aInfo")]
        [HttpGet]
        public ActionResult calNS3AInfo()
        {
            int count = _context.DolNS3A.Count();
            return Ok(new { count = count });
        }

        /// <summary>
        /// Calls check on a new DolParcel instance, passing it neither the context nor any input.
        /// The response is the string code "200" whenever that call returns. An exception from it
        /// is not caught in this action.
        /// </summary>
        [Route("api/dol/check")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult check()
        {
            DolParcel dolParcel = new DolParcel();
            dolParcel.check();
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Delegates to importAll on a new DolParcel instance and answers code "200" once the call
        /// returns. The controller does not pass it the context or any parameters.
        /// </summary>
        [Route("api/dol/importAll")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult importAll()
        {
            DolParcel dolParcel = new DolParcel();
            dolParcel.importAll();
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Same delegation as importAll, on a new DolNS3 instance.
        /// </summary>
        [Route("api/dol/importAll/ns3")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult importAllNS3()
        {
            DolNS3 dolNS3 = new DolNS3();
            dolNS3.importAll();
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Same delegation as importAll, on a new DolNS3A instance.
        /// </summary>
        [Route("api/dol/importAll/ns3a")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult importAllNS3A()
        {
            DolNS3A dolNS3A = new DolNS3A();
            dolNS3A.importAll();
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Delegates to condoImport on a new DolCondo instance and answers code "200" once it
        /// returns.
        /// </summary>
        [Route("api/dol/importAll/condo")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public ActionResult importAllCondo()
        {
            DolCondo dolCondo = new DolCondo();
            dolCondo.condoImport();
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Empties tmp_parcel with a raw delete outside any transaction. The response does not
        /// report how many rows were removed.
        /// </summary>
        [Route("api/dol/parcel")]
        [HttpDelete]
        [Authorize(Roles = Role.Admin)]
        public ActionResult delTmpParcel()
        {
            _context.Database.ExecuteSqlRaw("delete from tmp_parcel");
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Empties tmp_condo with a raw delete, the same table UploadFileCondo clears before each
        /// insert.
        /// </summary>
        [Route("api/dol/condo")]
        [HttpDelete]
        [Authorize(Roles = Role.Admin)]
        public ActionResult delTmpCondo()
        {
            _context.Database.ExecuteSqlRaw("delete from tmp_condo");
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Empties tmp_ns3 with a raw delete, the same statement UploadFile runs for id 2.
        /// </summary>
        [Route("api/dol/ns3")]
        [HttpDelete]
        [Authorize(Roles = Role.Admin)]
        public ActionResult delTmpNS3()
        {
            _context.Database.ExecuteSqlRaw("delete from tmp_ns3");
            return Ok(new { code = "200"  });
        }

        /// <summary>
        /// Empties tmp_ns3a with a raw delete, the same statement UploadFile runs for id 3.
        /// </summary>
        [Route("api/dol/ns3a")]
        [HttpDelete]
        [Authorize(Roles = Role.Admin)]
        public ActionResult delTmpNS3A()
        {
            _context.Database.ExecuteSqlRaw("delete from tmp_ns3a");
            return Ok(new { code = "200"  });
        }

    }
}
