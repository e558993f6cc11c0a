/*
 * Staged land parcel rows from the tmp_parcel table are carried into the Land, Owner and LandOwner
 * tables and then checked against them. importAll makes one Land for the current year per distinct
 * parcel number and bulk inserts them. It then links every staged row to an owner, found by person
 * ID or by name or else newly created. check joins the current year's unflagged lands back to the
 * staged rows by parcel number and marks duplicate, area and owner matches. All three steps use
 * the one DatabaseContext that each instance opens in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using LTax4.Helper;
using Z.BulkOperations;
using Z.EntityFramework.Extensions;
using LTax4;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Data;
using F23.StringSimilarity;

namespace LTax4.Models
{
    [Table("tmp_parcel")]
    public class DolParcel
    {
        /// <summary>
        /// Shared by every method of the instance, so an entity tracked by one method is the same
        /// one later methods see.
        /// </summary>
        DatabaseContext cxn;
        public DolParcel()
        {
            this.cxn = new DatabaseContext();
        }

        /// <summary>
        /// Replaced by a new General at the start of check, getOwner and importAll; importAll's
        /// owner query later reads the current year through it.
        /// </summary>
        General general;
        [Key]
        public int aid { get; set; }
        public String province { get; set; }
        public String amphur { get; set; }
        public String parcel_no { get; set; }
        public String utm_map1 { get; set; }
        public String utm_map2 { get; set; }
        public String utm_map3 { get; set; }
        public String utm_map4 { get; set; }
        public String rawang { get; set; }
        public String utm_scale { get; set; }
        public String land_no { get; set; }
        public String tambol { get; set; }
        public String survey_no { get; set; }
        /// <summary>
        /// Area values are kept as text; importAll copies rai and ngan as they are and stores wa
        /// plus subwa as one summed number.
        /// </summary>
        public String rai { get; set; }
        public String ngan { get; set; }
        public String wa { get; set; }
        public String subwa { get; set; }
        public String line_no { get; set; }
        public String pers_id { get; set; }
        public String title { get; set; }
        public String fname { get; set; }
        public String lname { get; set; }
        /// <summary>
        /// These three flags are only ever set to Chk.Yes by check; nothing here clears them.
        /// </summary>
        public String check_dup { get; set; }
        public String check_area { get; set; }
        public String check_owner { get; set; }
        public String own_no { get; set; }
        public String own_moo { get; set; }
        public String own_soi { get; set; }
        public String own_road { get; set; }
        public String own_village { get; set; }
        public String own_tambol { get; set; }
        public String own_amphur { get; set; }
        public String own_province { get; set; }
        public String own_tel { get; set; }

        /// <summary>
        /// Marks staged rows whose parcel number is already a current-year land with flag 0. For
        /// example, a staged rai "2", ngan "1", wa "30" and subwa "5" is marked as an area match
        /// only when the land holds Rai "2", Ngan "1" and Wah "35".
        /// </summary>
        public void check(){
            try
            {
                this.general = new General();
                int year = this.general.getCurrentYear();

                // Land.dn is stored encrypted, so the lands are read (and dn decrypted) before the
                // join with the staged parcel numbers.
                var query = from a in this.cxn.Land.ToList()
                            join b in this.cxn.DolParcel on a.dn equals b.parcel_no
                            where !string.IsNullOrEmpty(b.parcel_no)
                            where a.annual == year
                            where a.flag == 0
                            select new { a.lid, b.aid, b.parcel_no, a.parcel_code, a.dn, r = a.Rai, y = a.Ngan, w = a.Wah, b.rai, b.ngan, b.wa, b.subwa, b.fname };
                // The Land list was loaded once when the query was built, but Count and ToList
                // each run the join again over tmp_parcel.
                if (query.Count() > 0)
                {
                    foreach (var rs in query.ToList())
                    {
                        // The staged row is looked up again by key to get a tracked entity. A
                        // parcel number shared by several lands is processed once per land.
                        var rec = this.cxn.DolParcel.FirstOrDefault(p => p.aid == rs.aid);
                        // Reaching this line means the parcel number already exists among the
                        // year's lands.
                        rec.check_dup = Chk.Yes;
                        // Area matches only when rai and ngan are identical as text and wa is the
                        // text that importAll stores for the parcel's wa plus subwa.
                        double wa1 = 0.0, wa2 = 0.0;
                        double.TryParse(rs.wa, out wa1);
                        double.TryParse(rs.subwa, out wa2);
                        if (string.Equals(rs.r, rs.rai) && string.Equals(rs.y, rs.ngan) && string.Equals(rs.w, Convert.ToString(wa1 + wa2)))
                        {
                            rec.check_area = Chk.Yes;
                        }
                        var jw = new JaroWinkler();
                        var name = getOwner(rs.lid);
                        var name_dol = rs.fname;
                        // Jaro-Winkler compares only first names, and a score of 0.8 or more
                        // counts as the same owner. A parcel with no first name matches no owner.
                        var sc = name_dol == null ? 0 : jw.Similarity(name, name_dol);
                        if (sc >= 0.8)
                        {
                            rec.check_owner = Chk.Yes;
                        }
                        this.cxn.DolParcel.Update(rec);
                        // Changes are saved after each row rather than once at the end.
                        this.cxn.BulkSaveChanges();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private string getOwner(int lid)
        {
            string name = String.Empty;
            this.general = new General();
            var query = from p in this.cxn.LandOwner
                        where p.lid == lid
                        where p.line_no == 1
                        select new { p.owner_id };
            foreach (var rs in query)
            {
                name = this.general.getOwnerDetail(rs.owner_id).fname;
            }
            return name;
        }

        /// <summary>
        /// Has to run before check, since check only finds parcels that exist as Land rows with
        /// flag 0 for the current year.
        /// </summary>
        public void importAll()
        {
            // Saves any changes still pending in the context before the staged rows are read.
            this.cxn.SaveChanges();
            this.general = new General();
            int year = this.general.getCurrentYear();
            
            // Rows sharing a parcel number become one Land, built from the first row in the group.
            var data = this.cxn.DolParcel.GroupBy(p=>p.parcel_no).Select(p => new { key = p.Key, parcel = p.Select(x => x).FirstOrDefault() });
            var land = new List<Land>();
            // The first municipal row supplies the fallback tambon for parcels whose district
            // cannot be matched.
            var municipal = this.cxn.Municipal.FirstOrDefault();
            String amphoe_id = municipal.amphoe_id;
            // Districts are loaded once without tracking and searched in memory for both parcel
            // and owner-address lookups.
            List<Districts> districts = this.cxn.Districts.AsNoTracking().ToList();
            foreach (var rs in data)
            {
                var parcel = rs.parcel;
                var rec = new Land();
                // The parcel's district is the first district whose amphoe name contains the
                // parcel's amphur and whose name contains its tambol. If none matches, the
                // municipality's own tambon is used.
                var dis = districts.Where(d => d.amphoe.Contains(parcel.amphur) && d.district.Contains(parcel.tambol ?? string.Empty)).FirstOrDefault();
                if (dis != null)
                {
                    rec.tambon_id = dis.district_code;
                }
                else
                {
                    rec.tambon_id = municipal.tambon_id;
                }
                rec.annual = year;
                rec.dn = parcel.parcel_no;
                rec.l_type = "1";
                // The four UTM map parts are joined with no separator.
                rec.rw = parcel.utm_map1 + "" + parcel.utm_map2 + "" + parcel.utm_map3 + "" + parcel.utm_map4;
                rec.sc = parcel.utm_scale;
                rec.ln = parcel.land_no;
                rec.sn = parcel.survey_no;
                rec.Rai = parcel.rai;
                rec.Ngan = parcel.ngan;
                // Flag 0 is what both the owner query below and check filter on.
                rec.flag = 0;
                double wa1 = 0.0, wa2 = 0.0;
                double.TryParse(parcel.wa, out wa1);
                double.TryParse(parcel.subwa, out wa2);
                // Unparsable or missing values count as 0, so wa "30" with an empty subwa gives
                // "30", and wa "30" with subwa "5" gives "35".
                rec.Wah = Convert.ToString(wa1 + wa2);
                land.Add(rec);

            }
            // The timeout is removed and rows go in batches of 1000, with the database generating
            // the identity values.
            this.cxn.BulkInsert(land, (op) =>
            {
                op.BulkCopyTimeout = 0;
                op.BatchSize = 1000;
                op.InsertKeepIdentity = false;
            });

            //owner
            var query = this.cxn.Land.Where(p => p.annual == this.general.getCurrentYear() && p.l_type == "1" && p.flag == 0);
            // The join runs in memory against every staged row, so a parcel with several staged
            // owner rows yields one pass per owner. Lands of the same type, year and number from
            // earlier imports also match.
            var landParcels = query.Select(p => new { p.lid, p.dn }).AsNoTracking().ToList().Join(this.cxn.DolParcel,
                            a => a.dn,
                            b => b.parcel_no,
                            (a, b) => new { a, b }).ToList();
            foreach(var f in landParcels)
            {
                int owner_id = 0;
                // An owner ID of 0 after these lookups means no existing owner was found.
                if (f.b.pers_id != null && f.b.pers_id != String.Empty)
                {
                    var owner = this.general.getOwnerByPersonID(f.b.pers_id);
                    if(owner != null){
                        owner_id = owner.owner_id;
                    }
                }
                else
                {
                    var owner = this.general.getOwnerByName(f.b.title, f.b.fname, f.b.lname);
                    if (owner != null)
                    {
                        owner_id = owner.owner_id;
                    }
                }
                // Address codes are resolved from the top level down. The amphoe must belong to
                // the province found and the tambon to the amphoe found, so an unmatched province
                // leaves both lower levels empty.
                if (owner_id == 0)
                {
                    string owner_pro = string.Empty;
                    string owner_amp = string.Empty;
                    string owner_tam = string.Empty;
                    if (!string.IsNullOrEmpty(f.b.own_province))
                    {
                        try
                        {
                            // A district row with a null name makes Contains throw
                            // NullReferenceException, which is caught here and leaves the code
                            // empty.
                            var pro = districts.Where(p => p.province.Contains(f.b.own_province)).FirstOrDefault();
                            if (pro != null)
                            {
                                owner_pro = pro.province_code;
                            }
                        }
                        catch (NullReferenceException ex)
                        {
                        }
                    }
                    if (!string.IsNullOrEmpty(f.b.own_amphur))
                    {
                        try
                        {
                            var amaphur = districts.Where(p => p.amphoe.Contains(f.b.own_amphur) && p.province_code == owner_pro).FirstOrDefault();
                            if (amaphur != null)
                            {
                                owner_amp = amaphur.amphoe_code;
                            }
                        }
                        catch (NullReferenceException ex)
                        {
                        }

                    }
                    if (!string.IsNullOrEmpty(f.b.own_tambol))
                    {
                        try
                        {
                            // Only the district code is selected, so a missing match gives null
                            // and owner_tam stays empty.
                            var tam = districts.Where(p => p.district.Contains(f.b.own_tambol) && p.amphoe_code == (owner_amp==null? string.Empty : owner_amp)).Select(p => p.district_code).FirstOrDefault();
                            if (tam != null)
                            {
                                owner_tam = tam;
                            }
                        }
                        catch (NullReferenceException ex)
                        {
                        }

                    }

                    // insertOwner saves at once, so the new owner's ID is available for the link.
                    var owner = this.insertOwner(f.b.title, f.b.fname, f.b.lname, f.b.pers_id, owner_pro, owner_amp, owner_tam, f.b.own_moo, f.b.own_road, f.b.own_no, f.b.own_village, f.b.own_soi, f.b.own_tel);
                    if (owner != null)
                    {
                        owner_id = owner.owner_id;
                    }                                   
                }                                                                        
                var link = new { lid = f.a.lid, owner_id = owner_id, line_no = f.b.line_no };

                LandOwner landOwner = new LandOwner();
                landOwner.lid = link.lid;
                landOwner.owner_id = link.owner_id;
                int line_no = 0;
                // A missing or non-numeric line number becomes 0.
                int.TryParse(link.line_no, out line_no);
                landOwner.line_no = line_no;
                // A land–owner pair is linked only once, and each new link is saved at once so
                // later rows in the loop see it.
                var existingLink = this.cxn.LandOwner.Where(p => p.lid == landOwner.lid && p.owner_id == landOwner.owner_id).FirstOrDefault();
                if (existingLink == null)
                {
                    this.cxn.LandOwner.Add(landOwner);
                    this.cxn.SaveChanges();
                }
            }                        
        }

        /// <summary>
        /// Returns the lid of the first land whose dn equals the parcel number, or 0 when there is
        /// none.
        /// </summary>
        private int getLidByParcelNo(string parcel_no){
            var query = this.cxn.Land.Where(p => p.dn.Equals(parcel_no)).Select(p => new{p.lid});
            foreach (var rs in query)
            {
                return rs.lid;
            }
            return 0;
        }

        /// <summary>
        /// Creates a person owner (o_type 1) whose codept4 is built from the first and last name,
        /// saves it, and returns the entity with its generated owner_id.
        /// </summary>
        private Owner insertOwner(string prename, string fname, string lname,string pid, string province, string amphoe, string tambon
                              , string moo, string road, string home_no, string village, string soi, string telephone)
        {
            var owner = new Owner();
            var codept4 = General.genCodePt4(1, fname, lname);
            owner.o_type = 1;
            owner.prefix = prename;
            owner.fname = fname;
            owner.lname = lname;
            owner.pop_id = pid;
            owner.codept4 = codept4;
            owner.address = home_no;
            owner.moo = moo;
            owner.soi = soi;
            owner.road = road;
            owner.province_id = province;
            owner.amphoe_id = amphoe;
            owner.tambon_id = tambon;
            owner.telephone = telephone;
            this.cxn.Owner.Add(owner);
            this.cxn.BulkSaveChanges();
            return owner;
        }
    }
}
