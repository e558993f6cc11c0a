/*
 * Exposes signboard records over HTTP through an Entity Framework context, with reads, creates,
 * updates and deletes by id, a yearly list joined with sign configuration and owner details, and a
 * PDF permit report for one owner and year. Update reads the caller's id from the decrypted
 * identity name and stamps it onto the record. The report action copies owner and signboard fields
 * into report rows and then streams the rendered PDF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Claims;
using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class SignboardController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private readonly General _general;
        /// <summary>
        /// Set per request in update from the decrypted identity name and written to the record's
        /// uid.
        /// </summary>
        private int _userId;

        public SignboardController(DatabaseContext context)
        {
            _context = context;
            _general = new General();
        }
        //Add Get.
        [HttpGet("api/Signboard/{id}")]
        public ActionResult Get(Int32 id)
        {
            var signboard = _context.Signboards.Where(b => b.id == id).FirstOrDefault();
            return Ok(signboard);
        }
        //Add Post.
        [HttpPost("api/signboard")]
        public ActionResult add([FromBody]Signboard sb)
        {
            _context.Signboards.Add(sb);
            _context.SaveChanges();
            // Runs after SaveChanges, so sb.id holds the stored key and the location points at Get
            // for that id.
            return CreatedAtAction("Get", new IdHolder<Int32>(sb.id), sb);
        }
        //Add Put.
        [HttpPut("api/signboard/{id}")]
        public ActionResult update(Int32 id, Signboard cd)
        {
            _userId = System.Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            // Read without tracking, so the later Update of cd does not clash with a second
            // tracked instance of the same key.
            var signboard = _context.Signboards.AsNoTracking().FirstOrDefault(b => b.id == id);
            cd.modify_at = DateTime.Now;
            cd.uid = _userId;
            cd.id = id;
            // From here on, the concurrency error response wraps the submitted values, not the row
            // read above.
            signboard = cd;
            try
            {
                _context.Signboards.Update(cd);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // Only concurrency conflicts are caught, and they return 200 with an error record;
                // other save failures propagate.
                return Ok(new ErrorRecord<Signboard>(signboard));
            }
            return NoContent();
        }
        //Add Delete.
        [HttpDelete("api/signboard/{id}")]
        public ActionResult delete(Int32 id)
        {
            // Find checks entities already tracked by the context before querying, and returns
            // null when no row has the key.
            var signboard = _context.Signboards.Find(id);
            if (signboard == null)
            {
                return NotFound();
            }
            _context.Signboards.Remove(signboard);
            _context.SaveChanges();
            return Ok();
        }

        [HttpGet("api/signboard/list/{year}")]
        public ActionResult getSignboardByYear(Int32 year)
        {
            // Both joins are inner joins, so a signboard missing a matching config or owner row is
            // left out. The int? casts make the key types match sign_type_id.
            var query = _context.Signboards.Join(_context.SignboardConfigs,
                                            a => a.sign_type_id,
                                            b => (int?)b.aid,
                                            (s, c) => new { s, c })
                                            .Where(aa => aa.s.annual == year)
                                            .Join(_context.OwnerDetailsView,
                                            q => (int?)q.s.owner_id,
                                            o => (int?)o.owner_id,
                                            (s, n) => new { s.s, n, s.c });
            var result = query.AsNoTracking().ToList();
            return Ok(result);
        }

        /// <summary>
        /// Maps ids 1, 2, 3, 5, 6 and 7 to fixed labels; 4, any other value and null give an empty
        /// string.
        /// </summary>
        private string SignTypeLabel(Int32? signTypeId)
        {
            switch (signTypeId)
            {
                case 1: return " -";
                case 2: return " --";
                case 3: return " ---";
                case 5: return " -----";
                case 6: return " ------";
                case 7: return " -------";
                default: return String.Empty;
            }
        }

        [HttpGet("api/signboard/pp1/{year}/{owner_id}")]
        public ActionResult getPP1([FromRoute]int year, [FromRoute]int owner_id)
        {        
            PermitApplication pp;

            var owners = _context.OwnerDetailsView.Where(o => o.owner_id == owner_id).FirstOrDefault();
            var data = new List<PermitApplication>();
            var general = new General();
            foreach (var s in _context.Signboards.Where(o => o.owner_id == owner_id && o.annual == year).ToList())
            {
                pp = new PermitApplication();
                pp.org_name = general.getMunicipalLong();
                 pp.annual = year;
                pp.ownerName = owners.prefix + " " + owners.fname + " " + owners.lname;
                pp.address = owners.address;
                pp.moo = owners.MooNumber;
                pp.soi = owners.SoiName;
                pp.road = owners.RoadName;
                pp.tambon = owners.tambon_name;
                pp.amphoe = owners.amphoe_name;
                pp.province = owners.province_name;
                pp.signType = SignTypeLabel(s.sign_type_id);
                pp.width = s.SignWidth.ToString();
                pp.length = s.SignLength.ToString();
                // Area is width times length formatted as text, so width 2 and length 3 give "6".
                pp.area = (s.SignWidth * s.SignLength).ToString();
                int noSide = 0;
                // TryParse leaves 0 when the text form of no_side does not parse as an integer.
                int.TryParse(s.no_side.ToString(), out noSide);
                pp.noSide = noSide;
                pp.signDesc = s.s_desc;
                double tax = 0.00;
                double.TryParse(s.tax.ToString(), out tax);
                pp.tax = tax;               
                data.Add(pp);
            }
            var rpt = new reports.PP1Report();
            rpt.DataSource = data;
            var pdfStream = new MemoryStream();
            rpt.ExportToPdf(pdfStream);
            // Rewinds the stream after export so the response is read from the first byte.
            pdfStream.Position = 0;
            return new FileStreamResult(pdfStream, "application/pdf");
        }
    }
}
