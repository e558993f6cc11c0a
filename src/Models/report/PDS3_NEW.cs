/*
 * Maps one row of the pds3 table to a flat Entity Framework entity through data-annotation
 * attributes. It holds only properties, with no logic or validation, so every column and stored
 * figure is read and written exactly as it is kept.
 */
using LTax4.Models;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace LTax4.Models.report
{
    /// <summary>
    /// The attribute fixes the table name, so renaming the class leaves the mapping unchanged,
    /// while renaming a property changes the column it maps to.
    /// </summary>
    [Table("pds3")]
    public class PDS3_NEW
    {
        /// <summary>
        /// This is the primary key. By Entity Framework convention, an int key with no further
        /// configuration is generated by the database, so new rows normally leave it at zero.
        /// </summary>
        [Key]
        public int id { get; set; }
        /// <summary>
        /// Non-nullable int columns such as this one must hold a value in every row, because
        /// reading a NULL into an int property fails when the entity is loaded.
        /// </summary>
        public int lid { get; set; }
        public int luid { get; set; }
        public int bid { get; set; }
        public int buid { get; set; }
        public int l_owner_id { get; set; }
        public int b_owner_id { get; set; }
        public int no { get; set; }
        public int no_tmp { get; set; }
        public string org_name { get; set; }
        public string land_type { get; set; }
        public int l_type_id { get; set; }

        public string dn { get; set; }
        public string ln { get; set; }
        public string sn { get; set; }
        public string location { get; set; }
        public string rai { get; set; }
        public string yawn { get; set; }
        public string wa { get; set; }
        /// <summary>
        /// Nullable doubles like this one can stay unset, so code that sums or compares them must
        /// handle null rather than assume zero.
        /// </summary>
        public double? agri { get; set; }
        public double? living { get; set; }
        public double? other { get; set; }
        public double? wasteland { get; set; }
        public double? mixused { get; set; }
        public int? b_order { get; set; }
        public string address { get; set; }
        public string b_type { get; set; }
        public string b_mat { get; set; }
        public double? b_area { get; set; }
        public double? b_agri { get; set; }
        public double? b_living { get; set; }
        public double? b_other { get; set; }
        public double? b_waste { get; set; }
        public int? b_age { get; set; }
        public string remark { get; set; }
        public int l_first { get; set; }
        public int b_first { get; set; }
        public int pds_no { get; set; }
        public int flag { get; set; }
        public double? mix_ratio { get; set; }

        public int? lu_type { get; set; }
        public int? bu_type { get; set; }

        public int? flag_pds7 { get; set; }
        public double? price_per_wa { get; set; }
        public double? total_price { get; set; }
        public double? price_per_meter { get; set; }
        public double? b_price { get; set; }
        public int? depreciation_rate { get; set; }
        public double? depreciation_price { get; set; }
        public double? b_net_price { get; set; }
        public double? asset_price { get; set; }
        public double? reduce { get; set; }
        public double? net_asset_price { get; set; }


        public double? tax_rate { get; set; }
        public string tax_rate_text { get; set; }
        public double? total_tax { get; set; }
        public int? l_type { get; set; }
        public double? lu_area { get; set; }
        public double? net_price_by_ratio { get; set; }
        public int same_used { get; set; }
        public int annual { get; set; }
        public int? report_annual_pda { get; set; }
        public int? report_annual_pds { get; set; }
        public int notification_type { get; set; }
        public int? guild_owner_id { get; set; }
        public int? reduce_tax_code { get; set; }
        public double? reduce_tax_percent { get; set; }
        public double? reduce_tax { get; set; }
        /// <summary>
        /// The attribute still applies across the blank line, so owner_name is neither loaded nor
        /// saved and stays null until code assigns it.
        /// </summary>
        [NotMapped]

        public string owner_name { get; set; }

        /// <summary>
        /// This property is mapped again, since NotMapped covers only the property directly after
        /// it.
        /// </summary>
        public string parcel_code { get; set; }
    }
}
