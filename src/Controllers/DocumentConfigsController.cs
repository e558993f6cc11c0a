/*
 * Serves authorized HTTP endpoints over two tables: document configuration rows, which are read
 * whole or by year and updated one value at a time, and per-year tax rate rows. Tax rates are
 * saved by deleting every row for a year and type and inserting a fresh set inside one database
 * transaction. They are read back ordered by aid and mapped by list position into TaxRate (types 1
 * and 3, five rates) or TaxRate2 (type 2, fifteen rates). The post methods and getTaxSetting must
 * keep the same field order. All data goes through the injected DatabaseContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;
using Z.EntityFramework.Extensions;
using LTax4.Models;


namespace LTax4.Controllers
{
    [ApiController]
    [Authorize]
    public class DocumentConfigsController : Microsoft.AspNetCore.Mvc.ControllerBase
    {
        /// <summary>
        /// The only field; every action reads and writes through this context.
        /// </summary>
        private readonly DatabaseContext _context;


        public DocumentConfigsController(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Request and response shape for tax types 1 and 3. rate1..rate5 map in order to stored
        /// rows 0..4.
        /// </summary>
        public class TaxRate
        {
            public string rate1 { get; set; }
            public string rate2 { get; set; }
            public string rate3 { get; set; }
            public string rate4 { get; set; }
            public string rate5 { get; set; }
        }
        /// <summary>
        /// Request and response shape for tax type 2. Fields rate11 through rate53 map in order to
        /// stored rows 0..14.
        /// </summary>
        public class TaxRate2
        {
            public string rate11 { get; set; }
            public string rate12 { get; set; }
            public string rate13 { get; set; }
            public string rate21 { get; set; }
            public string rate22 { get; set; }
            public string rate23 { get; set; }
            public string rate31 { get; set; }
            public string rate32 { get; set; }
            public string rate33 { get; set; }
            public string rate41 { get; set; }
            public string rate42 { get; set; }
            public string rate43 { get; set; }
            public string rate51 { get; set; }
            public string rate52 { get; set; }
            public string rate53 { get; set; }
        }

        [HttpGet("/api/documentConfig")]
        public IEnumerable<DocumentConfig> GetDocumentConfig()
        {
            // Returns the whole table with no filter or paging.
            return _context.DocumentConfig;
        }

        [HttpGet("/api/documentConfig/{annual}")]
        public ActionResult GetDocumentConfigByAnnual(string annual)
        {

            // Here annual is a string, matching DocumentConfig.annual, while the tax routes bind
            // it as an int. A year with no rows gives 200 with an empty list.
            var item = _context.DocumentConfig.Where(s => s.annual == annual).ToList();

            return Ok(item);
        }

        [HttpPut("/api/documentConfig/{id}")]
        public IActionResult PutDocumentConfig([FromRoute] int id, [FromBody] DocumentConfig doc_config)
        {
           

            // The route id must match the body's lt_id, or the request fails with 400 before any
            // database access.
            if (id != doc_config.lt_id)
            {
                return BadRequest();
            }

            var doc = _context.DocumentConfig.FirstOrDefault(s => s.lt_id == id);
            if (doc != null)
            {
                // Only lt_val is copied from the body; its other fields are ignored.
                doc.lt_val = doc_config.lt_val;
            }
            else
            {
                return NotFound();
            }
        

            try
            {
                // doc was loaded with tracking, so this Update marks the entity modified before
                // SaveChanges writes it.
                _context.DocumentConfig.Update(doc);
                _context.SaveChanges();
            }
            catch (DbUpdateConcurrencyException)
            {
                // On a concurrency conflict, a row deleted in the meantime gives 404; any other
                // conflict is rethrown.
                if (!DocumentConfigExists(id))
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

        /// <summary>
        /// Used only by the concurrency handler in PutDocumentConfig.
        /// </summary>
        private bool DocumentConfigExists(int id)
        {
            return _context.DocumentConfig.Any(e => e.lt_id == id);
        }


        [HttpPost("/api/taxSetting/{taxType}/{annual}")]
        public ActionResult postTaxSetting([FromBody] TaxRate tx, [FromRoute] int annual, [FromRoute] int taxType)

        {
            // Only types 1 and 3 take the five-rate body; type 2 has its own endpoint,
            // postTaxSetting2, and any other value gets 400.
            if (taxType == 1 || taxType == 3)
            {
                using var transaction = _context.Database.BeginTransaction();
                // ToList gives a list, possibly empty, so the null check passes and the delete
                // runs on every call.
                var ex = _context.TaxSetting.Where(r => r.annual == annual && r.used_type == taxType).AsNoTracking().ToList();
                if (ex != null)
                {

                    // BulkDelete runs before BulkInsert, in one transaction with it: if the
                    // insert fails, the year keeps its old rates for this type.
                    _context.BulkDelete(ex);


                }
                // 세금설정 데이타 입력
                List<TaxSetting> taxList = new List<TaxSetting>();
                // Rows are added in field order, so after the read in getTaxSetting, position 0
                // holds rate1 and position 4 holds rate5.
                taxList.Add(new TaxSetting(annual, taxType, tx.rate1));
                taxList.Add(new TaxSetting(annual, taxType, tx.rate2));
                taxList.Add(new TaxSetting(annual, taxType, tx.rate3));
                taxList.Add(new TaxSetting(annual, taxType, tx.rate4));
                taxList.Add(new TaxSetting(annual, taxType, tx.rate5));
                _context.BulkInsert(taxList);
                // If an exception is thrown before this line, the using declaration disposes the
                // transaction uncommitted, so the delete is rolled back as well.
                transaction.Commit();

                return Ok();
            }
            else
                return BadRequest();

        }

        [HttpPost("/api/taxSetting2/{annual}")]
        public ActionResult postTaxSetting2([FromBody] TaxRate2 tx, [FromRoute] int annual)
        {

            // Same replace-in-transaction steps as postTaxSetting, with the type fixed at 2 and no
            // type check.
            using var transaction = _context.Database.BeginTransaction();
            var ex = _context.TaxSetting.Where(r => r.annual == annual && r.used_type == 2).AsNoTracking().ToList();
            if (ex != null)
            {

                _context.BulkDelete(ex);


            }
            // 세금설정 데이타 입력
            List<TaxSetting> taxList = new List<TaxSetting>();
            // Fifteen rows in field order. For example, rate21 is the fourth row added and is read
            // back as item[3].
            taxList.Add(new TaxSetting(annual, 2, tx.rate11));
            taxList.Add(new TaxSetting(annual, 2, tx.rate12));
            taxList.Add(new TaxSetting(annual, 2, tx.rate13));
            taxList.Add(new TaxSetting(annual, 2, tx.rate21));
            taxList.Add(new TaxSetting(annual, 2, tx.rate22));
            taxList.Add(new TaxSetting(annual, 2, tx.rate23));
            taxList.Add(new TaxSetting(annual, 2, tx.rate31));
            taxList.Add(new TaxSetting(annual, 2, tx.rate32));
            taxList.Add(new TaxSetting(annual, 2, tx.rate33));
            taxList.Add(new TaxSetting(annual, 2, tx.rate41));
            taxList.Add(new TaxSetting(annual, 2, tx.rate42));
            taxList.Add(new TaxSetting(annual, 2, tx.rate43));
            taxList.Add(new TaxSetting(annual, 2, tx.rate51));
            taxList.Add(new TaxSetting(annual, 2, tx.rate52));
            taxList.Add(new TaxSetting(annual, 2, tx.rate53));
            _context.BulkInsert(taxList);
            transaction.Commit();

            return Ok();

        }

        [HttpGet("/api/taxSetting/{taxType}/{annual}")]
        public ActionResult getTaxSetting([FromRoute] int annual, int taxType)
        {
            // Reads map list positions to rate fields, so the rows are read in the order they were
            // inserted in: the order of aid.
            if (taxType == 1)
            {
                var item = _context.TaxSetting.Where(r => r.annual == annual&&r.used_type==1).OrderBy(r => r.aid).AsNoTracking().ToList();
                // Each index assumes the full set written by the matching post endpoint. With no
                // rows the branch is skipped and the method returns 400.
                if (item.Count() > 0)
                {
                    TaxRate taxRate = new TaxRate();
                    taxRate.rate1 = item[0].rate;
                    taxRate.rate2 = item[1].rate;
                    taxRate.rate3 = item[2].rate;
                    taxRate.rate4 = item[3].rate;
                    taxRate.rate5 = item[4].rate;
                    return Ok(taxRate);
                }
            }
            if (taxType == 2)
            {
                // Same read as type 1, but fifteen rows map to TaxRate2.
                var item = _context.TaxSetting.Where(r => r.annual == annual && r.used_type == 2).OrderBy(r => r.aid).AsNoTracking().ToList();
                if (item.Count() > 0)
                {
                    TaxRate2 taxRate = new TaxRate2();
                    taxRate.rate11 = item[0].rate;
                    taxRate.rate12 = item[1].rate;
                    taxRate.rate13 = item[2].rate;
                    taxRate.rate21 = item[3].rate;
                    taxRate.rate22 = item[4].rate;
                    taxRate.rate23 = item[5].rate;
                    taxRate.rate31 = item[6].rate;
                    taxRate.rate32 = item[7].rate;
                    taxRate.rate33 = item[8].rate;
                    taxRate.rate41 = item[9].rate;
                    taxRate.rate42 = item[10].rate;
                    taxRate.rate43 = item[11].rate;
                    taxRate.rate51 = item[12].rate;
                    taxRate.rate52 = item[13].rate;
                    taxRate.rate53 = item[14].rate;
                    return Ok(taxRate);
                }
            }
            if (taxType == 3)
            {
                // Type 3 uses the five-field TaxRate, just as type 1 does.
                var item = _context.TaxSetting.Where(r => r.annual == annual && r.used_type == 3).OrderBy(r => r.aid).AsNoTracking().ToList();
                if (item.Count() > 0)
                {
                    TaxRate taxRate = new TaxRate();
                    taxRate.rate1 = item[0].rate;
                    taxRate.rate2 = item[1].rate;
                    taxRate.rate3 = item[2].rate;
                    taxRate.rate4 = item[3].rate;
                    taxRate.rate5 = item[4].rate;
                    return Ok(taxRate);
                }
            }
            // Reached for an unknown type or for a year and type with no stored rows.
            return BadRequest();

        }


    }

}
