/*
 * Serves one municipal record to authorized users. GET adds a default row when the table is empty
 * and then returns every row. The admin-only PUT copies the posted fields onto whatever row
 * FirstOrDefault finds and answers with the configuration that General.getDefaultConfig builds.
 * The check after a concurrency conflict looks for a row with mid 1.
 */
using LTax4.Helper;
using LTax4.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class MunicipalsController : ControllerBase
    {
        private readonly DatabaseContext _context;

        public MunicipalsController(DatabaseContext context)
        {
            _context = context;
        }

        // GET: api/municipal
        [HttpGet]
        [Route("api/municipal")]
        public async Task<IEnumerable<Municipal>> GetMunicipal()
        {
            // Because of this seeding on first read, GET never returns an empty list; the seeded
            // values are fixed literals.
            if (_context.Municipal.Count() == 0)
            {
                _context.Municipal.Add(new Models.Municipal() { mid = 1 ,m_name ="อบต.velvenor",  province_id = "40", amphoe_id = "68", tambon_id = "03"});
                _context.SaveChanges();
            }


            return await _context.Municipal.ToListAsync();
        }

     
        // PUT: api/municipal
        [Route("api/municipal")]
        [Authorize(Roles = Role.Admin)]
        [HttpPut]
        public async Task<IActionResult> PutMunucipal([FromBody] Municipal municipal)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            // Id is read only by the existence check in the concurrency handler below.
            int Id = 1;
            // No key comes from the request, so the first row returned is the one updated, and
            // NotFound is returned only when the table has no rows.
            var objUpdate = _context.Municipal.FirstOrDefault();
            if (objUpdate!=null) {
                // Only these twelve fields are copied; mid and the posted object's other
                // properties are not copied.
                objUpdate.m_name = municipal.m_name;
                objUpdate.m_address = municipal.m_address;
                objUpdate.m_code = municipal.m_code;
                objUpdate.m_moo = municipal.m_moo;
                objUpdate.province_id = municipal.province_id;

                objUpdate.amphoe_id = municipal.amphoe_id;
                objUpdate.tambon_id = municipal.tambon_id;
                objUpdate.m_zipcode = municipal.m_zipcode;
                objUpdate.m_fax = municipal.m_fax;
                objUpdate.m_phone =  municipal.m_phone;
                objUpdate.m_road = municipal.m_road;
                objUpdate.m_soi = municipal.m_soi;
            }
            else
                return NotFound();
            
            try
            {
                _context.Municipal.Update(objUpdate);
                await _context.SaveChangesAsync();
                // After saving, the response carries getDefaultConfig's result rather than the
                // updated row.
                General gen = new General();
                var dataAll = gen.getDefaultConfig();
                return Ok(dataAll);
            }
            catch (DbUpdateConcurrencyException)
            {
                // On a concurrency conflict the response is NotFound when no row has mid 1;
                // otherwise the exception is rethrown.
                if (!MunicipalExists(Id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }
        }


        private bool MunicipalExists(int id)
        {
            return _context.Municipal.Any(e => e.mid == id);
        }
    }
}
