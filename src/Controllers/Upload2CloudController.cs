/*
 * Accepts an authenticated multipart upload for a land-use record, a building or a signboard,
 * stores the first file in cloud storage under a fresh GUID name, and records it as an UploadImage
 * row tagged with the record's kind and id. All three endpoints follow the same path: read the
 * file, build the object path from appsettings.json, upload through the injected ICloudStorage,
 * then insert and save the row. Each then answers with getImages, so the client receives every
 * image id for that kind and id after each upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.Security.Claims;
using LTax4.Models;

namespace LTax4.Controllers
{
    [ApiController]
    public class Upload2CloudController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private ICloudStorage _cloudStorage;
        public Upload2CloudController(DatabaseContext context, ICloudStorage cloudStorage)
        {
            _context = context;
            _cloudStorage = cloudStorage;
        }


        /// <summary>
        /// Uploads for a land-use record, with lu_id stored as the row's ref_id. Files[0] throws
        /// when the form carries no file. That exception, like a failed upload or save, is caught
        /// below and returned as a bare 500.
        /// </summary>
        [Route("api/landused/upload2c/{lu_id}")]
        [HttpPost, DisableRequestSizeLimit]
        [Authorize]
        public async Task<IActionResult> UploadFile([FromRoute] int lu_id)
        {
            try
            {
                var file = Request.Form.Files[0];

                var newfileName = "";
                // A zero-length file skips both storage and the insert, yet the call still returns
                // 200 with the existing id list.
                if (file.Length > 0)
                {
                    // The original name is replaced by a GUID and only its extension is kept:
                    // "plan.JPG" becomes "<guid>.JPG", and a name with no extension yields the
                    // bare GUID.
                    newfileName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);

                    // Settings come from appsettings.json in the directory reached by calling
                    // Directory.GetParent twice from the application base directory. That file is
                    // reread on every upload.
                    var directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
                    var parent = Directory.GetParent(directory.FullName);
                    IConfigurationRoot config = new ConfigurationBuilder()
                         .SetBasePath(parent.FullName)
                         .AddJsonFile("appsettings.json")
                        .Build();

                    var Gstorage_bucket = config["Gstorage_bucket"];
                    var Gstorage_savepath = config["Gstorage_savepath"];

                    // With Gstorage_savepath "images" this gives "images/<guid>.jpg". If the key
                    // is missing, the null concatenates as empty and the path starts with "/".
                    string bucketFilePath = Gstorage_savepath + "/" + newfileName;

                    // The upload runs before the row is added, so a failed upload leaves no
                    // database row. If SaveChanges then throws, the stored object remains without
                    // a row and the caller still gets 500.
                    await _cloudStorage.UploadFileAsync(file, bucketFilePath);

                    var aImage = new UploadImage();
                    aImage.img_name = newfileName;
                    aImage.img_type = (int)UploadImage.TypeImage.LandUsed;
                    aImage.ref_id = lu_id;
                    // DateTime.Now records server local time, not UTC.
                    aImage.create_at = DateTime.Now;
                    _context.UploadImage.Add(aImage);
                    _context.SaveChanges();

                }

                return Ok(getImages((int)UploadImage.TypeImage.LandUsed, lu_id));
            }
            catch (System.Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }


        /// <summary>
        /// Same flow as UploadFile, but the row is tagged as Building with bid as its ref_id.
        /// </summary>
        [Route("api/building/upload2c/{bid}")]
        [HttpPost, DisableRequestSizeLimit]
        [Authorize]
        public async Task<IActionResult> UploadFileB([FromRoute] int bid)
        {

            try
            {
                var file = Request.Form.Files[0];

                var newfileName = "";
                if (file.Length > 0)
                {
                    newfileName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);

                    var directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
                    var parent = Directory.GetParent(directory.FullName);
                    IConfigurationRoot config = new ConfigurationBuilder()
                         .SetBasePath(parent.FullName)
                         .AddJsonFile("appsettings.json")
                        .Build();

                    var Gstorage_bucket = config["Gstorage_bucket"];
                    var Gstorage_savepath = config["Gstorage_savepath"];

                    string bucketFilePath = Gstorage_savepath + "/" + newfileName;

                    await _cloudStorage.UploadFileAsync(file, bucketFilePath);

                    var aImage = new UploadImage();
                    aImage.img_name = newfileName;
                    aImage.img_type = (int)UploadImage.TypeImage.Building;
                    aImage.ref_id = bid;
                    aImage.create_at = DateTime.Now;
                    _context.UploadImage.Add(aImage);
                    _context.SaveChanges();

                }

                return Ok(getImages((int)UploadImage.TypeImage.Building, bid));
            }
            catch (System.Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }


        /// <summary>
        /// Same flow again for signboards, with sid as the ref_id.
        /// </summary>
        [Route("api/signboard/upload2c/{sid}")]
        [HttpPost, DisableRequestSizeLimit]
        [Authorize]
        public async Task<IActionResult> UploadFileS([FromRoute] int sid)
        {

            try
            {
                var file = Request.Form.Files[0];

                var newfileName = "";
                if (file.Length > 0)
                {
                    newfileName = Guid.NewGuid().ToString() + Path.GetExtension(file.FileName);

                    var directory = Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory);
                    var parent = Directory.GetParent(directory.FullName);
                    IConfigurationRoot config = new ConfigurationBuilder()
                         .SetBasePath(parent.FullName)
                         .AddJsonFile("appsettings.json")
                        .Build();

                    var Gstorage_bucket = config["Gstorage_bucket"];
                    var Gstorage_savepath = config["Gstorage_savepath"];

                    string bucketFilePath = Gstorage_savepath + "/" + newfileName;

                    await _cloudStorage.UploadFileAsync(file, bucketFilePath);

                    var aImage = new UploadImage();
                    aImage.img_name = newfileName;
                    aImage.img_type = (int)UploadImage.TypeImage.Signboard;
                    aImage.ref_id = sid;
                    aImage.create_at = DateTime.Now;
                    _context.UploadImage.Add(aImage);
                    _context.SaveChanges();

                }

                return Ok(getImages((int)UploadImage.TypeImage.Signboard, sid));
            }
            catch (System.Exception)
            {
                return StatusCode(StatusCodes.Status500InternalServerError);
            }
        }


        /// <summary>
        /// Collects the ids of all UploadImage rows that match both the type and the reference id.
        /// </summary>
        private List<int> getImages(int imgType, int refId)
        {
            var UploadImages = from c in _context.UploadImage
                               where c.img_type == imgType && c.ref_id == refId
                               select c;

            List<int> imageIds = new List<int>();
            foreach (UploadImage uimg in UploadImages)
            {
                imageIds.Add(uimg.id);
            }

            // An empty result becomes [0], so the response is never an empty array. For example,
            // sending an empty file for a record with no images returns [0].
            if (imageIds.Count == 0)
            {
                imageIds.Add(0);
            }

            return imageIds;

        }


    }
}
