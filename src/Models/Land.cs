/*
 * Maps the land table to Land and prices a land-use record from the parcel's stored per-wah price.
 * Land.createLu reads the parent Land row, multiplies that price by the use area, fills the price
 * fields of the given Landused and adds it to a new DatabaseContext. LandModel groups one Land
 * with its owners, uses, buildings and signs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LTax4.Helper;

namespace LTax4.Models
{
    // เพิ่ม Annotation เพื่อรองรับ database annotation, ORM automapping
    [Table("land")]
    public class Land
    {
        [Key]
        public int lid { get; set; }
        public int? annual { get; set; }
        /// <summary>
        /// The validator needs the whole value to match: two digits, one uppercase letter, two
        /// digits, then at least one non-space character, so "12A34-5" passes and "12A34" fails; a
        /// null value is not checked.
        /// </summary>
        [RegularExpression(@"^([0-9]{2}?[A-Z]{1}[0-9]{2})\S+",ErrorMessage ="ERROR PARCEL FORMAT")]
        public string parcel_code { get; set; }
        public string l_type { get; set; }
        public string dn { get; set; }
        public string ln { get; set; }
        public string sn { get; set; }
        public string rw { get; set; }
        public string lb { get; set; }
        public string sc { get; set; }
        public string lp { get; set; }
        public string moo { get; set; }
        public string community { get; set; }
        public string soi { get; set; }
        public string road { get; set; }
        public string tambon_id { get; set; }
        /// <summary>
        /// These three properties are renamed to the short column names r, y and w stored in the
        /// table.
        /// </summary>
        [Column("r")]
        public string Rai { get; set; }
        [Column("y")]
        public string Ngan { get; set; }
        [Column("w")]
        public string Wah { get; set; }
        public double? total_wa { get; set; }
        /// <summary>
        /// The owner's name and address that the land tax list (PDS1) shows beside the parcel.
        /// </summary>
        [NotMapped]
        public string full_name { get; set; }
        [NotMapped]
        public string address { get; set; }
        public string price { get; set; }
        public double? total_price { get; set; }
        public int? used_type { get; set; }
        public string notes { get; set; }
        public int? uid { get; set; }
        public int? flag { get; set; }
        public int assesment_status { get; set; }
        public DateTime? create_at { get; set; }
        public DateTime? modify_at { get; set; }
        public int old_lid { get; set; }

        /// <summary>
        /// Needs lu.lid to name an existing Land row; the same lu object is changed and returned.
        /// </summary>
        public Landused createLu(Landused lu) {
            DatabaseContext db = new DatabaseContext();
            LandHelper lh = new LandHelper();

            double pwa = Convert.ToDouble(db.Land.Find(lu.lid).price);
            double total_wa = lh.convertAreaToWa(lu.u_r, lu.u_y, lu.u_w);
            // For example, an area of 100 wah at a price of 250 gives a total_price of 25000.
            double total_price = total_wa * pwa;

            lu.price_per_wa = pwa;
            lu.total_wa = total_wa;
            lu.total_price = total_price;

            // The record is added to a DatabaseContext created inside this method, separate from
            // any context the caller holds.
            db.Landused.Add(lu);

            return lu;
        }
    }

    /// <summary>
    /// A view model that assembles one parcel with its related lists; nothing here fills it.
    /// </summary>
    public class LandModel
    {
        public Land land { get; set; }
        public List<LandOwnerModel> landOwner { get; set; }
        public List<LandusedModel> landused { get; set; }
        public List<BuildingList> buildings { get; set; }
        public List<SignList> signboards { get; set; }
    }
}
