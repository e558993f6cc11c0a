/*
 * Stages land-document rows from tmp_ns3 and turns them into Land, Owner and LandOwner records,
 * and separately flags staged DolParcel rows that match this year's Land records. importAll reads
 * the head rows and creates one Land per row. It then finds the owner by person id or by name, or
 * creates one through createOwnerPt4, and links owner and land. check runs check_parcel, which
 * joins Land with DolParcel on document number and sets check_dup, check_area and check_owner to
 * "T", using getOwnerName for the name comparison. Both paths share the context made in the
 * constructor and save after each record, not once at the end.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using LTax4.Helper;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using System.Data;
using F23.StringSimilarity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace LTax4.Models
{
    /// <summary>
    /// Each instance maps one row of tmp_ns3, keyed by the aid column exposed as ParcelId; the area
    /// columns rai, ngan, wa and subwa stay text and are only parsed to numbers during import.
    /// </summary>
    [Table("tmp_ns3")]
    public class DolNS3
    {
        /// <summary>
        /// Created in the constructor and shared by every method, so all reads and saves of one
        /// instance go through the same context and its change tracker.
        /// </summary>
        private DatabaseContext context;
        /// <summary>
        /// Reassigned to a new General at the start of check_parcel, getOwnerName and importAll, so
        /// each of these methods works with its own instance.
        /// </summary>
        General gen;

        [Key]
        [Column("aid")]
        public int ParcelId { get; set; }
        public string province { get; set; }
        public string amphur { get; set; }
        public string tambol { get; set; }
        public string moo { get; set; }
        public string ns3_no { get; set; }
        public string book { get; set; }
        public string page { get; set; }
        public string rai { get; set; }
        public string ngan { get; set; }
        public string wa { get; set; }
        public string subwa { get; set; }

        public string line_no { get; set; }
        public string pers_id { get; set; }
        public string title { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string own_no { get; set; }
        public string own_moo { get; set; }
        public string own_soi { get; set; }
        public string own_road { get; set; }
        public string own_village { get; set; }
        public string own_tambol { get; set; }
        public string own_amphur { get; set; }
        public string own_province { get; set; }
        public string own_tel { get; set; }

        /// <summary>
        /// These three flags are not written by the methods here; check_parcel sets the fields of
        /// the same names on DolParcel.
        /// </summary>
        public string check_dup { get; set; }
        public string check_area { get; set; }
        public string check_owner { get; set; }

        public DolNS3()
        {
            this.context = new DatabaseContext();
        }

        /// <summary>
        /// Only Land rows of the current year with flag 0, as importAll creates them, take part in
        /// the check.
        /// </summary>
        public void check()
        {
            check_parcel();
        }

        private void check_parcel()
        {
            gen = new General();

            int year = gen.getCurrentYear();

            // Land.dn is stored encrypted, so the lands are read (and dn decrypted) before the
            // join with the staged parcel numbers.
            var land = this.context.Land.ToList();
            var parcel = this.context.DolParcel;

            // Each pair joins a Land with a staged parcel whose parcel_no equals the decrypted dn;
            // a land matching several parcels, or the reverse, yields one pair per combination.
            var matches = from a in land
                              join b in parcel on a.dn equals b.parcel_no
                              select new
                              {
                                  a,
                                  b
                              };

            var withParcelNo = from a in matches
                               where !string.IsNullOrEmpty(a.b.parcel_no)
                               select a;
            // Lands whose annual differs from the year given by getCurrentYear are left out.
            var inYear = from a in withParcelNo
                               where a.a.annual == year
                               select a;
            var unflagged = from a in inYear
                              where a.a.flag == 0
                              select a;

            var result = from a in unflagged
                         select new
                         {
                             // LandRai, LandNgan and LandWah carry the Land record's Rai, Ngan and Wah
                             // so they can be compared with the parcel's rai, ngan and wa.
                             ParcelId = a.b.aid,
                             a.b.parcel_no,
                             a.a.parcel_code,
                             DocumentNumber = a.a.dn,
                             LandRai = a.a.Rai,
                             LandNgan = a.a.Ngan,
                             LandWah = a.a.Wah,
                             Rai = a.b.rai,
                             Ngan = a.b.ngan,
                             Wa = a.b.wa,
                             SubWa = a.b.subwa,
                             a.b.fname,
                             LandId = a.a.lid
                         };
            // Each match is handled on its own: the parcel is reloaded by aid, its flags are set
            // and saved before the next one. A flag is only ever set to "T" and never cleared, so
            // a value from an earlier run, or from another land matching the same parcel, stays.
            foreach (var item in result.ToList())
            {
                DolParcel dp = this.context.DolParcel.FirstOrDefault(x => x.aid == item.ParcelId);
                // Any match on document number among this year's unflagged lands sets this flag.
                dp.check_dup = "T";
                // This is an exact string comparison, so "1" and "01", or "25" and "25.0", count
                // as different areas; wa is compared as the import stores it, wa plus subwa.
                double wa = 0, swa = 0;
                // A value that does not parse leaves 0, so for wa "20" and subwa "5" the land's
                // Wah must be "25", and for wa "20" with an empty subwa it must be "20".
                double.TryParse(item.Wa, out wa);
                double.TryParse(item.SubWa, out swa);
                if (string.Equals(item.LandRai, item.Rai) && string.Equals(item.LandNgan, item.Ngan) && string.Equals(item.LandWah, (wa + swa).ToString()))
                {
                    dp.check_area = "T";
                }

                JaroWinkler jw = new JaroWinkler();
                // The land's owner name comes from its line-1 LandOwner entry, and only first
                // names are compared, not last names.
                string ownerName = getOwnerName(item.LandId);
                string parcelName = item.fname;

                var sim = parcelName == null ? 0 : jw.Similarity(ownerName, parcelName);
                // Similarity runs from 0 to 1, and 0.8 or more counts as the same owner. A parcel
                // whose land has no line-1 owner is compared against an empty name, and a parcel
                // with no first name matches no owner.
                if (sim >= 0.8)
                {
                    dp.check_owner = "T";
                }

                // The save runs inside the loop, so parcels already processed keep their flags if
                // a later item fails.
                this.context.DolParcel.Update(dp);

                this.context.BulkSaveChanges();
            }
        }
        private string getOwnerName(int lid)
        {
            string res = string.Empty;

            gen = new General();

            var land_owner = from a in this.context.LandOwner
                             where a.lid == lid
                             select a;

            var first_line = from a in land_owner
                              where a.line_no == 1
                              select a;

            foreach (var item in first_line.Select(x => new
            {
                x.owner_id
            }))
            {
                res = gen.getOwnerDetail(item.owner_id).fname;
            }

            return res;
        }

        /// <summary>
        /// Imports only the staged rows whose line_no is "หัว", one Land per row, each stamped with
        /// the current year and flag 0 so that check_parcel will pick it up.
        /// </summary>
        public void importAll()
        {
            gen = new General();

            int year = gen.getCurrentYear();

            var doc = from a in context.DolNS3
                      where a.line_no == "หัว"
                      select a;

            // The first Municipal row supplies the fallback tambon for lands whose tambol code is
            // not found among the districts.
            var municipal = context.Municipal.FirstOrDefault();

            var Armphoe = municipal.amphoe_id;

            // Districts are loaded once without tracking and searched in memory for every row.
            var districts = context.Districts.AsNoTracking().ToList();

            foreach (var item in doc.ToList())
            {
                var L = new Land();

                // The staged tambol must equal district_code exactly; a code missing from the
                // table falls back to municipal.tambon_id.
                var distct = districts.Where(x => (x.district_code == item.tambol)).FirstOrDefault();

                if (distct != null)
                {
                    L.tambon_id = distct.district_code;
                }
                else
                {
                    L.tambon_id = municipal.tambon_id;
                }

                L.annual = year;

                L.dn = item.ns3_no;
                L.l_type = "ต";
                L.lp = item.page;
                L.moo = item.moo;
                L.ln = item.book;
                L.Rai = item.rai;
                L.Ngan = item.ngan;
                L.flag = 0;

                double wa = 0;
                double swa = 0;
                double.TryParse(item.wa, out wa);
                double.TryParse(item.subwa, out swa);

                // Land keeps wa and subwa as one total, the same form check_parcel compares
                // against.
                L.Wah = (wa + swa).ToString();

                context.Land.Add(L);
                // The Land is saved before the owner lookup, so that L.lid, read below for the
                // link, comes from the saved row.
                context.BulkSaveChanges();

                int ownr = 0;
                // A non-empty person id decides the search alone: if no owner has that id, no name
                // search is tried and a new owner is created.
                if (item.pers_id != null && item.pers_id != string.Empty)
                {
                    //search by id card
                    var o = gen.getOwnerByPersonID(item.pers_id);
                    if (o != null)
                    {
                        ownr = o.owner_id;
                    }
                }
                else
                {
                    //search by fname + lname
                    var o = gen.getOwnerByName(item.title, item.fname, item.lname);

                    if (o != null)
                    {
                        ownr = o.owner_id;
                    }
                }
                // ownr still 0 means neither search found an owner.
                if (ownr == 0)
                {
                    // create new owner

                    var own_province_id = string.Empty;
                    var own_amphoe_id = string.Empty;

                    string own_tambon_code = string.Empty;

                    if (!string.IsNullOrEmpty(item.own_province))
                    {
                        try
                        {
                            // The first district in list order whose province name contains the
                            // staged text gives the code; with no match FirstOrDefault returns
                            // null, the property access throws, and the catch logs it and leaves
                            // the id empty.
                            own_province_id = districts.Where(x => (x.province.Contains(item.own_province))).FirstOrDefault().province_code;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }

                    if (!string.IsNullOrEmpty(item.own_amphur))
                    {
                        try
                        {
                            // Here and for the tambon, a missing match is checked for null, so the
                            // id just stays empty.
                            var ownAm = districts.Where(x => (x.amphoe.Contains(item.own_amphur))).FirstOrDefault();

                            if (ownAm != null)
                            {
                                own_amphoe_id = ownAm.amphoe_code;
                            }

                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }

                    if (!string.IsNullOrEmpty(item.own_tambol))
                    {
                        try
                        {
                            var ownTm = districts.Where(x => (x.district.Contains(item.own_tambol))).Select(x => x.district_code)
                            .FirstOrDefault();

                            if(ownTm != null)
                            {
                                own_tambon_code = ownTm;
                            }
                            
                        }
                        catch (Exception e)
                        {
                            
                            Console.WriteLine(e);
                        }
                    }

                    // Any address part that was not resolved is passed as an empty string.
                    var own = createOwnerPt4(item.title, item.fname, item.lname, item.pers_id, own_province_id,
                        own_amphoe_id, own_tambon_code, item.own_no,
                        item.own_moo, item.own_soi, item.own_village, item.own_road, item.own_tel
                        );

                    if (own != null)
                    {
                        ownr = own.owner_id;
                    }
                }

                var lo = new LandOwner();
                lo.lid = L.lid;
                lo.owner_id = ownr;
                // The head row ("หัว") is the first owner line, so a non-numeric line_no becomes 1.
                if (!int.TryParse(item.line_no, out int ln)) ln = 1;
                lo.line_no = ln;

                // A land that already lists this owner gets no second link, whatever the line
                // number.
                var existing = from a in this.context.LandOwner
                          where (a.lid == lo.lid && a.owner_id == lo.owner_id)
                          select a;

                if (existing.FirstOrDefault() == null)
                {
                    context.LandOwner.Add(lo);
                    context.SaveChanges();
                }
            }
        }

        //create new owner
        private Owner createOwnerPt4(string prefix, string fname, string lname, string pid,
            string province_id, string amphoe_id, string tambon_id, string no, string moo,
            string soi, string village, string road, string telephone)
        {
            var owner = new Owner();

            // The code stored as codept4 is built by General.genCodePt4 from 1 and the first and
            // last names.
            string codept = General.genCodePt4(1, fname, lname);

            owner.o_type = 1; //บุคคลธรรมดา
            owner.prefix = prefix;
            owner.fname = fname;
            owner.lname = lname;
            owner.pop_id = pid;
            owner.codept4 = codept;
            owner.address = no;
            owner.moo = moo;
            owner.soi = soi;
            owner.road = road;
            owner.province_id = province_id;
            owner.amphoe_id = amphoe_id;
            owner.tambon_id = tambon_id;
            owner.telephone = telephone;

            context.Owner.Add(owner);
            // Saved at once so the caller can read owner_id for the land link.
            context.BulkSaveChanges();

            return owner;
        }
    }
}
