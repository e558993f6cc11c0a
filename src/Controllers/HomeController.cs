/*
 * Serves MVC pages and two utility endpoints: three actions return their default views, one sends
 * a script file from the process working directory, and one reports a bulk-operations license
 * check for MySQL. The script endpoint sends its text through JavaScriptResult, which labels it as
 * JavaScript.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Hosting;

using System;
using System.IO;
using System.Net.Http;

using Microsoft.Extensions.Logging;

using Microsoft.AspNetCore.Authorization;

using LTax4.Models;
using System.ComponentModel.DataAnnotations;

using Microsoft.EntityFrameworkCore;

using Microsoft.AspNetCore.Http.Features;

using System.Data.Common;
using Microsoft.AspNetCore.Http;

using Microsoft.AspNetCore.Cors;

using iTextSharp.text;
using iTextSharp.text.pdf;

namespace LTax4.Controllers
{
    public class HomeController : Controller
    {
        private IHostingEnvironment hostingEnvironment;

        public HomeController(IHostingEnvironment hostingEnvironment)
        {
            this.hostingEnvironment = hostingEnvironment;
        }

        public IActionResult Index()
        {
            // Only Index passes menuState, set to false, to its view through the ViewBag.
            ViewBag.menuState = false;
            return View();
        }
        public IActionResult Report()
        {
            return View();
        }

        public IActionResult Cloud()
        {
            return View();
        }

        public IActionResult Mainef3333d553d7bed60015()
        {
            // The file is read in full on every request from the working directory, so a missing
            // file throws FileNotFoundException.
            return new JavaScriptResult(System.IO.File.ReadAllText(Path.Combine(System.IO.Directory.GetCurrentDirectory(), "Main.f3333d553d7bed60015.js")));
        }
        public ActionResult Test2()
        {
            string licenseKey = "";


            var valid = Z.EntityFramework.Extensions.LicenseManager.ValidateLicense(out licenseKey, Z.BulkOperations.ProviderType.MySql);

            // The same out string becomes the exception message on failure and the response body
            // on success.
            if (!valid)
            {
                throw new Exception(licenseKey);
            }

            return Ok(licenseKey);
        }


    }
    public class JavaScriptResult : ContentResult
    {
        public JavaScriptResult(string script)
        {
            this.Content = script;
            this.ContentType = "application/javascript";
        }
    }
}
