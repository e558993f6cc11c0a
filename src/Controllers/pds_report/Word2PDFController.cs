/*
 * Holds an injected database context plus its own new ReportHelper and LandHelper instances. The
 * Authorize attribute means every request to it must come from an authenticated user.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using LTax4.Models;
using LTax4.Helper;

namespace LTax4.Controllers.pds_report
{
    [ApiController]
    [Authorize]
    public class Word2PDFController : ControllerBase
    {
        private readonly DatabaseContext _context;
        private ReportHelper _helper;
        private LandHelper _landHelper;
        public Word2PDFController(DatabaseContext context)
        {
            _context = context;
            _landHelper = new LandHelper();
            _helper = new ReportHelper();
        }

    }
}
