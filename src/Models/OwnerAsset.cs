/*
 * Maps one row of the owner_assets table to an object tied to an owner and an annual. The key is a
 * string rather than a number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace LTax4.Models
{
    [Table("owner_assets")]
    public class OwnerAsset
    {

        public OwnerAsset()
        {

        }

        [Key]
        public string id { get; set; }
        public int owner_id { get; set; }
        public int annual { get; set; }
        /// <summary>
        /// Column attributes store ParcelId, DisplayName and MooNumber in the columns pid, dn and
        /// moo.
        /// </summary>
        [Column("pid")]
        public int ParcelId { get; set; }
        public int asset_type { get; set; }
        public int assesment_status { get; set; }
        public string parcel_code { get; set; }
        [Column("dn")]
        public string DisplayName { get; set; }
        [Column("moo")]
        public string MooNumber { get; set; }
        public string b_address { get; set; }


    }

}
