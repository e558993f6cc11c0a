/*
 * Exposes owner records over HTTP: plain CRUD on the Owner table, several search endpoints, a
 * duplicate check on pop_id and detail lookups. Every action reads and writes through the injected
 * DatabaseContext. Per-owner detail and asset counts come from LTax4.Helper.General, and land
 * parcels are resolved through LandHelper. The search actions differ in how they match, but each
 * projects matched owners into a trimmed shape whose fname is prefix + fname + "~" + lname. Writes
 * stamp the acting user's id, taken by decrypting User.Identity.Name, and the current local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using System.IdentityModel.Tokens.Jwt;
 
using LTax4.Helper;
using Microsoft.AspNetCore.Authorization;

namespace LTax4.Controllers
{
    /// <summary>
    /// Routes are declared per action with absolute "api/..." templates; there is no
    /// controller-level route prefix.
    /// </summary>
    [ApiController]
    public class OwnersController : ControllerBase
    {
        /// <summary>
        /// Request-scoped EF Core context shared by every action in this instance; all queries and
        /// SaveChanges calls go through it.
        /// </summary>
        private readonly DatabaseContext _context;
        /// <summary>
        /// Helper instance used only by GetOwnerDetail and GetOwnerDetailNew; the search actions
        /// build their own General objects instead.
        /// </summary>
        private LTax4.Helper.General _general;
        /// <summary>
        /// Created once per request by ASP.NET Core with the DI-supplied context, so _general also
        /// lives only for one request.
        /// </summary>
        public OwnersController(DatabaseContext context)
        {
            _context = context;
            _general = new LTax4.Helper.General();
        }

        // GET: api/Owners
        [Route("api/owners")]
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        public async Task<ActionResult<IEnumerable<OwnerDetailsView>>> GetOwner()
        {
            // Returns every row of the OwnerDetailsView with no filter or paging, so the response
            // grows with the table.
            return await _context.OwnerDetailsView.ToListAsync();
        }


        /// <summary>
        /// A comma-separated Roles list in ASP.NET Core admits a caller holding any one of the
        /// listed roles, not all of them.
        /// </summary>
        [Authorize(Roles = "100,200,201,202,203,204,300,400,500,600")]
        // GET: api/Owners/5
        [HttpGet("api/owners/{id}")]
        public async Task<ActionResult<Owner>> GetOwner(int id)
        {
            // FindAsync looks up by primary key and checks entities already tracked by this
            // context before querying the database.
            var owner = await _context.Owner.FindAsync(id);

            if (owner == null)
            {
                return NotFound();
            }

            return owner;
        }

        // PUT: api/Owners/5
        [HttpPut("api/owners/{id}")]
        [Authorize(Roles = "100,200,201,202,203")]
        public IActionResult PutOwner(int id, Owner owner)
        {
            // The route id and the body's owner_id must agree; a mismatch is rejected before any
            // database access.
            if (id != owner.owner_id)
            {
                return BadRequest();
            }

 
            // The identity name is an encrypted user id; it must decrypt to an integer string, or
            // Convert.ToInt32 throws and the request fails.
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));

            owner.uid = uid;
          
            // After this assignment the variable refers to the request's owner object, so the
            // fields written to the database are the ones from the request body.
            var oldObj = _context.Owner.Where(e => e.owner_id == id).AsNoTracking().FirstOrDefault();
            oldObj = owner;
            // modify_at is set on the server and overrides whatever the client sent; create_at is
            // taken from the request body as sent.
            oldObj.modify_at = DateTime.Now;

            try
            {
               // Update attaches the entity and marks every property modified, so all columns are
               // written, including any the client left at defaults.
               _context.Owner.Update(oldObj);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // EF raises a concurrency exception when the UPDATE affects no row; if the owner
                // no longer exists this becomes 404, any other cause is rethrown.
                if (!OwnerExists(id))
                {
                    return NotFound();
                }
                else
                {
                    throw;
                }
            }

            return NoContent();
        }

        // POST: api/Owners
        [HttpPost("api/owners")]
        [Authorize(Roles = "100,200,201")]
        public async Task<ActionResult<Owner>> PostOwner(Owner owner)
        {
            
            // Same identity decoding as PutOwner; the creator's id is stored in uid.
            int uid = Convert.ToInt32(TextEncrypt.Decrypt(User.Identity.Name));
            owner.uid = uid;
            owner.create_at = DateTime.Now;
            // Add stages an insert; owner_id should be left unset by the client so the database
            // can generate it on save.
            _context.Owner.Add(owner);
            await _context.SaveChangesAsync();

            // Builds a 201 response whose Location points at the GetOwner(int id) action, using
            // owner.owner_id as it stands after the save.
            return CreatedAtAction("GetOwner", new { id = owner.owner_id }, owner);
        }

        /// <summary>
        /// Fewer roles may delete than may update; 202 and 204, for example, can edit but not
        /// remove an owner.
        /// </summary>
        [Authorize(Roles = "100,200,201,203")]
        // DELETE: api/Owners/5
        [HttpDelete("api/owners/{id}")]
        public ActionResult<Owner> DeleteOwner(int id)
        { 
            // The row is loaded untracked; Remove then attaches it and marks it Deleted, so
            // SaveChanges issues a DELETE by key.
            var owner = _context.Owner.AsNoTracking().Where(e => e.owner_id == id).FirstOrDefault();
            if (owner == null)
            {
                return NotFound();
            }

            _context.Owner.Remove(owner);
            _context.SaveChanges();

            // The response body is the removed owner as it was just before deletion.
            return owner;
        }

        /// <summary>
        /// Existence check used only after a concurrency failure in PutOwner.
        /// </summary>
        private bool OwnerExists(int id)
        {
            return _context.Owner.Any(e => e.owner_id == id);
        }
        /// <summary>
        /// Searches owners by name or pop_id and returns a list of trimmed Owner objects;
        /// model.text must not be null for the name search.
        /// </summary>
        [Authorize]
        [HttpPost]
        [Route("api/owners/search")]
        public ActionResult searchOwner([FromBody] OwnerSearchModel model)
        {
            List<Owner> o;

            
                
            // The search_type string must match exactly, including the commas; any other value
            // falls through to the empty 200 at the end.
            if (model.search_type == "title,fname,lname")
            {
                // A "~" splits the text into a first-name prefix and a last-name prefix; without
                // it only fname is matched.
                if (model.text.Contains("~")) {
                    var data = new List<string>();
                    // Split always yields at least two parts when "~" is present, so data[1]
                    // exists; parts after the second are ignored. Example: "ab~cd" gives fname
                    // LIKE "ab%" and lname LIKE "cd%", and "ab~" gives lname LIKE "%", which
                    // matches any last name.
                    data = model.text.Split("~").ToList<string>();
                    var fname = data[0] + "%";
                    var lname = data[1] + "%";
                    // Both filters apply together, and appending "%" makes each a prefix match in
                    // SQL LIKE, where "%" and "_" typed by the user also act as wildcards.
                    var onlyfname = _context.Owner
                            .Where(p => EF.Functions.Like(p.fname, fname))
                            .Where(p => EF.Functions.Like(p.lname, lname))
                            .OrderBy(p => p.fname)
                            .ToList();
                    List<Owner> fnameowners = new List<Owner>();
                    foreach (Owner u in onlyfname)
                    {
                       // Only five fields are copied; the rest keep their defaults, and fname
                       // carries the display name as prefix + fname + "~" + lname.
                       Owner tempOwner = new Owner {
                            owner_id = u.owner_id,
                            o_type = u.o_type,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4
                        };
                        fnameowners.Add(tempOwner);
                    }
                    
                    return Ok(fnameowners);
                } else {
                
                    // Prefix match on first name only; an empty text gives "%", which returns
                    // every owner.
                    var searchstring = model.text + "%";
                    var onlyfname = _context.Owner
                            .Where(p => EF.Functions.Like(p.fname, searchstring))
                            .OrderBy(p => p.fname)
                            .ToList();

                    List<Owner> fnameowners = new List<Owner>();
                    foreach (Owner u in onlyfname)
                    {
                        Owner tempOwner = new Owner
                        {
                            owner_id = u.owner_id,
                            o_type = u.o_type,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4
                        };
                        fnameowners.Add(tempOwner);
                    }

                    return Ok(fnameowners);
                }
                    
               
            }
            else if (model.search_type == "popid")
            {
                // pop_id must equal the text exactly; no wildcard is added here.
                var getowner = _context.Owner
                        .Where(p => p.pop_id == model.text)
                        .OrderBy(p => p.fname)
                        .ToList();
                List<Owner> popowner = new List<Owner>();
                foreach (Owner u in getowner)
                {
                    Owner tempOwner = new Owner
                    {
                        owner_id = u.owner_id,
                        o_type = u.o_type,
                        fname = u.prefix + u.fname + "~" + u.lname,
                        pop_id = u.pop_id,
                        codept4 = u.codept4
                    };
                    popowner.Add(tempOwner);
                }

                return Ok(popowner);

            }
         else
            {
                // 200 with no body, not 404, when search_type is not recognised.
                return Ok();
            }
            

        }

        /// <summary>
        /// Like searchOwner but returns OwnerDetail rows with per-year asset counts, and it adds
        /// lookups by parcel code ("pc") and document number ("dn").
        /// </summary>
        [Authorize]
        [HttpPost]
        [Route("api/owners/search/asset")]
        public ActionResult searchOwnerProperty([FromBody] OwnerSearchModel model)
        {
            
          
            
            if (model.search_type == "title,fname,lname")
            {   
                var data = new List<string>();
                // Unlike searchOwner, this action matches substrings with Contains rather than
                // prefixes, so "ab" also finds "xaby".
                var is_combine_name = model.text.Contains("~");
                data = new List<string>();
                if (is_combine_name){
                    data = model.text.Split("~").ToList<string>();
                    // When "~" is present, both halves must occur somewhere in fname and lname
                    // respectively.
                    var onlyfname = _context.Owner
                        .Where(p => p.fname.Contains(data[0]))
                        .Where(p => p.lname.Contains(data[1]))
                        .OrderBy(p => p.fname)
                        .ToList();

                    List<OwnerDetail> fnameowners = new List<OwnerDetail>();
                    foreach (Owner u in onlyfname)
                    {
                        // getNumProperty is called once per matched owner with the requested
                        // annual, so N matches mean N extra lookups; its land, building, signboard
                        // and condo fields fill the no_ counts.
                        var ls_num_asset = new LTax4.Helper.General().getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        fnameowners.Add(tempOwner);
                    }

                    return Ok(fnameowners);
                } else {
                    // Without "~" only fname is searched; lname is not considered.
                    var onlyfname = _context.Owner
                        .Where(p => p.fname.Contains(model.text))                       
                        .OrderBy(p => p.fname)
                        .ToList();

                    List<OwnerDetail> fnameowners = new List<OwnerDetail>();
                    foreach (Owner u in onlyfname)
                    {
                        var ls_num_asset = new LTax4.Helper.General().getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        fnameowners.Add(tempOwner);
                    }

                    return Ok(fnameowners);
                }

                
              
              

            }
            else if (model.search_type == "popid")
            {
                // Exact pop_id comparison, written with Equals; EF translates it like ==.
                var onlyfname = _context.Owner
                        .Where(p => p.pop_id.Equals(model.text))                        
                        .OrderBy(p => p.fname)
                        .ToList();

                List<OwnerDetail> fnameowners = new List<OwnerDetail>();
                foreach (Owner u in onlyfname)
                {
                    var ls_num_asset = new LTax4.Helper.General().getNumProperty(u.owner_id, model.annual);
                    OwnerDetail tempOwner = new OwnerDetail
                    {
                        owner_id = u.owner_id,
                        fname = u.prefix + u.fname + "~" + u.lname,
                        pop_id = u.pop_id,
                        codept4 = u.codept4,
                        no_land = ls_num_asset.land,
                        no_building = ls_num_asset.building,
                        no_signboard = ls_num_asset.signboard,
                        no_condo = ls_num_asset.condo
                    };
                    fnameowners.Add(tempOwner);
                }

                return Ok(fnameowners);
            }
            else if (model.search_type == "pc")
            {
                // Parcel-code search resolves one Land for the given year, then lists the owners
                // linked to it.
                var landHelper = new LTax4.Helper.LandHelper();
                Land land = landHelper.getLandByPC(model.annual.ToString(), model.text);
                // Writes the resolved lid to the console on every "pc" request.
                System.Console.WriteLine(land.lid);

                // A lid of 0 is treated as "no parcel found" and ends in 404 below.
                if(land.lid != 0) {
                    var land_owner = new LTax4.Helper.General().getLandOwner(land.lid);
                    
                
                    var _general = new LTax4.Helper.General();
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    foreach (LandOwnerModel lo in land_owner)
                    {
                        // Each land-owner link is resolved to its Owner row; First throws
                        // InvalidOperationException if the linked owner row is missing.
                        Owner u = _context.Owner.Where(p =>p.owner_id.Equals(lo.landOwner.owner_id)).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }
                // Unlike the name and pop_id searches, which return an empty list, the parcel
                // search answers 404 when no land matches.
                return NotFound();
            }
            else if (model.search_type == "dn")
            {
                var landHelper = new LTax4.Helper.LandHelper();
                // Same flow as the "pc" branch, but the land is located by document number for the
                // given year.
                Land land = landHelper.getLandByDoc(model.annual.ToString(), model.text);

                if (land.lid != 0)
                {
                    var land_owner = new LTax4.Helper.General().getLandOwner(land.lid);

                    var _general = new LTax4.Helper.General();
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    foreach (LandOwnerModel lo in land_owner)
                    {
                        Owner u = _context.Owner.Where(p => p.owner_id.Equals(lo.landOwner.owner_id)).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }
                return NotFound();
            }
            // Unknown search_type yields an empty 200.
            return Ok();


          

        }

        /// <summary>
        /// Takes several optional criteria and answers with the first one that produces a result,
        /// in a fixed order of precedence.
        /// </summary>
        [Authorize]
        [HttpPost]
        [Route("api/owners/search/property")]
        public ActionResult SearchOwnerFromProperty([FromBody]OwnerSearch model)
        {
            // cid wins over every other field and is matched exactly against pop_id; this branch
            // always returns, even with an empty list.
            if (!string.IsNullOrEmpty(model.cid))
            {
            
                var onlyfname = _context.Owner
                           .Where(p => p.pop_id == model.cid)                      
                           .OrderBy(p => p.fname)
                           .ToList();
                List<OwnerDetail> owners = new List<OwnerDetail>();
                foreach (Owner u in onlyfname)
                {                   
                    var ls_num_asset = new LTax4.Helper.General().getNumProperty(u.owner_id, model.annual);
                    OwnerDetail tempOwner = new OwnerDetail
                    {
                        owner_id = u.owner_id,
                        fname = u.prefix + u.fname + "~" + u.lname,
                        pop_id = u.pop_id,
                        codept4 = u.codept4,
                        no_land = ls_num_asset.land,
                        no_building = ls_num_asset.building,
                        no_signboard = ls_num_asset.signboard,
                        no_condo = ls_num_asset.condo
                    };
                    owners.Add(tempOwner);
                }
                
                return Ok(owners);

            } else if (!string.IsNullOrEmpty(model.parcel_code))
            {             
                
                // Parcel-code lookup; if no land matches (lid 0) the method falls through and
                // tries dn and the later fields instead of returning 404.
                var landHelper = new LTax4.Helper.LandHelper();
                Land land = landHelper.getLandByPC(model.annual.ToString(), model.parcel_code);
                // Only a found parcel returns here; an unmatched parcel_code with no other field
                // set reaches the final 404.
                if (land.lid != 0)
                {
                    var land_owner = new LTax4.Helper.General().getLandOwner(land.lid);


                    var _general = new LTax4.Helper.General();
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    foreach (LandOwnerModel lo in land_owner)
                    {
                        Owner u = _context.Owner.Where(p => p.owner_id ==lo.landOwner.owner_id).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }
                
            }
            // An independent if rather than else-if, so dn is tried whenever cid was empty and the
            // parcel-code branch did not return.
            if (!string.IsNullOrEmpty(model.dn))
            {                
                var landHelper = new LTax4.Helper.LandHelper();
                Land land = landHelper.getLandByDoc(model.annual.ToString(), model.dn);
                if (land.lid != 0)
                {
                    var land_owner = new LTax4.Helper.General().getLandOwner(land.lid);


                    var _general = new LTax4.Helper.General();
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    foreach (LandOwnerModel lo in land_owner)
                    {
                        Owner u = _context.Owner.Where(p => p.owner_id == lo.landOwner.owner_id).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }                
            }
            // Name search is checked before the address, condo and signboard fields, which are
            // else-if branches and run only when name is empty.
            if (!string.IsNullOrEmpty(model.name))
            {
                var is_combine_name = model.name.Contains("~");
                var data = new List<string>();
                if (is_combine_name) {
                    data = new List<string>();
                    data = model.name.Split("~").ToList<string>();
                    // Same "~" split as searchOwner: both halves become prefix patterns, e.g.
                    // "ab~cd" gives "ab%" and "cd%".
                    var fname = data[0] + "%";
                    var lname = data[1] + "%";
                    var onlyfname = _context.Owner
                            .Where(p => EF.Functions.Like(p.fname, fname))
                            .Where(p => EF.Functions.Like(p.lname, lname))
                            .OrderBy(p => p.fname)
                            .ToList();
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    foreach (Owner u in onlyfname)
                    {
                        var ls_num_asset = new LTax4.Helper.General().getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }

                    return Ok(owners);
                } else {
                    var searchstring = model.name + "%";
                    // Without "~" the text is a prefix for either first or last name, so "ab"
                    // matches fname "abx" or lname "aby".
                    var onlyfname = _context.Owner
                           .Where(p => EF.Functions.Like(p.fname, searchstring) || EF.Functions.Like(p.lname, searchstring))
                           .OrderBy(p => p.fname)
                           .ToList();
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    foreach (Owner u in onlyfname)
                    {
                        var ls_num_asset = new LTax4.Helper.General().getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }

                    return Ok(owners);
                    
                }
               

                
                
            }
            else if (!string.IsNullOrEmpty(model.baddr))
            {


                // Buildings must match the address exactly and the requested year; one building
                // per row, so an owner of two matching buildings appears twice.
                var building = _context.Building.Where(x=> x.address==model.baddr).Where(p=>p.annual==model.annual).AsNoTracking().ToList();

                // ToList never yields null, so this branch always returns a list, empty when no
                // building matches.
                if (building != null)
                {
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    var _general = new LTax4.Helper.General();
                    foreach (Building lo in building)
                    {
                        // The building's oid field is used as the owner_id key; First throws if no
                        // owner has that id.
                        Owner u = _context.Owner.Where(p => p.owner_id == lo.oid).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }
            }
            else if (!string.IsNullOrEmpty(model.condo))
            {
              
                // Joins condo rooms to their owners on cdrid = cdr_id and keeps only line_no 1,
                // i.e. the first-listed owner of each room at that exact address and year.
                var condo = (from u in _context.CondoRoom
                             join d in _context.CondoOwner 
                             on u.cdrid equals d.cdr_id
                             where u.address == model.condo
                             where u.annual == model.annual
                             where d.line_no == 1
                             select d
                            ).AsNoTracking().ToList();
                
                if (condo != null)
                {
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    var _general = new LTax4.Helper.General();
                    foreach (Condo_owner lo in condo)
                    {
                        // One OwnerDetail per matched room; the null check above always passes, so
                        // an empty match returns an empty list, not 404.
                        Owner u = _context.Owner.Where(p => p.owner_id == lo.owner_id).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }
            }else if (!string.IsNullOrEmpty(model.sb)){
                
                

                // Signboards whose description starts with sb in the requested year; like the
                // other LIKE searches, "%" or "_" in sb widen the match.
                var sb = _context.Signboards.Where(p => EF.Functions.Like(p.s_desc, model.sb + "%")).Where(p => p.annual == model.annual).AsNoTracking().ToList();
                if(sb != null) {
                    List<OwnerDetail> owners = new List<OwnerDetail>();
                    var _general = new LTax4.Helper.General();
                    foreach (Signboard lo in sb)
                    {
                        Owner u = _context.Owner.Where(p => p.owner_id.Equals(lo.owner_id)).First();
                        var ls_num_asset = _general.getNumProperty(u.owner_id, model.annual);
                        OwnerDetail tempOwner = new OwnerDetail
                        {
                            owner_id = u.owner_id,
                            fname = u.prefix + u.fname + "~" + u.lname,
                            pop_id = u.pop_id,
                            codept4 = u.codept4,
                            no_land = ls_num_asset.land,
                            no_building = ls_num_asset.building,
                            no_signboard = ls_num_asset.signboard,
                            no_condo = ls_num_asset.condo
                        };
                        owners.Add(tempOwner);
                    }
                    return Ok(owners);
                }
                
                
            }

            // Reached when every field is empty, or when only an unmatched parcel_code or dn was
            // given.
            return NotFound();

        }

        /// <summary>
        /// Request body for SearchOwnerFromProperty; set one search field, since only the first
        /// that matches in the action's order is used.
        /// </summary>
        public class OwnerSearch
        {
            /// <summary>
            /// Year passed to the land lookups, the building, condo and signboard filters and
            /// getNumProperty; it defaults to 0 if omitted.
            /// </summary>
            public int annual { get; set; }
            public string name { get; set; }
            public string cid { get; set; }
            public string parcel_code { get; set; }
            public string dn { get; set; }
            public string baddr { get; set; }
            public string condo { get; set; }
            public string sb { get; set; }
        }

        /// <summary>
        /// Delegates to General.getOwnerDetail and maps a null result to 404.
        /// </summary>
        [Authorize]
        [HttpGet("api/owners/detail/{id}")]
        public ActionResult<OwnerDetail> GetOwnerDetail(int id)
        {
            var data = _general.getOwnerDetail(id);

            if (data == null) {
                return NotFound();
            }
            return Ok(data);
        }
        [Authorize]
        [HttpGet("api/owners/detail/new/{id}")]
        public ActionResult<OwnerDetail> GetOwnerDetailNew(int id)
        {
            // Wraps one owner's detail in a single-item list of LandOwnerModel, the same type the
            // land-owner lookups yield.
            LandOwnerModel r = new LandOwnerModel();
            List<LandOwnerModel> data = new List<LandOwnerModel>();
            OwnerDetail obj = _general.getOwnerDetail(id);
            if (obj == null)
            {
                return NotFound();
            }
            // The link values are fixed: lid 0, id 1 and line_no 1, with only owner_id taken from
            // the looked-up owner.
            r.landOwner = new LandOwner { lid=0,id=1,owner_id= obj.owner_id, line_no=1 };
            r.owner_detail = obj;
            data.Add(r);
            

            return Ok(data);
        }

        /// <summary>
        /// Reports whether another owner already has the given pop_id; only pop_id is read from the
        /// body.
        /// </summary>
        [Route("api/owner/checkDup")]
        [HttpPost]
        [Authorize]
        public ActionResult checkDup([FromBody] Owner o) {
            var owner = _context.Owner.Where(e => e.pop_id == o.pop_id).FirstOrDefault();
            if (owner != null) {
                // A duplicate is reported with HTTP 200 and status_code 400 inside the body, with
                // the existing owner's id, so callers must inspect the body rather than the HTTP
                // status.
                return Ok(new { status_code = 400, msg = "popid ซ้ำ ในระบบ", id = owner.owner_id});
            }
            return Ok(); 
        }
        /// <summary>
        /// Lists every row of OwnerDetailsView ordered by o_type, then fname; the query does not
        /// filter on annual.
        /// </summary>
        [Authorize]
        [HttpGet("api/owner/list/{annual}")]
        public ActionResult getAllOwner([FromRoute] int annual)
        {
            var results = _context.OwnerDetailsView.OrderBy(p => p.o_type).ThenBy(p => p.fname).AsNoTracking().ToList();
            return Ok(results);
        }

    }
}
