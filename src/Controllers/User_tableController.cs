/*
 * Exposes REST endpoints over the user_table set of DatabaseContext for listing, reading,
 * creating, editing and soft-deleting user records. Every endpoint requires an authenticated
 * caller. The caller's own uid is recovered by decrypting User.Identity.Name with TextEncrypt, and
 * some actions compare it with the route id. Updates load the stored row without tracking, settle
 * which fields to keep, then call Update and SaveChanges so the whole row is written. Deletion
 * sets u_status to 1 instead of removing the row, and the listing and duplicate-username check
 * only consider rows with u_status 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;

using LTax4.Helper;
using LTax4.Models;

namespace LTax4.Controllers
{
    [Authorize]
    [ApiController]
    public class User_tableController : ControllerBase
    {
        /// <summary>
        /// Injected context through which every query and save in this controller runs.
        /// </summary>
        private readonly DatabaseContext _context;

        public User_tableController(DatabaseContext context)
        {
            _context = context;
        }

        // GET: api/Users ================================================================================================
        [HttpGet]
        [Authorize(Roles = Role.Admin)]
        [Route("api/users")]
        public IEnumerable<User_table> Getuser_table()
        {
            // Only rows with u_status 0 are listed, so soft-deleted users stay hidden.
            return (from ut in _context.user_table
                    where ut.u_status == 0
                    select ut).ToList();
        }

        // GET: api/Users/5 ================================================================================================
        [HttpGet("api/users/{id}")]
        [Authorize(Roles = "100,200,300,400,500,600")]
        public async Task<IActionResult> GetUser_table([FromRoute] int id)
        {
            // The identity name holds the caller's uid in encrypted form; int.Parse throws if the
            // decrypted text is not an integer.
            string sid = TextEncrypt.Decrypt(User.Identity.Name);
            // Non-admins may only read their own record, e.g. uid 7 asking for id 9 gets 403;
            // FindAsync does not filter on u_status, so soft-deleted rows are still returned.
            if (id != int.Parse(sid) && !User.IsInRole(Role.Admin))
                return Forbid();

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            var user_table = await _context.user_table.FindAsync(id);

            if (user_table == null)
            {
                return NotFound();
            }

            return Ok(user_table);
        }

        // GET: api/users/current
        [Authorize(Roles = "100,200,300,400,500,600")]
        [HttpGet("api/users/current")]
        public async Task<IActionResult> GetCurrentUser()
        {
            var sid = TextEncrypt.Decrypt(User.Identity.Name);
            Console.WriteLine(sid);
            var user = await _context.user_table.FindAsync(int.Parse(sid));
            if (user == null)
                return NotFound();
            else
                return Ok(user);
        }

        [HttpGet("api/users/name/{id}")]
        [Authorize(Roles = "100,200,300,400,500,600")]
        public async Task<IActionResult> GetNameFromID([FromRoute]int id)
        {
            // Joins first and last name with one space; a null part concatenates as empty, so
            // "Ann" and null give "Ann ".
            var user = await _context.user_table.FindAsync(id);
            if (user == null)
                return NotFound();
            else
                return Ok(new ValueHolder<string>(user.first_name + " " + user.last_name));
        }

        // PUT: api/Users/5 ================================================================================================
        [HttpPut("api/users/{id}")]
        [Authorize(Roles = Role.Admin)]
        public IActionResult PutUser_table([FromRoute] int id, [FromBody] User_table user_table)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The body's uid must match the route id, so one row cannot be edited through another
            // row's URL.
            if (id != user_table.uid)
            {
                return BadRequest();
            }

            // Loaded untracked so the later Update can attach it without clashing with an already
            // tracked instance.
            var userdb = _context.user_table.AsNoTracking().FirstOrDefault(u => u.uid == id);
            if (userdb == null)
            {
                return NotFound();
            }

            // A null or empty password in the body keeps the stored one; any other value replaces
            // it as sent.
            if (string.IsNullOrEmpty(user_table.pass_word))
            {
                user_table.pass_word = userdb.pass_word;
            }

            // Only these four fields are copied; username and u_status in the body are ignored.
            userdb.pass_word = user_table.pass_word;
            userdb.first_name = user_table.first_name;
            userdb.last_name = user_table.last_name;
            userdb.role = user_table.role;

            try
            {
                // Update marks every property modified, so the full row is written back.
                _context.user_table.Update(userdb);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // On a concurrency conflict the submitted body is returned with 200 instead of
                // 204.
                return Ok(user_table);
            }

            return NoContent();
        }

        // PUT: api/users/current ================================================================================================
        [HttpPut("api/users/current")]
        public IActionResult PutProfile([FromBody]User_table user_table)
        {
            // The target row comes from the caller's token, never from the body.
            var suid = TextEncrypt.Decrypt(User.Identity.Name);
            int uid = int.Parse(suid);
            var userdb = _context.user_table.AsNoTracking().FirstOrDefault(u => u.uid == uid);

            if (user_table.pass_word == null || user_table.pass_word == string.Empty)
            {
                user_table.pass_word = userdb.pass_word;
            }
            // uid, role and u_status are forced from the stored row, so the caller cannot change
            // their role or status or aim at another user; all other body fields, username
            // included, overwrite stored values.
            user_table.uid = uid;
            user_table.role = userdb.role;
            user_table.u_status = userdb.u_status;
            // The body entity replaces the loaded copy and is the instance attached and saved.
            userdb = user_table;
            try
            {
                _context.user_table.Update(userdb);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                return Ok(user_table);
            }

            return NoContent();
        }

        // POST: api/Users ================================================================================================
        [HttpPost]
        [Route("api/users")]
        [Authorize(Roles = Role.Admin)]
        public async Task<IActionResult> PostUser_table([FromBody] User_table user_table)
        {
            
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
              
            // Rejects the new user if an active user already has this username; soft-deleted users
            // do not block reuse.
            if (_context.user_table.Where(u => u.username.Equals(user_table.username)).FirstOrDefault(a => a.u_status == 0) != null)
                return BadRequest(ModelState);

            // New users always start active.
            user_table.u_status = 0;
            _context.user_table.Add(user_table);
            await _context.SaveChangesAsync();

            // The Location header targets GetUser_table with the uid read after saving, so a
            // store-generated key is included.
            return CreatedAtAction("GetUser_table", new IdHolder<int>(user_table.uid), user_table);
        }

        // DELETE: api/Users/5 ================================================================================================
        [HttpDelete]
        [Route("api/users/{id}")]
        [Authorize(Roles = Role.Admin)]
        public async Task<IActionResult> DeleteUser_table([FromRoute] int id)
        {
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            
            var sid = TextEncrypt.Decrypt(User.Identity.Name);
            // Callers cannot soft-delete their own account.
            if (int.Parse(sid)==id){
                return BadRequest();
            }
            var user_tableDB = await _context.user_table.AsNoTracking().FirstOrDefaultAsync(a=>a.uid==id);

            if (user_tableDB == null)
            {
                return NotFound(ModelState);
            }

            // The row is kept with u_status 1, dropping it from the listing and freeing its
            // username; deleting an already deleted user writes 1 again and still returns 200.
            user_tableDB.u_status = 1;
            _context.user_table.Update(user_tableDB);
            await _context.SaveChangesAsync();

            return Ok(user_tableDB);
        }

        /// <summary>
        /// True when any row has this uid, whatever its u_status.
        /// </summary>
        private bool User_tableExists(int id)
        {
            return _context.user_table.Any(e => e.uid == id);
        }
    }
}
