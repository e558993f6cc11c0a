/*
 * API controller routed at api/Sys_amphoe that requires an authenticated caller for every request
 * and holds the injected database context.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

using LTax4.services;
using LTax4.Models;
using LTax4.Helper;
using LTax4;
using Microsoft.AspNetCore.Authorization;

namespace ltax4_api.Controllers
{
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class Sys_amphoeController : ControllerBase
    {
        /// <summary>
        /// The context comes from dependency injection, so the container manages its lifetime.
        /// </summary>
        private readonly DatabaseContext _context;

        public Sys_amphoeController(DatabaseContext context)
        {
            _context = context;
        }


    }
}
