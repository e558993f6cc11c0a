/*
 * Maps rows of owner_details, keyed by owner_id, with one object per owner. Each holds name parts
 * and an assembled name, address parts with tambon, amphoe and province given as names, and
 * notification fields.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("owner_details")]
    public class OwnerDetailsView
    {

        public OwnerDetailsView()
        {

        }

        [Key]
        public int owner_id { get; set; }
        public int o_type { get; set; }
        public string prefix { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        /// <summary>
        /// Prefix, first name, a space and last name.
        /// </summary>
        public string name { get; set; }
        public int notification_type { get; set; }
        /// <summary>
        /// This is nullable, so an owner without a guild owner id holds null here rather than 0.
        /// </summary>
        public int? guild_owner_id { get; set; }
        public string codept4 { get; set; }
        public string address { get; set; }
        /// <summary>
        /// Column attributes map these three properties to the moo, soi and road columns.
        /// </summary>
        [Column("moo")]
        public string MooNumber { get; set; }
        [Column("soi")]
        public string SoiName { get; set; }
        [Column("road")]
        public string RoadName { get; set; }        
        public string tambon_name { get; set; }
        public string amphoe_name { get; set; }
        public string province_name { get; set; }
        public string zip_code { get; set; }
        public string pop_id { get; set; }

    }
}
