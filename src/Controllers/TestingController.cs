/*
 * Provides one route, GET api/testing/fc, that answers 200 with an empty body; the injected
 * DatabaseContext is stored but not read by it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ProxyKit;
using Microsoft.Extensions.Configuration;

using MySql.Data.MySqlClient;

using CsvHelper;

using System.Data.Common;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Storage.V1;

/* excel  */
using OfficeOpenXml;
using OfficeOpenXml.Style;

using LTax4.Models;

namespace LTax4.Controllers
{
    [ApiController]
    public class TestingController : ControllerBase
    {
        private readonly DatabaseContext _context;
        public TestingController(
            DatabaseContext context
            )
        {
            _context = context;
        }

        [HttpGet("api/testing/fc")]
        public ActionResult testData()
        {
            // No query or input is involved, so the response is the same on every call.
            return Ok();
        }
    }
}
