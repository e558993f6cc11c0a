/*
 * Handles a CSV parcel upload and a code-generation lookup, and holds plain result types. The
 * upload action stores the posted file under the web root, reads it back into a DataTable through
 * the General helper, and turns each row into a DolParcel by matching column names. It then
 * replaces the whole tmp_parcel contents with those parcels inside one transaction. The gencode
 * action parses a numeric type from the query string and passes it with two names to the helper,
 * returning the code it builds. The nested classes are counters with backing fields for report and
 * condo results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class CommonController : ControllerBase
    {
        private DatabaseContext _context;
        /// <summary>
        /// Supplies WebRootPath, the base folder under which uploaded files are saved.
        /// </summary>
        private IHostingEnvironment _hostingEnvironment;

        public CommonController(DatabaseContext context, IHostingEnvironment environment)
        {
            _context = context;
            _hostingEnvironment = environment;
        }

        [Route("api/upload")]
        [HttpPost, DisableRequestSizeLimit]
        public ActionResult UploadFile()
        {
            try
            {
                // Only the first posted file is used; a request with no files throws here and ends
                // in the catch below.
                var _file = Request.Form.Files[0];
                var _folderName = @"mydata";
                var _pathToSave = Path.Combine(_hostingEnvironment.WebRootPath, _folderName);
                var _fileName = string.Empty;

                if (!Directory.Exists(_pathToSave))
                {
                    Directory.CreateDirectory(_pathToSave);
                }

                // An empty file skips parsing and the table replace, yet the action still answers
                // success and leaves tmp_parcel unchanged.
                if (_file.Length > 0)
                {
                    // A new GUID name keeps uploads from overwriting each other; the saved file is
                    // not removed after it is read, so copies accumulate in mydata.
                    _fileName = Guid.NewGuid().ToString() + ".csv";
                    var fullPath = Path.Combine(_pathToSave, _fileName);

                    using (var stream = new FileStream(fullPath, FileMode.Create))
                    {
                        _file.CopyTo(stream);
                    }

                    // Reads the file just written back from disk by its path rather than from the
                    // request stream.
                    DataTable _data = Helper.General.GetDataTableFromCSVFile(_pathToSave + @"/" + _fileName);
                    List<DolParcel> _values = new List<DolParcel>();

                    // The header line is already the column names, so row 0 is the first parcel.
                    for (int i = 0; i < _data.Rows.Count; i++)
                    {
                        var parcel = new DolParcel();
                        for (int j = 0; j < _data.Columns.Count; j++)
                        {
                            // Column names are lowercased and trimmed, so a header such as "
                            // Parcel_No" still matches; columns with no matching name are ignored.
                            var col = _data.Columns[j].ColumnName.ToLower().Trim();
                            var val = _data.Rows[i].ItemArray[j];

                            if (col.ToLower().Equals("province")) { parcel.province = val.ToString(); }
                            if (col.ToLower().Equals("amphur")) { parcel.amphur = val.ToString(); }
                            if (col.ToLower().Equals("parcel_no")) { parcel.parcel_no = val.ToString(); }
                            if (col.ToLower().Equals("utm_map1")) { parcel.utm_map1 = val.ToString(); }
                            if (col.ToLower().Equals("utm_map2")) { parcel.utm_map2 = val.ToString(); }
                            if (col.ToLower().Equals("utm_map3")) { parcel.utm_map3 = val.ToString(); }
                            if (col.ToLower().Equals("utm_map4")) { parcel.utm_map4 = val.ToString(); }
                            if (col.ToLower().Equals("rawang")) { parcel.rawang = val.ToString(); }
                            if (col.ToLower().Equals("utm_scale")) { parcel.utm_scale = val.ToString(); }
                            if (col.ToLower().Equals("land_no")) { parcel.land_no = val.ToString(); }
                            if (col.ToLower().Equals("tambol")) { parcel.tambol = val.ToString(); }
                            if (col.ToLower().Equals("survey_no")) { parcel.survey_no = val.ToString(); }
                            if (col.ToLower().Equals("rai")) { parcel.rai = val.ToString(); }
                            if (col.ToLower().Equals("ngan")) { parcel.ngan = val.ToString(); }
                            if (col.ToLower().Equals("wa")) { parcel.wa = val.ToString(); }
                            if (col.ToLower().Equals("subwa")) { parcel.subwa = val.ToString(); }
                            if (col.ToLower().Equals("line_no")) { parcel.line_no = val.ToString(); }
                            if (col.ToLower().Equals("pers_id")) { parcel.pers_id = val.ToString(); }
                            if (col.ToLower().Equals("title")) { parcel.title = val.ToString(); }
                            if (col.ToLower().Equals("fname")) { parcel.fname = val.ToString(); }
                            if (col.ToLower().Equals("lname")) { parcel.lname = val.ToString(); }
                        }
                        // Rows whose parcel_no is an empty string are dropped, so a row without a
                        // parcel number is never stored.
                        if (!parcel.parcel_no.Equals(string.Empty))
                        {
                            _values.Add(parcel);
                        }
                    }

                    // Every stored parcel is deleted before the new rows are added, so an upload
                    // always replaces the whole table. Both run in one transaction, so a failing
                    // SaveChanges leaves the stored parcels as they were.
                    using var tx = _context.Database.BeginTransaction();
                    _context.Database.ExecuteSqlRaw("delete from tmp_parcel");
                    _context.DolParcel.AddRange(_values);
                    _context.SaveChanges();
                    tx.Commit();
                }
                // Success is reported in the body as result_code 200.
                return Ok(new { result_code = 200, result_description = "success" });
            }
            catch (Exception ex)
            {
                // Failures also answer HTTP 200, with the exception message as a plain string body
                // instead of the result_code object, so callers must inspect the body to tell
                // success from failure.
                return Ok("Upload Failed: " + ex.Message);
            }
        }

        [HttpGet("api/gencode")]
        public ActionResult genCodept4([FromQuery] string type, [FromQuery] string firstname, [FromQuery] string lastname)
        {
            // Convert.ToInt16 turns a missing type into 0 but throws on non-numeric or
            // out-of-range text such as 40000, and that exception is not caught here.
            string _result = LTax4.Helper.General.genCodePt4(Convert.ToInt16(type), firstname, lastname);
            return Ok(new { code = _result });
        }

        /// <summary>
        /// Holds two counts, count and count_room, as settable properties over private fields.
        /// </summary>
        public class CondoResult
        {
            private int _count;
            private int _count_room;

            public CondoResult() { }

            public int count { get { return _count; } set { _count = value; } }
            public int count_room { get { return _count_room; } set { _count_room = value; } }
        }

        /// <summary>
        /// Holds a total count plus five per-type counts.
        /// </summary>
        public class OwnerReport
        {
            private int _count;
            private int _type1;
            private int _type2;
            private int _type3;
            private int _type4;
            private int _type5;

            public OwnerReport() { }

            public int count { get { return _count; } set { _count = value; } }
            public int type1 { get { return _type1; } set { _type1 = value; } }
            public int type2 { get { return _type2; } set { _type2 = value; } }
            public int type3 { get { return _type3; } set { _type3 = value; } }
            public int type4 { get { return _type4; } set { _type4 = value; } }
            public int type5 { get { return _type5; } set { _type5 = value; } }
        }

        /// <summary>
        /// Holds a total, five group counts and three further counters: no_pds3, no_land_price and
        /// not_lu.
        /// </summary>
        public class LandReport
        {
            private int _count;
            private int _group1;
            private int _group2;
            private int _group3;
            private int _group4;
            private int _group5;
            private int _no_pds3;
            private int _no_land_price;
            private int _not_lu;

            public LandReport() { }

            public int count { get { return _count; } set { _count = value; } }
            public int Group1 { get { return _group1; } set { _group1 = value; } }
            public int Group2 { get { return _group2; } set { _group2 = value; } }
            public int Group3 { get { return _group3; } set { _group3 = value; } }
            public int Group4 { get { return _group4; } set { _group4 = value; } }
            public int Group5 { get { return _group5; } set { _group5 = value; } }
            public int no_pds3 { get { return _no_pds3; } set { _no_pds3 = value; } }
            public int no_land_price { get { return _no_land_price; } set { _no_land_price = value; } }
            public int not_lu { get { return _not_lu; } set { _not_lu = value; } }
        }

        /// <summary>
        /// Holds a total and four group counts; unlike LandReport it has no extra counters.
        /// </summary>
        public class BuildingReport
        {
            private int _count;
            private int _group1;
            private int _group2;
            private int _group3;
            private int _group4;
            public BuildingReport() { }

            public int count { get { return _count; } set { _count = value; } }
            public int Group1 { get { return _group1; } set { _group1 = value; } }
            public int Group2 { get { return _group2; } set { _group2 = value; } }
            public int Group3 { get { return _group3; } set { _group3 = value; } }
            public int Group4 { get { return _group4; } set { _group4 = value; } }
        }
    }
}
