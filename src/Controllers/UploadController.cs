/*
 * Stores uploaded images for land-use, building and signboard records in the web root's
 * Resources/Images folder and records each one in the UploadImage table under a type code and the
 * owning record's id. Each upload answers with every image id now linked to that record, which
 * getImageIds supplies for uploads, listings and deletion alike. getUploadImg turns such an id
 * back into a JPEG scaled to a requested height, reading the file from local disk or, when
 * appsettings.json selects "url", downloading it over HTTP. Two further actions replace fixed-name
 * Word template files in a Template folder located from the process's current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Threading.Tasks;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.EntityFrameworkCore;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;

namespace LTax4.Controllers
{
    [ApiController]
    public class UploadController : ControllerBase
    {
         /// <summary>
         /// Entity Framework context whose UploadImage set is read and written by every image
         /// action here.
         /// </summary>
         private DatabaseContext _context;
        private IHostingEnvironment _hostingEnvironment;


        private ICloudStorage _cloudStorage;


        public UploadController(DatabaseContext context, IHostingEnvironment hostingEnvironment)
        {
            _context = context;
            _hostingEnvironment = hostingEnvironment;
        }

        /// <summary>
        /// Saves the first form file as a land-use image. Request.Form.Files[0] throws when no file
        /// is sent, and the catch turns that into a 500. The content is sniffed before anything is
        /// written, so a non-image gets a 400.
        /// </summary>
        [HttpPost]
        [Route("api/landused/upload/{lu_id}")]
        [Authorize]
        [DisableRequestSizeLimit]
        public ActionResult UploadFile([FromRoute]int lu_id)
        {
            try
            {
                var file = Request.Form.Files[0];
                // Relative to WebRootPath. getUploadImg builds the same path to read files back,
                // so both must change together.
                string folderName = "Resources/Images";
                string webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);

                string newFileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                // A zero-length file skips saving entirely and the action still returns the
                // record's current id list.
                if (file.Length > 0)
                {

                    string extension = GetImageExtension(file);
                    if (extension == null)
                    {
                        return BadRequest();
                    }
                    // A GUID plus the detected extension makes the stored name unique, so uploads
                    // never overwrite each other and the client's own file name is never used.
                    newFileName = Guid.NewGuid().ToString() + extension;
                    using (var stream = new FileStream(Path.Combine(newPath, newFileName), FileMode.Create))
                    {
                        file.CopyTo(stream);

                        UploadImage ui = new UploadImage();
                        ui.img_name = newFileName;
                        // The integer value of the enum together with ref_id identifies the owning
                        // record. getImageIds filters on exactly this pair.
                        ui.img_type = (int)UploadImage.TypeImage.LandUsed;
                        ui.ref_id = lu_id;
                        ui.create_at = DateTime.Now;

                        _context.UploadImage.Add(ui);
                        _context.SaveChanges();
                    }
                }
                // Includes the id just created, for example [12, 15] after a second image is added
                // to the same record.
                return Ok(getImageIds((int)UploadImage.TypeImage.LandUsed, lu_id));
            }
            catch (System.Exception)
            {
                return StatusCode(500);
            }
        }


        /// <summary>
        /// Same flow as UploadFile, but rows are tagged Building and keyed by the bid route value.
        /// </summary>
        [HttpPost]
        [Route("api/building/upload/{bid}")]
        [Authorize]
        [DisableRequestSizeLimit]
        public ActionResult UploadFileB([FromRoute]int bid)
        {
            try
            {
                var file = Request.Form.Files[0];
                string folderName = "Resources/Images";
                string webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);

                string newFileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {

                    string extension = GetImageExtension(file);
                    if (extension == null)
                    {
                        return BadRequest();
                    }
                    newFileName = Guid.NewGuid().ToString() + extension;
                    using (var stream = new FileStream(Path.Combine(newPath, newFileName), FileMode.Create))
                    {
                        file.CopyTo(stream);

                        UploadImage ui = new UploadImage();
                        ui.img_name = newFileName;
                        ui.img_type = (int)UploadImage.TypeImage.Building;
                        ui.ref_id = bid;
                        ui.create_at = DateTime.Now;

                        _context.UploadImage.Add(ui);
                        _context.SaveChanges();


                    }
                }
                return Ok(getImageIds((int)UploadImage.TypeImage.Building, bid));
            }
            catch (System.Exception)
            {
                return StatusCode(500);
            }
        }


        /// <summary>
        /// Same flow again for Signboard. This is the one upload action that also writes the caught
        /// exception to the console.
        /// </summary>
        [HttpPost]
        [Route("api/signboard/upload/{sid}")]
        [Authorize]
        [DisableRequestSizeLimitAttribute]
        public ActionResult UploadFileS([FromRoute]int sid)
        {
            try
            {
                var file = Request.Form.Files[0];
                string folderName = "Resources/Images";
                string webRootPath = _hostingEnvironment.WebRootPath;
                string newPath = Path.Combine(webRootPath, folderName);

                string newFileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {

                    string extension = GetImageExtension(file);
                    if (extension == null)
                    {
                        return BadRequest();
                    }
                    newFileName = Guid.NewGuid().ToString() + extension;
                    using (var stream = new FileStream(Path.Combine(newPath, newFileName), FileMode.Create))
                    {
                        file.CopyTo(stream);

                        UploadImage ui = new UploadImage();
                        ui.img_name = newFileName;
                        ui.img_type = (int)UploadImage.TypeImage.Signboard;
                        ui.ref_id = sid;
                        ui.create_at = DateTime.Now;

                        _context.UploadImage.Add(ui);
                        _context.SaveChanges();


                    }
                }
                return Ok(getImageIds((int)UploadImage.TypeImage.Signboard, sid));
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return StatusCode(500);
            }
        }


        /// <summary>
        /// ImageSharp's DetectFormat reads the stream header and returns null for unrecognised
        /// data, which makes the callers answer 400. Otherwise the format's first registered
        /// extension is used, so PNG content yields ".png" whatever the uploaded name was. The read
        /// stream is disposed once detection is done.
        /// </summary>
        private static string GetImageExtension(IFormFile file)
        {
            using (var s = file.OpenReadStream())
            {
                var format = SixLabors.ImageSharp.Image.DetectFormat(s);
                return format == null ? null : "." + format.FileExtensions.First();
            }
        }

        /// <summary>
        /// Collects the ids of every row matching the type and record id. When there are none it
        /// returns [0], so callers always get a non-empty list. getUploadImg treats 0 as the
        /// placeholder image.
        /// </summary>
        private List<int> getImageIds(int type, int id)
        {
            var li = _context.UploadImage.Where(m => m.img_type == type && m.ref_id == id).ToList();
            List<int> idList = new List<int>();

            foreach (var item in li)
            {
                idList.Add(item.id);
            }

            if (idList.Count == 0)
            {
                idList.Add(0);
            }

            return idList;
        }

        [Route("api/img/{id}/{height}")]
        public ActionResult getUploadImg([FromRoute] int id,[FromRoute] int height)
        {
            string folderName = "Resources/Images";
            string webRootPath = _hostingEnvironment.WebRootPath;
            string newPath = Path.Combine(webRootPath, folderName);


            string img_Name = string.Empty;
            // Id 0 is the placeholder sentinel produced by getImageIds. It skips the database
            // lookup and the remote branch and loads img.png from the local folder.
            if (id == 0)
            {
                img_Name = "img.png";
            }
            else
            {
                var uploadImage = _context.UploadImage.Where(m => m.id == id).FirstOrDefault();
                if (uploadImage == null)
                {
                    return NotFound();
                }
                img_Name = uploadImage.img_name;
            }

            if (id != 0)
            {
                // Looks for appsettings.json two GetParent steps above the application base
                // directory and reads it again on every request. If the file is absent, configDir
                // stays null and the local branch below is used.
                DirectoryInfo proj = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
                proj = Directory.GetParent(proj.FullName);

                string configDir = null;
                string configUrl = null;

                if (System.IO.File.Exists(proj.FullName + "/appsettings.json"))
                {
                    var Cconfig = new ConfigurationBuilder()
                          .SetBasePath(proj.FullName)
                          .AddJsonFile("appsettings.json").Build();

                    configDir = Cconfig["Setting:direct"];
                    configUrl = Cconfig["Setting:url"];

                }
                if (configDir == "url")
                {
                    using (WebClient client = new WebClient())
                    using (MemoryStream ms = new MemoryStream(client.DownloadData($"http://{configUrl}/ltax2api/uploads/{img_Name}")))
                    using (var image = ms)
                    {
                        using (SixLabors.ImageSharp.Image img = SixLabors.ImageSharp.Image.Load(image))
                        {
                            Stream finalImage = new MemoryStream();
                            // Scaling follows the requested height and keeps the aspect ratio. For
                            // example, an 800x600 image with height 300 gives a ratio of 0.5 and a
                            // width of 400.
                            double ratio = (double)height / img.Height;
                            int width = (int)Math.Round(Convert.ToDouble(img.Width) * ratio);
                            img.Mutate(x => x.Resize(width, height));
                            // The output is always JPEG whatever the source format. The stream is
                            // rewound so File sends it from the start, and the result takes
                            // ownership of the stream.
                            img.SaveAsJpeg(finalImage);

                            finalImage.Seek(0, SeekOrigin.Begin);
                            return File(finalImage, "image/jpeg");
                        }
                    }
                }
            }

            // This is the local path for the placeholder and for any setting other than "url". A
            // missing file makes Image.Load throw, and with no catch in this action the exception
            // leaves it.
            using (SixLabors.ImageSharp.Image img = SixLabors.ImageSharp.Image.Load(Path.Combine(newPath, img_Name)))
            {


                Stream finalImage = new MemoryStream();
                double ratio = (double)height / img.Height;
                int width = (int)Math.Round(Convert.ToDouble(img.Width) * ratio);
                img.Mutate(x => x.Resize(width, height));
                img.SaveAsJpeg(finalImage);

                finalImage.Seek(0, SeekOrigin.Begin);
                return File(finalImage, "image/jpeg");

            }


        }


        /// <summary>
        /// Lists a land-use record's image ids, returning [0] when it has none.
        /// </summary>
        [Route("api/landused/img/{lu_id}")]
        public ActionResult getLandUsedImg([FromRoute] int lu_id)
        {
            return Ok(getImageIds((int)UploadImage.TypeImage.LandUsed , lu_id));
        }


        


        /// <summary>
        /// Lists a building's image ids, returning [0] when it has none.
        /// </summary>
        [Route("api/building/img/{bid}")]
        public ActionResult getBImg([FromRoute] int bid)
        {
            return Ok(getImageIds((int)UploadImage.TypeImage.Building,  bid));
        }



        /// <summary>
        /// Lists a signboard's image ids, with the same [0] result when it has none.
        /// </summary>
        [Route("api/signboard/img/{bid}")]
        public ActionResult getSImg([FromRoute] int bid)
        {
            return Ok(getImageIds((int)UploadImage.TypeImage.Signboard, bid));
        }








        /// <summary>
        /// Finds the row by primary key, removes it and saves. It then returns the ids still linked
        /// to the same owner, using img_type and ref_id read from the removed entity, which is
        /// still in memory.
        /// </summary>
        [HttpDelete("api/uploads/{id}")]
        [Authorize]
        public async Task<IActionResult> delImg([FromRoute] int id)
        {
            var defObject = _context.UploadImage.Find(id);
            if (defObject == null)
            {
                return NotFound();
            }

            _context.UploadImage.Remove(defObject);               
            _context.SaveChanges();

            return Ok(getImageIds(defObject.img_type, defObject.ref_id));
        }


        /// <summary>
        /// Replaces template.docx in a Template folder under the parent of the current working
        /// directory, so the location depends on where the process was started. FileMode.Create
        /// truncates any existing file, and no format check is made. A zero-length upload leaves
        /// the old template in place and still returns 200.
        /// </summary>
        [Authorize]
        [Route("api/template/letter/upload")]
        [HttpPost]
        [DisableRequestSizeLimit]
        public ActionResult UploadTemplateFile()
        {
            try
            {
                var file = Request.Form.Files[0];
                string folderName = "Template";
                string webRootPath = _hostingEnvironment.ContentRootPath;
                string rootPath = Directory.GetParent(Directory.GetCurrentDirectory()).FullName;
                string newPath = Path.Combine(rootPath, folderName);

                string newFileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {

                    using (var stream = new FileStream(Path.Combine(newPath, "template.docx"), FileMode.Create))
                    {
                        file.CopyTo(stream);                            
                    }
                }
                return Ok();
            }
            catch (System.Exception)
            {
                return StatusCode(500);
            }
        }

        /// <summary>
        /// Same as UploadTemplateFile, but the target is templatepds6.docx in the same Template
        /// folder.
        /// </summary>
        [Authorize]
        [Route("api/template/pds6/upload")]
        [HttpPost]
        [DisableRequestSizeLimit]
        public ActionResult UploadTemplateFilePDS6()
        {
            try
            {
                var file = Request.Form.Files[0];
                string folderName = "Template";
                string webRootPath = _hostingEnvironment.ContentRootPath;
                string rootPath = Directory.GetParent(Directory.GetCurrentDirectory()).FullName;
                string newPath = Path.Combine(rootPath, folderName);

                string newFileName = string.Empty;
                if (!Directory.Exists(newPath))
                {
                    Directory.CreateDirectory(newPath);
                }
                if (file.Length > 0)
                {

                    using (var stream = new FileStream(Path.Combine(newPath, "templatepds6.docx"), FileMode.Create))
                    {
                        file.CopyTo(stream);
                    }
                }
            return Ok();
            }
            catch (System.Exception)
            {

                return StatusCode(500);
            }
        }

    }
}
