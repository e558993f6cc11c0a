/*
 * Holds one staged land-office title row from tmp_ns3a, plus two routines that use a
 * DatabaseContext opened by the constructor and shared by every method. importAll turns each
 * staged row whose line_no equals Chk.Yes into a current-year Land record with flag 0. It then
 * finds or creates its Owner and links the two with a LandOwner row. check then compares DolParcel
 * rows against current-year, flag-0 Land records, which include the ones importAll created. It
 * sets the duplicate, area and owner flags on each matching parcel. The helper field gen is
 * created anew inside each method that uses it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Z.EntityFramework.Extensions;

namespace LTax4.Models
{
    /// <summary>
    /// db and gen are fields, not properties, so EF Core's conventions leave them out of the
    /// tmp_ns3a column mapping.
    /// </summary>
    [Table("tmp_ns3a")]
    public class DolNS3A
    {
        DatabaseContext db;
        LTax4.Helper.General gen;

        /// <summary>
        /// This is the only constructor, so EF Core also runs it for each row it loads from
        /// tmp_ns3a, and every loaded entity opens its own context.
        /// </summary>
        public DolNS3A()
        {
            db = new DatabaseContext();        
        }


        [Key]
        public int aid  {get;set;}  
        public string province  {get;set;}  
        public string amphur  {get;set;}  
        public string tambol  {get;set;}  
        public string airmapname  {get;set;}  
        /// <summary>
        /// Copied unchanged into Land.dn by importAll, which is the value checkDuplicate joins
        /// against DolParcel.parcel_no.
        /// </summary>
        public string ns3a_no  {get;set;}  
        /// <summary>
        /// importAll joins the two air-map parts with a hyphen into Land.rw, so "A" and "B" become
        /// "A-B".
        /// </summary>
        public string utm_airmap1  {get;set;}  
        public string utm_airmap2  {get;set;}  
        public string land_no  {get;set;}  
        public string utm_scale  {get;set;}  
        /// <summary>
        /// rai and ngan are copied to Land as text, while wa and subwa are parsed and summed; for
        /// example, "12" and "0.5" store Wah as "12.5".
        /// </summary>
        public string rai  {get;set;}  
        public string ngan  {get;set;}  
        public string wa  {get;set;}  
        public string subwa  {get;set;}    
        /// <summary>
        /// Used twice by importAll: only rows whose text equals Chk.Yes are imported, and the same
        /// text parsed as an int becomes LandOwner.line_no, with 0 if it does not parse.
        /// </summary>
        public string line_no  {get;set;}          
        /// <summary>
        /// When present, the owner is looked up by this id alone, with no fallback to the name; if
        /// the lookup finds nobody, a new owner is created.
        /// </summary>
        public string pers_id  {get;set;}  
        public string title  {get;set;}  
        public string fname  {get;set;}  
        public string lname  {get;set;}  
        public string own_no  {get;set;}  
        public string own_moo  {get;set;}  
        public string own_soi  {get;set;}  
        public string own_road  {get;set;}  
        public string own_village  {get;set;}  
        public string own_tambol {get;set;}  
        public string own_amphur {get;set;}  
        public string own_province {get;set;}  
        public string own_tel {get;set;}         
        /// <summary>
        /// importAll and checkDuplicate never set these flags on this class; checkDuplicate sets
        /// the same-named flags on DolParcel rows.
        /// </summary>
        public string check_dup { get; set; }
        public string check_area { get; set; }
        public string check_owner { get; set; }

        public void check()
        {
            checkDuplicate();
        }

        private void checkDuplicate()
        {

            // Only Land rows whose annual equals this helper-supplied year take part in the
            // comparison.
            gen = new LTax4.Helper.General();
            int thisYear = gen.getCurrentYear();

            // Compares land-office parcels with this year's register plots (flag 0) that have the
            // same document number. A parcel that matches several plots is handled once per match.
            // Its flags are only ever set, never cleared. Land.dn is stored encrypted, so the
            // plots are read (and dn decrypted) before the join.
            var data = from a in db.Land.ToList()
                       join b in db.DolParcel on a.dn equals b.parcel_no
                       where !String.IsNullOrEmpty(b.parcel_no)
                       && a.annual == thisYear
                       && a.flag == 0
                       select new {
                           // The parcel key, used below to load the tracked DolParcel entity that
                           // receives the flags.
                           id = b.aid,
                           dn = b.parcel_no,
                           dupcode = a.parcel_code,
                           dn2 = a.dn,
                           r = a.Rai,
                           y = a.Ngan,
                           w = a.Wah,

                           rai = b.rai,
                           ngan = b.ngan,
                           wa = b.wa,
                           subwa = b.subwa,

                           owner_name = b.fname,
                           lid = a.lid

                       };

            // The matches are materialised first, because the loop body queries and saves through
            // the same context.
            foreach (var c in data.ToList())
            {


                // The parcel came from the joined table, so lookup by its key is expected to find
                // it.
                var dolp = db.DolParcel.Where(o => o.aid == c.id).FirstOrDefault();
                dolp.check_dup = Chk.Yes;

                // The area matches only when the stored text of rai, ngan and wa is identical for
                // all three units, so "05" and "5" count as different; wa is compared as the
                // import stores it, wa plus subwa.
                double wa = 0, swa = 0;
                // Unparsable or empty text gives 0. For example, register Rai "2", Ngan "1", Wah
                // "30.5" matches parcel rai "2", ngan "1", wa "30", subwa "0.5".
                double.TryParse(c.wa, out wa);
                double.TryParse(c.subwa, out swa);
                if(string.Equals(c.r, c.rai) && string.Equals(c.y, c.ngan) && string.Equals(c.w, (wa + swa).ToString())){
                    //area
                    dolp.check_area = Chk.Yes;
                }
                // Returns the register's line-1 owner first name, or an empty string when no such
                // owner exists.
                var land_owner_name = getOwnerName(c.lid);
                
                // The match uses Jaro-Winkler similarity at 0.8 or above, so small spelling
                // differences still count. Only first names are compared: the parcel's fname
                // against the fname of the register's line-1 owner. When that owner is not found,
                // the empty string is compared; a parcel with no first name matches no owner.
                if (c.owner_name != null && new F23.StringSimilarity.JaroWinkler().Similarity(land_owner_name, c.owner_name) >= 0.8)
                {
                    dolp.check_owner = Chk.Yes;
                }

                // Update marks every property of the parcel as modified, not just the flags set
                // above.
                db.DolParcel.Update(dolp);

                // Saving happens once per match, so if one save fails, the earlier parcels keep
                // their flags.
                db.BulkSaveChanges();

            }

        }

        /// <summary>
        /// If several line-1 owners exist for the plot, the loop overwrites o each time and the
        /// last one's first name is returned.
        /// </summary>
        private string getOwnerName(int lid)
        {
            string o = string.Empty;

            gen = new LTax4.Helper.General();

            var owners = db.LandOwner.Where(lo => lo.lid == lid).Where(lo => lo.line_no == 1);

            foreach (var r in from a in owners
                              select new 
                              {
                                  owner_id = a.owner_id
                              })
            {
                o = gen.getOwnerDetail(r.owner_id).fname;
            }

            return o;
        }

        /// <summary>
        /// Each qualifying staged row always yields a new Land record, so running this twice
        /// creates the records again.
        /// </summary>
        public void importAll()
        {
            Land rs_land;

            gen = new LTax4.Helper.General();

            int thisYear = gen.getCurrentYear();

            var exist_ns3a = db.DolNS3A.Where(o => o.line_no == Chk.Yes).ToList();
            
            // The first Municipal row provides the fallback tambon when a row's tambol code is not
            // in Districts.
            var muni = db.Municipal.FirstOrDefault();
            String defaultamp = muni.amphoe_id;

            // Districts is loaded once without tracking and then searched in memory for every row
            // and owner address.
            var addr = db.Districts.AsNoTracking().ToList();
            foreach (var ns3a in exist_ns3a)
            {


                rs_land = new Land();

                var district = addr.Where(o => o.district_code == ns3a.tambol).FirstOrDefault();
                if (district != null)
                {
                    rs_land.tambon_id = district.district_code;
                }
                else
                {
                    rs_land.tambon_id = muni.tambon_id;
                }

                rs_land.annual = thisYear;

                //Land
                rs_land.dn = ns3a.ns3a_no;
                // Every imported record gets land type "1".
                rs_land.l_type ="1";
                rs_land.rw = ns3a.utm_airmap1 + "-" + ns3a.utm_airmap2;
                rs_land.ln = ns3a.land_no;
                rs_land.sc = ns3a.utm_scale;

                rs_land.Rai = ns3a.rai;
                rs_land.Ngan = ns3a.ngan;
                // flag 0 together with annual set to this year makes the new record one that
                // checkDuplicate will compare.
                rs_land.flag = 0;


                double wa = 0, swa = 0;
                double.TryParse(ns3a.wa, out wa);
                double.TryParse(ns3a.subwa, out swa);

                rs_land.Wah = (wa + swa).ToString();

                db.Land.Add(rs_land);
                // Saved right away so that rs_land.lid carries the saved row's key when the
                // LandOwner link is built below.
                db.SaveChanges();

                //Owner info

                int owner_id = 0;
                // An id that is null or empty sends the lookup to title, first and last name
                // instead.
                if(ns3a.pers_id != null && ns3a.pers_id != string.Empty){

                    var pid_owner = gen.getOwnerByPersonID(ns3a.pers_id);

                    if(pid_owner != null){
                         owner_id = pid_owner.owner_id;
                    }

                }else{

                    //get by name        

                    var name_owner = gen.getOwnerByName(ns3a.title,ns3a.fname,ns3a.lname);
                    if(name_owner != null){
                        owner_id = name_owner.owner_id;
                    }

                }

                //owner
                if(owner_id == 0){
                    //create

                    //district
                    string own_province = string.Empty,own_amphur = string.Empty, own_district = string.Empty;  

                    // FirstOrDefault returns null for an unknown province code, and reading
                    // province_code then throws. The exception is printed and own_province stays
                    // empty.
                    if(ns3a.own_province != null){
                        try{
                            own_province = addr.Where(o => o.province_code == ns3a.own_province).FirstOrDefault().province_code;
                        }catch(Exception e){
                            Console.WriteLine(e);
                        }
                    }

                    // Unknown amphur or tambol codes are tested for null instead, so the stored
                    // code stays empty without an exception.
                    if(ns3a.own_amphur != null){
                        try{
                            var district_own = addr.Where(o => o.amphoe_code == ns3a.own_amphur).FirstOrDefault();
                            if(district_own != null){
                                own_amphur = district_own.amphoe_code;
                            }
                        }catch(Exception){

                        }
                    }

                    if(ns3a.own_tambol != null){
                        try{
                            var district_own = addr.Where(o => o.district_code == ns3a.own_tambol).FirstOrDefault();
                            if(district_own != null){
                                own_district = district_own.district_code;
                            }                            
                        }catch(Exception){

                        }

                    }                      


                    // The new owner gets only the address codes found in Districts; the house
                    // number, moo, soi, village, road and phone are passed through as given.
                    var owner = addOwner(
                            ns3a.title
                            ,ns3a.fname
                            ,ns3a.lname
                            ,ns3a.pers_id
                            ,own_province
                            ,own_amphur
                            ,own_district
                            ,ns3a.own_no
                            ,ns3a.own_moo
                            ,ns3a.own_soi
                            ,ns3a.own_village
                            ,ns3a.own_road
                            ,ns3a.own_tel
                        );

                    if(owner != null){
                        owner_id = owner.owner_id;
                    }

                }

                
                //Create LandOwner

                var landOwner = new LandOwner();            
                landOwner.lid = rs_land.lid;
                landOwner.owner_id = owner_id;

                int line_no = 0;
                // Non-numeric text such as an empty string leaves line_no at 0.
                int.TryParse(ns3a.line_no,out line_no);
                landOwner.line_no = line_no;

                //check
                var lo_check = db.LandOwner
                                .Where(o => o.lid == landOwner.lid && o.owner_id == landOwner.owner_id)
                                .FirstOrDefault();
                // The link is added only when no LandOwner row already pairs this lid with this
                // owner_id.
                if (lo_check == null)
                {
                    db.LandOwner.Add(landOwner);
                    db.SaveChanges();
                }

            }
        }


        //Owner
          private Owner addOwner
                   (string Title
                     ,string FirstName
                     ,string LastName
                     ,string ID
                     ,string Province
                     ,string Amphur
                     ,string Sub_district
                     ,string HouseNo   
                     ,string Moo
                     ,string Soi
                     ,string Village
                     ,string Road
                     ,string Telephone)
        {
                // Creates an owner of o_type 1 with a codept4 built by the helper from the names.
                // It is saved before returning, and the caller then reads owner_id from it.
                Owner owner = new Owner();

                String codept4 = Helper.General.genCodePt4(1,FirstName,LastName);

                owner.o_type = 1;
                owner.prefix = Title;
                owner.fname = FirstName;
                owner.lname = LastName;
                owner.pop_id = ID;
                owner.codept4 = codept4;
                owner.address = HouseNo;
                owner.moo = Moo;
                owner.soi = Soi;
                owner.road = Road;
                owner.province_id = Province;
                owner.amphoe_id = Amphur;
                owner.tambon_id = Sub_district;
                owner.telephone = Telephone;

                db.Owner.Add(owner);
                db.BulkSaveChanges();

                return owner;
        }
    }
}
