/*
 * Serves land-tax report endpoints for the authorized user, all read from the injected
 * DatabaseContext. They list unpriced parcels, parcels missing from the PDS3_NEW roll, taxed
 * parcels and owners, condo-form rows and parcels with no land-use record, and render one parcel's
 * survey form as a PDF. Most actions load rows with EF Core, then finish joins in memory with LINQ
 * to Objects after ToList or AsEnumerable. Joining a DbSet in memory enumerates that whole table
 * or view. Several actions replace each land's l_type with the value from LandHelper.getLandType
 * before returning it. The condo endpoint alone bypasses EF and runs raw SQL through Dapper on its
 * own MySQL connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using LTax4.Models;
using System.IO;
using LTax4.Helper;
using LTax4.reports;
using MySql.Data.MySqlClient;
using Microsoft.EntityFrameworkCore;
using LTax4.Models.assesment;
using LTax4.Models.report;
using DevExpress.XtraPrinting;
using LTax4.Models.Survey;
using AutoMapper;
using Newtonsoft.Json;
using Dapper;

namespace LTax4.Controllers
{
    /// <summary>
    /// Authorize makes every action here require an authenticated caller; each action carries its
    /// own full route, since the class has no route prefix.
    /// </summary>
    [Authorize]
    [ApiController]
    public class LandReportController : ControllerBase
    {
        /// <summary>
        /// Shared by every action; getOwnerInPDS4 also reads its connection string to open a
        /// separate MySqlConnection for Dapper.
        /// </summary>
        private readonly DatabaseContext _context;
        private General _general;
        private LandHelper _landHelper;
        private readonly IMapper _mapper;

        public LandReportController(DatabaseContext context, IMapper mapper)
        {
            _context = context;
            _general = new General();
            _landHelper = new LandHelper();
            _mapper = mapper;
        }

        [HttpGet("api/land/no_price/{annual}")]
        public ActionResult landNoPrice(int annual)
        {
            // All three filters apply together on the given year's Land rows; ToList yields an
            // empty list, not null, when nothing matches, and that empty list is returned with Ok.
            var lands = _context.Land.Where(b => b.annual == annual).Where(b => b.price == null).Where(x => !x.price.Equals("")).ToList();
            if (lands != null)
            {
                return Ok(lands);
            }
            else
            {
                return NotFound();
            }
        }

        /// <summary>
        /// Reports how many of a year's parcels are absent from that year's PDS3_NEW roll and lists
        /// them with their district name. For example, 100 parcels with 90 of their lids on the
        /// roll give total 100 and notin 10.
        /// </summary>
        [HttpGet("api/land/notInPDS3/{annual}")]
        public ActionResult landNotInPDS3(int annual)
        {
            var _landhelper = new LandHelper();
            var yearLands = _context.Land.AsNoTracking().Where(x => x.annual == annual).ToList();

            // Only roll rows with flag 0 count as present; a lid whose roll rows all carry another
            // flag is treated as missing.
            var lands = _context.PDS3_NEW.Where(x => x.annual == annual).Where(x => x.flag == 0).OrderBy(x => x.lid).Select(x => x.lid).ToList();

            // Contains here runs on the in-memory list of lids, so this filter runs in C#, not in
            // SQL.
            var notinlands = yearLands.Where(b => !lands.Contains(b.lid)).ToList();
            // yearLands was loaded AsNoTracking, so the replaced l_type reaches only the response
            // and is not picked up by the context's change tracking.
            notinlands.ForEach(b => b.l_type = _landhelper.getLandType(b.l_type));

            // This inner join drops parcels whose district has no Districts row from the listed
            // lands; notin counts every parcel missing from the roll, listed or not.
            var listedLands = notinlands.Join(_context.Districts, b => b.tambon_id, b => b.district_code, (b, c) => new // Join
            {
                b.lid,
                b.parcel_code,
                b.dn,
                b.sn,
                b.rw,
                b.ln,
                r = b.Rai,
                y = b.Ngan,
                w = b.Wah,
                b.l_type,
                DISTRICT_NAME = c.district
            });
            // listedLands is a deferred in-memory query; ToList runs the join.
            return Ok(new { total = yearLands.Count(), notin = notinlands.Count(), lands = listedLands.ToList() });
        }

        /// <summary>
        /// Builds a survey form for one parcel from its Land row, its line-1 owner and that owner's
        /// OwnerDetailsView row, and returns it as a PDF; a missing parcel also answers 404.
        /// </summary>
        [HttpGet("api/land/survey/{lid}")]
        public ActionResult getLandSurvey(int lid)
        {
            var genHelper = new General();
            var landHelper = new LandHelper();
            var land = _context.Land.AsNoTracking().Where(x => x.lid == lid).FirstOrDefault();
            if (land != null)
            {
                // Owner line 1 is taken as the owner shown on the form; a parcel with no line-1
                // owner, or an owner with no OwnerDetailsView row, has no form.
                var landOwner = _context.LandOwner.AsNoTracking().Where(x => x.lid == lid && x.line_no == 1).FirstOrDefault();
                if (landOwner == null)
                {
                    return NotFound();
                }

                var ownerdetail = _context.OwnerDetailsView.AsNoTracking().Where(x => x.owner_id == landOwner.owner_id).FirstOrDefault();
                if (ownerdetail == null)
                {
                    return NotFound();
                }

                var b = new SurveyLand();
                // The organisation name comes from General.getMunicipal, using the local General
                // instance rather than the field.
                b.org_name = genHelper.getMunicipal();

                // Prefix and first name are joined with no space and only the last name is spaced.
                // For example, prefix "P", fname "A" and lname "B" give "PA B"; a null part adds
                // nothing.
                b.owner_name = ownerdetail.prefix + ownerdetail.fname + " " + ownerdetail.lname;
                b.pop_id = ownerdetail.pop_id;
                b.address = ownerdetail.address;
                b.moo = ownerdetail.MooNumber;
                b.road = ownerdetail.RoadName;
                b.soi = ownerdetail.SoiName;
                b.tambon = ownerdetail.tambon_name;
                b.amphoe = ownerdetail.amphoe_name;
                b.province = ownerdetail.province_name;

                // The form shows the value getLandType returns for the stored l_type, not the raw
                // code.
                b.land_type = landHelper.getLandType(land.l_type);

                b.parcel_code = land.parcel_code;
                b.dn = land.dn;
                b.rw = land.rw;
                b.ln = land.ln;
                b.sn = land.sn;
                b.Rai = land.Rai;
                b.Ngan = land.Ngan;
                // Land's Wah value fills the form's Wa property.
                b.Wa = land.Wah;
                // The data source gets four rows: the filled record first, then three empty
                // SurveyLand objects, so the report is laid out with four records.
                var list = new List<SurveyLand>();
                list.Add(b);
                list.Add(new SurveyLand());
                list.Add(new SurveyLand());
                list.Add(new SurveyLand());

                // ReportSurveyLand is bound to the list and exported through DevExpress printing;
                // passing null to ExportToPdf uses the report's default PDF export options.
                ReportSurveyLand report = new ReportSurveyLand { DataSource = list };
                // The path is relative to the process working directory, and the Guid suffix gives
                // each request its own file, so concurrent exports do not overwrite each other.
                var path = "wwwroot/temp/testpdfpdf" + Guid.NewGuid().ToString();
                report.ExportToPdf(path + ".pdf", null);
                // The FileStream is handed to FileStreamResult, which disposes it after the
                // response is sent; the PDF file is deleted when it closes.
                return new FileStreamResult(new FileStream(path + ".pdf", FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.DeleteOnClose), "application/pdf");
            }
            else
            {
                return NotFound();
            }
        }

        /// <summary>
        /// Returns the year's PDS3_NEW rows with l_first == 1 whose lid has at least one row taxed
        /// at a rate above zero in that year.
        /// </summary>
        [HttpGet("api/land/inTax/{annual}")]
        public ActionResult getLandPDS3([FromRoute]int annual)
        {

            // pp holds each lid once, grouped in SQL from the year's taxed rows. For example, if
            // lid 5 has row A (l_first 1, tax_rate 0) and row B (l_first 0, tax_rate 10), lid 5 is
            // in pp, and row A is what the endpoint returns.
            var pp = _context.PDS3_NEW.Where(x => x.tax_rate > 0).Where(x => x.annual == annual).GroupBy(x => x.lid).Select(x => new
            {
                lid = x.Key
            }).ToList();

            // The outer PDS3_NEW rows are the year's too, narrowed to l_first == 1.
            var lands = _context.PDS3_NEW.Where(x => x.annual == annual).AsEnumerable().Join(pp, x => x.lid, x => x.lid, (c, d) => new // Join
            {
                c,
                d
            }).Where(x => x.c.l_first == 1).Select(x => x.c);
            // lands is a deferred query. The year's PDS3_NEW rows are read from the database only
            // when the response is serialized, while pp has already been materialized.
            return Ok(lands);
        }

        [HttpGet("api/land/OwnerinTax/{annual}")]
        public ActionResult getOwnerInPDS3([FromRoute]int annual)
        {
            // Gathers the owner ids of the year's taxed rows from both l_owner_id and b_owner_id.
            // Union removes duplicate ids in SQL before ToList. In memory, the ids are
            // inner-joined to OwnerDetailsView, which drops ids without a details row, then
            // left-joined to that owner's PA rows of the same year. An owner with no such PA row
            // appears once with pa null; one with two appears twice. Results are sorted by
            // owner_id, then fname.
            var resList = _context.PDS3_NEW.Where(x => x.tax_rate > 0).Where(x => x.annual == annual).Select(x => new { oid = x.l_owner_id }).Union(
                    _context.PDS3_NEW.Where(x => x.tax_rate > 0).Where(x => x.annual == annual).Select(x => new { oid = x.b_owner_id })
                    ).ToList().Join(_context.OwnerDetailsView, x => x.oid, x => x.owner_id, (c, d) => new // Join
                    {
                        c, d
                    }).GroupJoin(_context.PA, x => x.d.owner_id, x => x.owner_id, (c, d) => new // GroupJoin
                    {
                        key = c,
                        values = d
                    }).SelectMany(x => x.values.Where(p => p.annual == annual).DefaultIfEmpty(), (c, d) => new // Join
                    {
                        c, d
                    }).OrderBy(x => x.c.key.d.owner_id).ThenBy(x => x.c.key.d.fname).Select(x => new
                    {
                        owner = x.c.key.d,
                        pa = x.d
                    }).ToList();
            return Ok(resList);
        }


        /// <summary>
        /// Projects each taxed PDS3_NEW row of the year into condo-form columns using raw SQL, and
        /// returns the rows as Dapper dynamic objects.
        /// </summary>
        [HttpGet("api/condo/OwnerinTax/{annual}")]
        public ActionResult getOwnerInPDS4([FromRoute]int annual)
        {
            var connstr = _context.getConnectionString();
            // Dapper opens the closed connection for the query and closes it afterwards; the using
            // block disposes it when the action returns.
            using (IDbConnection db = new MySqlConnection(connstr))
            {
                // Subquery c maps each taxed roll row to the condo column names. Most of those
                // columns are constants or now(), and cond_id_code is left empty. The outer select
                // then fills cond_id_code from the Owner row of the parcel's line-1 LandOwner,
                // matched by parcel_code. The inner join drops parcels with no line-1 LandOwner,
                // and the left join leaves cond_id_code null when no Owner row matches. Several
                // roll rows or line-1 owners for one parcel give several result rows. If
                // item_configs has more than one row for an l_russ_code, the scalar subqueries
                // make MySQL raise an error.
                var sql = @"SELECT
                        c.l_amphur_iden,
                        c.l_tambon_iden,
                        c.l_provin_iden,
                        c.order_in_tam,
                        c.code_order_no,
                        c.fill_status,
                        -- c.cond_id_code,
                        ob.owner_id AS cond_id_code,
                        c.affair_oid,
                        c.sname,
                        c.`name`,
                        c.surname,
                        c.birth_no,
                        c.addr_no,
                        c.addr_village,
                        c.addr_alley,
                        c.addr_road,
                        c.addr_tambon,
                        c.addr_ampur,
                        c.addr_provin,
                        c.total_land_ne,
                        c.total_land_in,
                        c.total_land_sa,
                        c.total_land_ng,
                        c.total_land_jarit,
                        c.dim_long_n,
                        c.dim_width_n,
                        c.dim_long_m,
                        c.dim_width_m,
                        c.dim_long_t,
                        c.dim_width_t,
                        c.dim_long_w,
                        c.dim_width_w,
                        c.dim_long_j,
                        c.dim_width_j,
                        c.floor_num,
                        c.work_at,
                        c.liv_in,
                        c.cond_value,
                        c.cond_tax,
                        c.check_use,
                        c.cond_rate,
                        c.cond_model_no,
                        c.floor_level,
                        c.use_name,
                        c.`flag`,
                        c.`comment`,
                        c.cond_area,
                        c.bank_name,
                        c.bank_acc,
                        c.bank_oid,
                        c.build_date,
                        c.assessment_date,
                        c.land_ratio,
                        c.land_own,
                        c.build_cost_per_sqm,
                        c.sub_district_radio,
                        c.cado_locator_name,
                        c.cado_name,
                        c.cado_built_up_area,
                        c.cado_open_space_area,
                        c.cado_parking_area,
                        c.cado_green_house_area,
                        c.cado_value,
                        c.office_beat,
                        c.office_year,
                        c.special_beat,
                        c.special_year,
                        c.sub_dis_office_beat,
                        c.sub_dis_special_beat,
                        c.approve_date,
                        c.province_code,
                        c.amphur_code,
                        c.district_code,
                        c.capital_type,
                        c.price_method,
                        c.interform,
                        c.ratio,
                        c.save_area,
                        c.year_period,
                        c.front_appraisal,
                        c.firm_appraisal,
                        c.expert_id,
                        c.land_docno,
                        c.interpol_rate,
                        c.gmap_id,
                        c.appraisal_oldland,
                        c.appraisal_method,
                        c.maintain_rate,
                        c.group_price,
                        c.month_amount,
                        c.date_status,
                        c.date_start_assessment,
                        c.date_finish_assessment,
                        c.edit_status,
                        c.app_oid,
                        c.profit_rate,
                        c.band_rate,
                        c.non_exemption_others_type,
                        c.doc_no,
                        c.house_id,
                        c.long_old,
                        c.long_new,
                        c.width_old,
                        c.width_new,
                        c.remain_old,
                        c.remain_new,
                        c.layer_old,
                        c.layer_new,
                        c.type_old,
                        c.type_new,
                        c.buildyear_old,
                        c.buildyear_new,
                        c.fixrate_old,
                        c.fixrate_new,
                        c.exemption_old,
                        c.exemption_new,
                        c.exemption2_old,
                        c.exemption2_new,
                        c.abate_old,
                        c.abate_new,
                        c.abate2_old,
                        c.abate2_new,
                        c.locator
                        FROM (SELECT 
                        p.l_amp_code AS l_amphur_iden,
                        p.l_tam_code AS l_tambon_iden,
                        p.l_prov_code AS l_provin_iden,
                        1 AS order_in_tam,
                        CONCAT('00',p.parcel_code) AS code_order_no,
                        1 AS fill_status,
                        '' AS cond_id_code,
                        p.l_owneraffair_id AS affair_oid,
                        p.l_tiename AS sname,
                        p.l_fname AS `name`,
                        p.l_lname surname,
                        'None' birth_no,
                        p.l_add_on AS addr_no,
                        p.l_moo2 AS addr_village,
                        p.l_side AS addr_alley,
                        p.l_road AS addr_road,
                        p.l_tam_name AS addr_tambon,
                        p.l_amp_name AS addr_ampur,
                        p.l_prov_name AS addr_provin,
                        p.Al_enty AS total_land_ne,
                        p.Ai_enty AS total_land_in,
                        p.As_enty AS total_land_sa,
                        p.Aw_enty AS total_land_ng,
                        p.Awa_enty AS total_land_jarit,
                        0 AS dim_long_n,
                        0 AS dim_width_n,
                        0 AS dim_long_m,
                        0 dim_width_m,
                        0 AS dim_long_t,
                        0 AS dim_width_t,
                        0 AS dim_long_w,
                        0 AS dim_width_w,
                        0 AS dim_long_j,
                        0 AS dim_width_j,
                        1 AS floor_num,
                        '2596' AS work_at,
                        0 AS liv_in,
                        p.price AS cond_value,
                        p.tax_price AS cond_tax,
                        p.use_type check_use,
                        p.tax_rate AS cond_rate,
                        1 AS cond_model_no,
                        '1' floor_level,
                        'ว่างเปล่า' AS use_name,
                        1 AS `flag`,
                        'อื่นๆ' AS `comment`,
                        p.Ai_enty AS cond_area,
                        'None' bank_name,
                        'None' bank_acc,
                        'None' bank_oid,
                        now() build_date,
                        now() assessment_date,
                        p.l_enty land_ratio,
                        0 AS land_own,
                        0 AS build_cost_per_sqm,
                        0 AS sub_district_radio,
                        p.parcel_code AS cado_locator_name,
                        p.parcel_code AS cado_name,
                        0 AS cado_built_up_area,
                        0 AS cado_open_space_area,
                        0 AS cado_parking_area,
                        0 AS cado_green_house_area,
                        0 AS cado_value,
                        0 AS office_beat,
                        0 AS office_year,
                        0 AS special_beat,
                        0 AS special_year,
                        (SELECT item0 FROM item_configs i WHERE i.cme_no=p.l_russ_code) AS sub_dis_office_beat,
                        (SELECT item1 FROM item_configs i WHERE i.cme_no=p.l_russ_code) AS sub_dis_special_beat,
                        now() approve_date,
                        p.l_prov_code AS province_code,
                        p.l_amp_code AS amphur_code,
                        p.l_tam_code AS district_code,
                        1 AS capital_type,
                        1 AS price_method,

p.assessment_form AS interform,
0 AS ratio,
0 AS save_area,
0 AS year_period,

-- (SELECT JID FROM japans WHERE id = p.assessment_form) AS interform,
-- 0 AS ratio, -- (SELECT ratio FROM japans WHERE id = p.assessment_form) AS ratio,
-- 0 AS save_area, -- (SELECT r FROM japans WHERE id = p.assessment_form) AS save_area,
-- 0 AS year_period, -- (SELECT l FROM japans WHERE id = p.assessment_form) AS year_period,


                        p.campaign_appraisal AS front_appraisal,
                        0 AS firm_appraisal,
                        0 AS expert_id,
                        1 AS land_docno,
                        0 AS interpol_rate,
                        4 AS gmap_id,
                        0 AS appraisal_oldland,
                        0 AS appraisal_method,
                        0 AS maintain_rate,
                        0 AS group_price,
                        0 AS month_amount,
                        0 AS date_status,
                        now() date_start_assessment,
                        now() date_finish_assessment,
                        0 AS edit_status,
                        1 AS app_oid,
                        0 AS profit_rate,
                        2 AS band_rate,
                        0 AS non_exemption_others_type,
                        '1' AS doc_no,
                        1 AS house_id,
                        1 AS long_old,
                        1 AS long_new,
                        1 AS width_old,
                        1 AS width_new,
                        1 AS remain_old,
                        1 AS remain_new,
                        1 AS layer_old,
                        1 AS layer_new,
                        1 AS type_old,
                        1 AS type_new,
                        2 AS buildyear_old,
                        2 AS buildyear_new,
                        1 AS fixrate_old,
                        1 AS fixrate_new,
                        1 AS exemption_old,
                        1 AS exemption_new,
                        1 AS exemption2_old,
                        1 AS exemption2_new,
                        1 AS abate_old,
                        1 AS abate_new,
                        1 AS abate2_old,
                        1 AS abate2_new,
                        1 AS locator
                        FROM PDS3_NEW p
                        WHERE p.tax_rate > 0  AND p.annual = @annual
                        ) AS c
                        INNER JOIN LandOwner lo ON lo.parcel_code = c.cado_locator_name AND lo.line_no = 1
                        LEFT JOIN Owner ob ON ob.owner_id = lo.owner_id";
                // annual is bound to @annual through the anonymous object rather than spliced into
                // the SQL text; ToList buffers every row before the connection is disposed.
                var Conds = db.Query(sql, new { annual }).ToList();
                return Ok(Conds);
            }
        }

        /// <summary>
        /// Lists the year's parcels that have no Landused row, with district name, line-1 owner id
        /// and owner name.
        /// </summary>
        [HttpGet("api/land/listAllNoUsed/{annual}")]
        public ActionResult listAllLandNoUsed(int annual)
        {
            var _landhelper = new LandHelper();
            // The NOT EXISTS test runs in SQL, but every year's unused parcels are loaded, because
            // the annual filter comes after ToList and runs in memory. Districts and LandOwner are
            // left-joined in memory. A parcel with no owners stays, with owner_id 0. A parcel
            // whose owners have no line-1 row is dropped, and one with two line-1 owners appears
            // twice. DISTRICT_NAME is null when no Districts row matches.
            var landLs = _context.Land.AsNoTracking().Where(x => !_context.Landused.Any(t => t.lid == x.lid)).ToList()
                .GroupJoin(_context.Districts.AsNoTracking(), b => b.tambon_id, b => b.district_code, (b, c) => new { b, c })
                .SelectMany(x => x.c.DefaultIfEmpty(), (b, c) => new { b, c })
                .GroupJoin(_context.LandOwner.AsNoTracking(), b => b.b.b.lid, b => b.lid, (b, c) => new { b, c })
                .SelectMany(x => x.c.DefaultIfEmpty(), (b, c) => new { b, c })
                .Where(x => x.b.b.b.b.annual == annual)
                .Where(x => x.c == null || x.c.line_no == 1)
                .Select(b => new
                {
                    land = b.b.b.b.b,
                    owner_id = b.c?.owner_id ?? 0,
                    DISTRICT_NAME = b.b.b.c?.district
                }).ToList();
            // The anonymous objects hold references to the Land entities themselves, so this
            // replaces l_type on the returned lands.
            landLs.ForEach(x => x.land.l_type = _landhelper.getLandType(x.land.l_type));
            // Left-joins OwnerDetailsView in memory on owner_id, giving owner_name null when no
            // details row matches; the query is deferred until serialization, which is when the
            // view is read.
            var lands = landLs
                .GroupJoin(_context.OwnerDetailsView.AsNoTracking(), b => b.owner_id, b => b.owner_id, (b, c) => new { b, c })
                .SelectMany(x => x.c.DefaultIfEmpty(), (b, c) => new
                {
                    b.b.land,
                    b.b.DISTRICT_NAME,
                    owner_name = c != null ? c.prefix + c.fname + " " + c.lname : null
                });
            return Ok(lands);
        }
    }
}
