/*
 * Holds an owner's identity, address parts and counts of holdings by kind as plain properties. It
 * declares no table or key attribute. Three Column attributes give MooNumber, SoiName and RoadName
 * the column names moo, soi and road.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    public class OwnerDetail
    {
        public OwnerDetail()
        {

        }
        public int owner_id { get; set; }
        public int owner_type { get; set; }
        public string pop_id { get; set; }
        public string name { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string long_address { get; set; }
        public string address { get; set; }
        [Column("moo")]
        public string MooNumber { get; set; }
        [Column("soi")]
        public string SoiName { get; set; }
        [Column("road")]
        public string RoadName { get; set; }
        public string tambon_id { get; set; }
        public string amphoe_id { get; set; }
        public string province_id { get; set; }
        public string codept4 { get; set; }
        /// <summary>
        /// The five no_ counts are non-nullable ints, so a new instance holds 0 in each until it is
        /// set.
        /// </summary>
        public int no_land { get; set; }
        public int no_building { get; set; }
        public int no_signboard { get; set; }
        public int no_license { get; set; }
        public int no_condo { get; set; }
        public string zipcode { get; set; }
    }
}
