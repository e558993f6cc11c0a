/*
 * An authorized API controller that stores uploaded files in a folder under the web root, turns
 * them into database records and serves map data as GeoJSON. The photo upload checks the file name
 * and the detected image format, saves the file without overwriting, and for listed extensions
 * adds a Photo row whose coordinates are cut from the file name. The two spreadsheet uploads save
 * under a fresh GUID name and read the first worksheet from row 2 on. They match each row to a
 * Land record of the current year and either reprice it or replace its Landused rows, returning
 * one status entry per row. The read actions build GeoJSON from Photo rows or a parcel file on
 * disk, or list changed Land rows, while every upload action turns any exception into a 500
 * response carrying the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ImageMagick;
using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using NetTopologySuite.Features;
using NetTopologySuite.IO;
using NetTopologySuite.Geometries;
using OfficeOpenXml;


namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class SurveyController : ControllerBase
    {
        /// <summary>
        /// Injected database context shared by every action in a request; the upload actions save
        /// through it row by row.
        /// </summary>
        private DatabaseContext _context;
        /// <summary>
        /// Supplies WebRootPath, under which every upload action keeps its files.
        /// </summary>
        private IHostingEnvironment _hostingEnvironment;

        public SurveyController(DatabaseContext context, IHostingEnvironment hostingEnvironment)
        {
            _context = context;
            _hostingEnvironment = hostingEnvironment;
        }

        /// <summary>
        /// Compared with Path.GetExtension(...).ToUpperInvariant() in UploadFile, so an entry only
        /// matches if it is upper case and starts with the dot that GetExtension keeps.
        /// </summary>
        public static readonly List<string> ImageExtensions = new List<string> { StringTable.akb(-332855962), StringTable.akb(-332855957), StringTable.akb(-332856164), StringTable.akb(-332856191), StringTable.akb(-332856182) };

        [HttpPost]
        [DisableRequestSizeLimit]
        [Route("api/survey/upload")]
        public ActionResult UploadFile()
        {


            try
            {
                // Only the first form file is read; a request without one throws here and the
                // catch turns it into a 500 response.
                var file = Request.Form.Files[0];

                // The same folder string is used by all three upload actions, so photos and
                // spreadsheets land side by side.
                string folderName = StringTable.akb(-332825293);
                String webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);
                // Stays empty when the upload has zero length, so the 200 response then carries an
                // empty path.
                String fullPath = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {
                    // GetFileName drops any directory part the client put in the name, keeping
                    // only the last segment.
                    string uploadName = Path.GetFileName(file.FileName);
                    fullPath = Path.GetFullPath(Path.Combine(newPath, uploadName));
                    // The trailing separator makes the StartsWith test below match only paths
                    // inside the folder, not a sibling folder whose name merely begins with the
                    // same characters.
                    string basePath = Path.GetFullPath(newPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    // Only an image whose name ends in one of its format's extensions is kept, and
                    // never over a file that is already there.
                    var format = SixLabors.ImageSharp.Image.DetectFormat(file.OpenReadStream());
                    // DetectFormat returns null for content it does not recognise, and its
                    // FileExtensions are lower case without a dot, hence TrimStart and
                    // ToLowerInvariant, so "a.JPG" is tested as "jpg".
                    if (string.IsNullOrEmpty(uploadName) || !fullPath.StartsWith(basePath, StringComparison.Ordinal)
                        || format == null || !format.FileExtensions.Contains(Path.GetExtension(uploadName).TrimStart('.').ToLowerInvariant()))
                    {
                        throw new InvalidOperationException("Invalid file name or type.");
                    }
                    // When a file of that name already exists, CreateNew throws and the catch
                    // answers with 500.
                    using (var stream = new FileStream(fullPath, FileMode.CreateNew))
                    {
                        file.CopyTo(stream);
                    }
                        // A second, separate test against ImageExtensions: a file that passed the
                        // format check but whose extension is not listed stays on disk with no
                        // Photo row.
                        if (ImageExtensions.Contains(Path.GetExtension(fullPath).ToUpperInvariant()) && new FileInfo(fullPath).Length >0)
                        {
                            // Loading with Magick happens after the file is saved, so an image it
                            // cannot read leaves the file on disk and ends in the 500 path.
                            using (MagickImage image = new MagickImage(fullPath))
                            {
                                // Parts 1 to 4 of the split name are read below, so a name with
                                // fewer than five parts throws after the file is already saved.
                                var split = uploadName.Split(StringTable.akb(-332827087));
                                Photo pt = new Photo();
                                pt.filename = uploadName;
                                // lat is parts 3 and 4 joined by one StringTable string, and lng
                                // is parts 1 and 2 joined by the same string; both stay text until
                                // listPoint parses them.
                                pt.lat = split[3] + StringTable.akb(-332856129) + split[4];
                                pt.lng = split[1] + StringTable.akb(-332856129) + split[2];
                                _context.Photo.Add(pt);
                                // The save happens before the log line so that pt.aid is read
                                // after the row has been written.
                                _context.SaveChanges();
                                Console.WriteLine(StringTable.akb(-332856153)+ pt.aid.ToString());
                                // The EXIF profile is only checked for presence and logged;
                                // nothing from it is stored.
                                var profile = image.GetExifProfile();
                                if (profile == null)
                                {
                                    Console.WriteLine(StringTable.akb(-332856111));
                                }

                            }
                        }
                }


                // On success the response carries the full server path of the saved file.
                PathResponse<int, String> retjson = new PathResponse<int, string>(200, fullPath);

                return Ok(retjson);


            }
            catch (System.Exception ex)
            {
                // The full exception goes to the console, while the client only receives
                // ex.Message.
                Console.WriteLine(StringTable.akb(-332856090) + ex.ToString());

                PathResponse<int, String> retjson = new PathResponse<int, string>(500, ex.Message);

                return StatusCode(500, retjson);
            }
        }

        /// <summary>
        /// Per-row result of the price spreadsheet: the three cell texts, the matched Land id (0
        /// when none) and one of two StringTable status strings depending on whether a Land row
        /// matched.
        /// </summary>
        public class LandPrice
        {
            private string _dn;
            private string _sn;
            private string _price;
            private int _lid;
            private string _status;

            public string DocNumber { get => _dn; set => _dn = value; }
            public string SerialNo { get => _sn; set => _sn = value; }
            public string price { get => _price; set => _price = value; }
            public int LandId { get => _lid; set => _lid = value; }
            public string status { get => _status; set => _status = value; }
        }

 

        /// <summary>
        /// Reads a price spreadsheet and writes each matched row's price and total_price onto the
        /// current year's Land record.
        /// </summary>
        [DisableRequestSizeLimit]
        [Route("api/landPrice/upload/xls")]
        [HttpPost]
        public ActionResult UploadFileLandPrice()
        {


            try
            {
                var file = Request.Form.Files[0];

                string folderName = StringTable.akb(-332825293);
                String webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);
                String fileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {
                    // The GUID name keeps uploads from colliding, so the client's file name only
                    // contributes its extension.
                    string fileNewName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);
                    fileName = Path.Combine(newPath, fileNewName);
                    using (var stream = new FileStream(fileName, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    FileInfo fileInfo = new FileInfo(fileName);
                    List<LandPrice> Listland = new List<LandPrice>();
                    var gene = new General();
                    var landHelper = new LandHelper();
                    // Only Land rows whose annual equals this year from General are matched.
                    int year = gene.getCurrentYear();
                    using (var pck = new OfficeOpenXml.ExcelPackage(fileInfo))
                    {
                        // Only the first worksheet is read; an empty sheet has a null Dimension,
                        // which throws into the 500 path.
                        ExcelWorksheet ws = pck.Workbook.Worksheets[0];
                        int rowCount = ws.Dimension.End.Row;     //get row count
                        // Row 1 is skipped as a header; columns 1 to 3 hold document number,
                        // serial number and price.
                        for (int row = 2; row <= rowCount; row++)
                        {
                            LandPrice lp = new LandPrice();


                            // The ?. leaves a property null for an empty cell, and a null
                            // DocNumber or SerialNo can then only match Land rows with the same
                            // null values.
                            lp.DocNumber = ws.Cells[row, 1].Value?.ToString().Trim();
                            lp.SerialNo = ws.Cells[row, 2].Value?.ToString().Trim();
                            lp.price = ws.Cells[row, 3].Value?.ToString().Trim();
                            // Read without tracking and later passed to Update, which attaches the
                            // entity and marks all its columns modified; when several rows share
                            // dn and sn, only the first is changed.
                            var data = _context.Land.AsNoTracking().Where(ad => ad.annual == year && lp.DocNumber == ad.dn && lp.SerialNo == ad.sn).FirstOrDefault();
                            if (data != null)
                            {
                                lp.LandId = data.lid;
                                data.price = lp.price;
                                double p = 0;
                                // Price text that does not parse leaves p at 0, so total_price
                                // becomes 0 while price keeps the raw text.
                                double.TryParse(data.price, out p);
                                double twa = 0;
                                // total_price is the price per unit times the single area figure
                                // that convertAreaToWa returns for Rai, Ngan and Wah.
                                twa = landHelper.convertAreaToWa(data.Rai, data.Ngan, data.Wah);
                                data.total_price = p * twa;
                                _context.Land.Update(data);
                                // Each row is saved on its own with no transaction, so rows
                                // handled before a failing row stay changed while the response is
                                // a 500.
                                _context.SaveChanges();
                                lp.status = StringTable.akb(-332856299);
                            }
                            else {

                                lp.status = StringTable.akb(-332856262);
                            }
                            Listland.Add(lp);
                        }
                        // Returning here means the PathResponse below is only reached when the
                        // uploaded file is empty.
                        return Ok(Listland);

                    }



               
                }
                // Reached only for a zero-length upload, when fileName is still empty.
                PathResponse<int, String> retjson = new PathResponse<int, string>(200, fileName);
                return Ok(retjson);


            }
            catch (System.Exception ex)
            {
                PathResponse<int, String> retjson = new PathResponse<int, string>(500, ex.Message);

                return StatusCode(500, retjson);
            }
        }

        /// <summary>
        /// Per-row result of the survey spreadsheet: seven cell texts, the matched Land id and a
        /// status string, returned to the client as the row list.
        /// </summary>
        public class SurveyLand
        {
            private string _dn;
            private string _parcel_code;
            private string _who_used;
            private string _agri;
            private string _living;
            private string _other;
            private string _empty;
            private int _lid;

            private string _status;

            public string DocNumber { get => _dn; set => _dn = value; }
            public string parcel_code { get => _parcel_code; set => _parcel_code = value; }
            public string who_used { get => _who_used; set => _who_used = value; }
            public string agri { get => _agri; set => _agri = value; }
            public string living { get => _living; set => _living = value; }
            public string other { get => _other; set => _other = value; }
            public string empty { get => _empty; set => _empty = value; }
            public int LandId { get => _lid; set => _lid = value; }
            public string status { get => _status; set => _status = value; }
        }

        /// <summary>
        /// Reads a survey spreadsheet and rebuilds the Landused rows of each matched Land record
        /// from its four area columns.
        /// </summary>
        [DisableRequestSizeLimit]
        [HttpPost]
        [Route("api/survey/upload/xls")]
        public ActionResult UploadExcel()
        {


            try
            {
                var file = Request.Form.Files[0];

                string folderName = StringTable.akb(-332825293);
                String webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);
                String fileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {
                    string fileNewName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);
                    fileName = Path.Combine(newPath, fileNewName);
                    using (var stream = new FileStream(fileName, FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }

                    FileInfo fileInfo = new FileInfo(fileName);
                    List<SurveyLand> Listland = new List<SurveyLand>();
                    var gene = new General();
                    var landHelper = new LandHelper();
                    int year = gene.getCurrentYear();
                    using (var pck = new OfficeOpenXml.ExcelPackage(fileInfo))
                    using (var tx = _context.Database.BeginTransaction())
                    {
                        ExcelWorksheet ws = pck.Workbook.Worksheets[0];
                        int rowCount = ws.Dimension.End.Row;     //get row count
                        // Row 1 is a header; columns 1 to 7 map to the SurveyLand properties in
                        // order.
                        for (int row = 2; row <= rowCount; row++)
                        {
                            SurveyLand sl = new SurveyLand();
                            sl.DocNumber = ws.Cells[row, 1].Value?.ToString().Trim();
                            sl.parcel_code = ws.Cells[row, 2].Value?.ToString().Trim();
                            sl.who_used = ws.Cells[row, 3].Value?.ToString().Trim();
                            sl.agri = ws.Cells[row, 4].Value?.ToString().Trim();
                            sl.living = ws.Cells[row, 5].Value?.ToString().Trim();
                            sl.other = ws.Cells[row, 6].Value?.ToString().Trim();
                            sl.empty = ws.Cells[row, 7].Value?.ToString().Trim();

                            // A lid of 0 is read as "not found", so getLandByDoc has to return an
                            // object rather than null for the check below to work.
                            var data = landHelper.getLandByDoc(year.ToString(), sl.DocNumber);
                            if (data.lid != 0)
                            {
                                sl.LandId = data.lid;
                                // The land's existing Landused rows are deleted first, so
                                // uploading the same sheet again replaces its rows instead of
                                // adding more.
                                var landuseds = _context.Landused.Where(ad => ad.lid == sl.LandId).ToList();
                                if (landuseds != null) _context.BulkDelete(landuseds);
                                // Each non-empty column adds one Landused row with lu_type 1 for
                                // agri, 4 for empty, 2 for living and 3 for other; text that does
                                // not parse still adds a row with value 0.
                                if (sl.agri != null)
                                {
                                    double value = 0;
                                    double.TryParse(sl.agri, out value);



                                    // convertArea receives four times the cell value, for example
                                    // 25 becomes 100, and the first three items it returns are
                                    // stored as u_r, u_y and u_w.
                                    var res = landHelper.convertArea(value * 4);
                                    Landused lu1 = new Landused();
                                    lu1.lid = data.lid;
                                    lu1.lu_type = 1;
                                    lu1.u_r = res[0].ToString();
                                    lu1.u_y = res[1].ToString();
                                    lu1.u_w = res[2].ToString();
                                    var convert_price = Convert.ToDouble(data.price);
                                    var total = value * convert_price;
                                    lu1.price_per_wa = convert_price;
                                    // total_wa keeps the cell value itself, not the value times
                                    // four that was passed to convertArea.
                                    lu1.total_wa = value;
                                    lu1.total_price = total;
                                    _context.Landused.Add(lu1);
                                    _context.SaveChanges();
                                }
                                if (sl.empty != null)
                                {
                                    double value = 0;
                                    double.TryParse(sl.empty, out value);
                                    var res = landHelper.convertArea(value * 4);
                                    Landused lu1 = new Landused();
                                    lu1.lid = data.lid;
                                    lu1.lu_type = 4;
                                    lu1.u_r = res[0].ToString();
                                    lu1.u_y = res[1].ToString();
                                    lu1.u_w = res[2].ToString();
                                    var convert_price = Convert.ToDouble(data.price);
                                    var total = value * convert_price;
                                    lu1.price_per_wa = convert_price;
                                    lu1.total_wa = value;
                                    lu1.total_price = total;
                                    _context.Landused.Add(lu1);
                                    _context.SaveChanges();
                                }


                                if (sl.living != null)
                                {
                                    double value = 0;
                                    double.TryParse(sl.living, out value);
                                    var res = landHelper.convertArea(value * 4);
                                    Landused lu1 = new Landused();
                                    lu1.lid = data.lid;
                                    lu1.lu_type = 2;
                                    lu1.u_r = res[0].ToString();
                                    lu1.u_y = res[1].ToString();
                                    lu1.u_w = res[2].ToString();
                                    var convert_price = Convert.ToDouble(data.price);
                                    var total = value * convert_price;
                                    lu1.price_per_wa = convert_price;
                                    lu1.total_wa = value;
                                    lu1.total_price = total;
                                    _context.Landused.Add(lu1);
                                    _context.SaveChanges();
                                }
                                if (sl.other != null)
                                {
                                    double value = 0;
                                    double.TryParse(sl.other, out value);
                                    var res = landHelper.convertArea(value * 4);
                                    Landused lu1 = new Landused();
                                    lu1.lid = data.lid;
                                    lu1.lu_type = 3;
                                    lu1.u_r = res[0].ToString();
                                    lu1.u_y = res[1].ToString();
                                    lu1.u_w = res[2].ToString();
                                    var convert_price = Convert.ToDouble(data.price);
                                    var total = value * convert_price;
                                    lu1.price_per_wa = convert_price;
                                    lu1.total_wa = value;
                                    lu1.total_price = total;
                                    _context.Landused.Add(lu1);
                                    _context.SaveChanges();
                                }

                                sl.status = StringTable.akb(-332856299);
                            }
                            else
                            {
                                sl.status = StringTable.akb(-332856262);
                            }
                            Listland.Add(sl);
                        }
                        // Committed only after every row succeeded, so the sheet is applied as a
                        // whole or not at all.
                        tx.Commit();
                        return Ok(Listland);
                    }


                 
                }
                PathResponse<int, String> retjson = new PathResponse<int, string>(200, fileName);
                return Ok(retjson);
            }
            catch (System.Exception ex)
            {
                PathResponse<int, String> retjson = new PathResponse<int, string>(500, ex.Message);

                return StatusCode(500, retjson);
            }
        }

        /// <summary>
        /// Returns every stored photo as a GeoJSON point feature.
        /// </summary>
        [HttpGet]
        [Route("api/photo/list")]
        public ActionResult listPoint()
        {
           // The whole Photo table is enumerated with no filter or paging.
           var data = _context.Photo;
            FeatureCollection fc = new FeatureCollection(); 
            foreach (var item in data)
            {
                double valueLat = 0;
                double valueLon = 0;
                // A coordinate text that fails to parse leaves that axis at 0 instead of skipping
                // the photo.
                double.TryParse(item.lng, out valueLat);
                double.TryParse(item.lat, out valueLon);
                Point point = new Point(new Coordinate(valueLon, valueLat));
                AttributesTable attributes = new AttributesTable();
                // Each feature carries only the photo's file name, under a key taken from
                // StringTable.
                attributes.Add(StringTable.akb(-332856231), item.filename);
                Feature feature = new Feature(point, attributes);
                fc.Add(feature);
            }
            {
                // The GeoJSON is written to a string, so the client receives it as text.
                var writer = new GeoJsonWriter();
                return Ok(writer.Write(fc));
            }
        }

        [HttpGet]
        [Route("api/map/parcel")]
        public ActionResult getParcel()
    {
        // The parcel file path comes from StringTable and is read on every request; a relative
        // path resolves against the process's working directory.
        string geojsonString = System.IO.File.ReadAllText(StringTable.akb(-332856247));
        var reader = new GeoJsonReader();
        FeatureCollection fc = reader.Read<FeatureCollection>(geojsonString);
        FeatureCollection new_fc = new FeatureCollection();
        // Features are copied one by one into a new collection without any change.
        foreach (var item in fc)
        {

            new_fc.Add(item);
         
        }

        var writer = new GeoJsonWriter();

        // And encode to GeoJson
        return Ok(writer.Write(new_fc));
    }

        [HttpGet("api/report/data/manipulate")]
        public ActionResult listInsertUpdateDelete()
        {
            // Selects Land rows of annual 2563 whose modify_at is at or after a date parsed from a
            // StringTable string with the current culture.
            var data =  _context.Land.Where(ad => ad.annual == 2563).Where (ad =>ad.modify_at != null).Where(ad => ad.modify_at >= DateTime.Parse(StringTable.akb(-332856209))).Select(a => a).AsQueryable();

            // Count runs its own query, and the queryable passed to Ok runs again when it is
            // serialized.
            Console.WriteLine( data.Count());
            return Ok(data);
        }
    }

}
