/*
 * Exposes an authenticated POST endpoint at api/taxCalculate that takes a BuildingUsed from the
 * request body. It answers 400 with the validation errors when model binding fails, and 201
 * otherwise.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using LTax4.Models;
using LTax4.Helper;
using Newtonsoft.Json;
using AutoMapper;

namespace LTax4.Controllers.tax
{
    [ApiController]
    public class CalculateController : ControllerBase
    {

        private readonly DatabaseContext _context;
        private readonly General _general;
        private readonly ReportHelper _helper;
        public CalculateController(DatabaseContext context)
        {
            _context = context;
            _general = new General();
            _helper = new ReportHelper();
        }

        [Authorize]
        [HttpPost("api/taxCalculate")]
        public async Task<IActionResult> taxCalculation([FromBody]BuildingUsed bu)
        {
            // With ApiController, ASP.NET Core normally sends the 400 for an invalid model before
            // the action runs, so this check is a second guard for the same case.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }
            // The 201 goes out with an empty body.
            return StatusCode(201);

        }
    }
}
