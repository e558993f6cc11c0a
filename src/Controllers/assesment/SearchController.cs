/*
 * Serves two authenticated POST endpoints that read assessment data through an injected EF Core
 * DatabaseContext, the only state the controller shares between its methods. The searchAsset
 * endpoint uses search_type to pick one of five filters over OwnerAsset joined with
 * OwnerDetailsView, always for the requested annual and assesment_status 0. For each match it
 * loads the Land or CondoRoom record by ParcelId and fills a SearchProp. The search endpoint lists
 * every Assessment of a year with the owner's name and a formatted date. A private helper builds
 * similar rows from Building and Owner, keyed by a numeric propTypeId.
 */
using ProxyKit;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Security.Claims;
using System.Linq;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Cors;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.VisualBasic;

using LTax4.Models;
using LTax4.Models.assesment;

namespace LTax4.Controllers.assesment
{
    /// <summary>
    /// Every action here requires an authenticated user, and ApiController makes the
    /// attribute-routed actions bind the JSON request body into the model.
    /// </summary>
    [Authorize]
    [ApiController]
    public class SearchController : ControllerBase
    {
        /// <summary>
        /// The request-scoped context that every query and Find call below goes through, so
        /// entities loaded by one call are visible to later Find calls in the same request.
        /// </summary>
        private readonly DatabaseContext _context;   
        public SearchController(DatabaseContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Joins Building to Owner on oid and turns each pair into a SearchProp with the same fixed
        /// label; propTypeId picks the filter column and txt is the value it is compared with.
        /// </summary>
        private List<SearchProp> SearchProperty(int propTypeId, string txt)
        {
            List<SearchProp> li = new List<SearchProp>();
            // Type 1 matches Building.ref_lid against txt parsed as an int: a non-numeric txt
            // throws FormatException, and a null txt converts to 0, so it matches ref_lid 0.
            if(propTypeId == 1)
            {
                var query = from b in _context.Building
                            join o in _context.Owner on b.oid equals o.owner_id
                            where b.ref_lid.Equals(Convert.ToInt32(txt))
                            select new { b, o };
                // The query runs lazily here and yields one row per building and owner pair, so an
                // owner with three buildings appears three times.
                foreach(var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.prop_type = "บ้านเดี่ยว";
                    spo.prop_number = item.b.address;
                    // A null all_area becomes 0, so the area reads "0" rather than empty.
                    spo.area = item.b.all_area.GetValueOrDefault().ToString();
                    // Unlike the endpoint below, no space follows the prefix: prefix "Mr.", fname
                    // "A" and lname "B" give "Mr.A B".
                    spo.owner_name = item.o.prefix + item.o.fname + " " + item.o.lname;
                    spo.owner_id = item.o.owner_id;
                    li.Add(spo);
                }
            }else if(propTypeId == 2)
            {
                // Type 2 parses txt the same way but matches the building's owner id, returning
                // every building of that owner.
                var query = from b in _context.Building
                            join o in _context.Owner on b.oid equals o.owner_id
                            where b.oid.Equals(Convert.ToInt32(txt))
                            select new { b, o };
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.prop_type = "บ้านเดี่ยว";
                    spo.prop_number = item.b.address;
                    spo.area = item.b.all_area.GetValueOrDefault().ToString();
                    spo.owner_name = item.o.prefix + item.o.fname + " " + item.o.lname;
                    spo.owner_id = item.o.owner_id;
                    li.Add(spo);
                }
            }else if(propTypeId == 3)
            {
                // Type 3 compares the owner's pop_id with txt as a string, so no parsing happens
                // and an exact match is needed.
                var query = from b in _context.Building
                            join o in _context.Owner on b.oid equals o.owner_id
                            where o.pop_id.Equals(txt)
                            select new { b, o };
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.prop_type = "บ้านเดี่ยว";
                    spo.prop_number = item.b.address;
                    spo.area = item.b.all_area.GetValueOrDefault().ToString();
                    spo.owner_name = item.o.prefix + item.o.fname + " " + item.o.lname;
                    spo.owner_id = item.o.owner_id;
                    li.Add(spo);
                }
            }
            // Any propTypeId other than 1, 2 or 3 returns an empty list, not an error.
            return li;
        }
        /// <summary>
        /// Request body for both endpoints: search_type selects the filter, text is the value
        /// searched for, and annual restricts rows to one year; an annual missing from the JSON
        /// stays 0.
        /// </summary>
        public class SearchAssesmentModel
        {
            public string search_type { set; get; }
            public string text { set; get; }
            public int annual { set; get; }
        }
        /// <summary>
        /// One result row; area is "Rai-Ngan-Wah" for land records and the plain total_area for
        /// condo rooms.
        /// </summary>
        public class SearchProp
        {
            public string prop_type { set; get; }
            public string prop_number { set; get; }
            /// <summary>
            /// Set only for land-based rows (asset types 1 and 2); condo rows leave it null.
            /// </summary>
            public string SerialNumber { set; get; }
            public string area { set; get; }
            public string owner_name { set; get; }
            public string owner_type { set; get; }
            public int owner_id { set; get; }
        }
        /// <summary>
        /// Returns one SearchProp per unassessed OwnerAsset of the year that matches the chosen
        /// filter.
        /// </summary>
        [HttpPost]
        [Route("api/assesment/searchAsset")]
        public ActionResult searchProperty([FromBody]SearchAssesmentModel model)
        {
            List<SearchProp> li = new List<SearchProp>();

            // string.Equals is ordinal and case-sensitive, so "Pid" matches no branch; a
            // search_type matching none of the five names returns an empty list.
            if (model.search_type.Equals("ref_lid"))
            {
                // ref_lid compares text with DisplayName and also requires asset_type 1, so only
                // the first block of the loop below can run for these rows.
                var query = (from oa in _context.OwnerAsset
                            join o in _context.OwnerDetailsView on oa.owner_id equals o.owner_id
                            where oa.annual == model.annual &&
                            oa.assesment_status == 0 && oa.DisplayName == model.text && oa.asset_type == 1
                            select new { Id = oa, o.fname, o.lname, o.prefix }).AsNoTracking().ToList();
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.owner_id = item.Id.owner_id;
                    // asset_type decides where the details come from; a value other than 1, 2 or 3
                    // still adds a row, but with only owner_id set.
                    if (item.Id.asset_type==1)
                    {
                        spo.prop_type = "ที่ดินเปล่า";
                        // Find returns an entity already tracked by this context or else queries
                        // by primary key, so each asset costs at most one extra query.
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        // Three parts joined with dashes: Rai 2, Ngan 1 and Wah 50 give "2-1-50".
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        // Parts are space-separated: prefix "Mr.", fname "A" and lname "B" give
                        // "Mr. A B".
                        spo.owner_name = item.prefix +" "+ item.fname +" "+ item.lname;
                    }
                    if (item.Id.asset_type == 2)
                    {
                        // Type 2 also reads its parcel from Land, so it differs from type 1 only
                        // in its label.
                        spo.prop_type = "บ้านเดี่ยว";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 3)
                    {
                        spo.prop_type = "ห้องชุด";
                        // Type 3 looks ParcelId up in CondoRoom instead of Land, so here the id
                        // refers to a condo room.
                        LTax4.Models.Cd_room cdRoom = _context.CondoRoom.Find(item.Id.ParcelId);
                        spo.prop_number = cdRoom.address;
                        spo.area = cdRoom.total_area.ToString();
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    // The row is added whatever asset_type held, so the result has exactly one
                    // entry per matched OwnerAsset.
                    li.Add(spo);
                }
            }else if (model.search_type.Equals("pid"))
            {
                // pid matches the asset's parcel_code exactly and, unlike ref_lid, accepts every
                // asset type.
                var query = (from oa in _context.OwnerAsset
                            join o in _context.OwnerDetailsView on oa.owner_id equals o.owner_id
                            where oa.annual == model.annual &&
                            oa.assesment_status == 0 && oa.parcel_code.Equals(model.text)
                            select new { Id = oa, o.fname, o.lname, o.prefix }).AsNoTracking().ToList();
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.owner_id = item.Id.owner_id;
                    if (item.Id.asset_type == 1)
                    {
                        spo.prop_type = "ที่ดินเปล่า";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 2)
                    {
                        spo.prop_type = "บ้านเดี่ยว";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 3)
                    {
                        spo.prop_type = "ห้องชุด";
                        LTax4.Models.Cd_room cdRoom = _context.CondoRoom.Find(item.Id.ParcelId);
                        spo.prop_number = cdRoom.address;
                        spo.area = cdRoom.total_area.ToString();
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    li.Add(spo);
                }
            }else if (model.search_type.Equals("first"))
            {
                // first is a substring search on the owner's first name, so text "an" matches any
                // fname containing "an", and one owner can return many assets.
                var query = (from oa in _context.OwnerAsset
                            join o in _context.OwnerDetailsView on oa.owner_id equals o.owner_id
                            where oa.annual == model.annual &&
                            oa.assesment_status == 0 && o.fname.Contains(model.text)
                            select new { Id = oa, o.fname, o.lname, o.prefix }).AsNoTracking().ToList();
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.owner_id = item.Id.owner_id;
                    if (item.Id.asset_type == 1)
                    {
                        spo.prop_type = "ที่ดินเปล่า";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 2)
                    {
                        spo.prop_type = "บ้านเดี่ยว";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 3)
                    {
                        spo.prop_type = "ห้องชุด";
                        LTax4.Models.Cd_room cdRoom = _context.CondoRoom.Find(item.Id.ParcelId);
                        spo.prop_number = cdRoom.address;
                        spo.area = cdRoom.total_area.ToString();
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    li.Add(spo);
                }
            }else if (model.search_type.Equals("pop_id"))
            {
                // pop_id needs the owner's pop_id to equal text exactly.
                var query = (from oa in _context.OwnerAsset
                            join o in _context.OwnerDetailsView on oa.owner_id equals o.owner_id
                            where oa.annual == model.annual &&
                            oa.assesment_status == 0 && o.pop_id == model.text
                            select new { Id = oa, o.fname, o.lname, o.prefix }).AsNoTracking().ToList();
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.owner_id = item.Id.owner_id;
                    if (item.Id.asset_type == 1)
                    {
                        spo.prop_type = "ที่ดินเปล่า";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 2)
                    {
                        spo.prop_type = "บ้านเดี่ยว";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 3)
                    {
                        spo.prop_type = "ห้องชุด";
                        LTax4.Models.Cd_room cdRoom = _context.CondoRoom.Find(item.Id.ParcelId);
                        spo.prop_number = cdRoom.address;
                        spo.area = cdRoom.total_area.ToString();
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    li.Add(spo);
                }
            }else if (model.search_type.Equals("owner_id"))
            {
                // The owner id is compared as a string, so text "7" matches owner 7 but "007" or "
                // 7" matches nothing.
                var query = (from oa in _context.OwnerAsset
                            join o in _context.OwnerDetailsView on oa.owner_id equals o.owner_id
                            where oa.annual == model.annual &&
                            oa.assesment_status == 0 && oa.owner_id.ToString() == model.text
                            select new { Id = oa, o.fname, o.lname, o.prefix }).AsNoTracking().ToList();
                foreach (var item in query)
                {
                    SearchProp spo = new SearchProp();
                    spo.owner_id = item.Id.owner_id;
                    if (item.Id.asset_type == 1)
                    {
                        spo.prop_type = "ที่ดินเปล่า";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 2)
                    {
                        spo.prop_type = "บ้านเดี่ยว";
                        LTax4.Models.Land land = _context.Land.Find(item.Id.ParcelId);
                        spo.prop_number = land.dn;
                        spo.SerialNumber = land.sn;
                        spo.area = land.Rai + "-" + land.Ngan + "-" + land.Wah;
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    if (item.Id.asset_type == 3)
                    {
                        spo.prop_type = "ห้องชุด";
                        LTax4.Models.Cd_room cdRoom = _context.CondoRoom.Find(item.Id.ParcelId);
                        spo.prop_number = cdRoom.address;
                        spo.area = cdRoom.total_area.ToString();
                        spo.owner_name = item.prefix + " " + item.fname + " " + item.lname;
                    }
                    li.Add(spo);
                }
            }
            // Answers 200 with a JSON array, empty when nothing matched.
            return Ok(li);
        }
        /// <summary>
        /// Lists the assessments of one year; search_type and text in the body are ignored here,
        /// and only annual filters.
        /// </summary>
        [HttpPost]
        [Route("api/assesment/search")]
        public ActionResult assesmentSearch([FromBody]SearchAssesmentModel model)
        {
            List<object> li = new List<object>();
            // Joining OwnerDetailsView keeps only assessments whose owner_id has a matching owner
            // row; all statuses are returned.
            var query = from a in _context.Assessment
                        join o in _context.OwnerDetailsView on a.owner_id equals o.owner_id
                        where a.annual == model.annual
                        select new { c = a, o };
            // Rows stream from the database during this loop; no other query runs inside it, so
            // nothing needs to be materialised first.
            foreach (var item in query)
            {
                // Builds an anonymous object whose property names become the JSON keys; DocumentId
                // and UserId rename as_id and uid, and as_date is rendered as two-digit day,
                // two-digit month and four-digit year separated by slashes.
                var o = new { DocumentId = item.c.as_id, item.c.owner_id, item.c.refNo, as_date = Convert.ToDateTime(item.c.as_date).ToString("dd/MM/yyyy"), 
                    UserId = item.c.uid, item.c.as_status, item.c.totalPrice, item.c.totalTax, item.c.reduceTax, item.c.netTax, 
                    item.c.remark, owner_name = item.o.prefix + " " + item.o.fname + " " + item.o.lname };
                li.Add(o);
            }
            // Every assessment of the year is returned in one response, with no paging.
            return Ok(li);
        }
    }
}
