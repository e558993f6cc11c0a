/*
 * Maps the landused table, one row per use of a Land parcel keyed by lid, with its area parts and
 * price fields. LandusedModel is a flat, mostly string display row carrying a use's area, user and
 * computed asset prices.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("landused")]
    public class Landused
    {                
        [Key]
        public int luid {get;set;}
        public int lid {get;set;}
        public int? lu_type {get;set;}
        public string u_r {get;set;}
        public string u_y {get;set;}
        public string u_w {get;set;}
        public int? owner_used {get;set;}
        public string used_by {get;set;}
        public string agri_type {get;set;}
        public string agri_other {get;set;}
        public string lu_notes {get;set;}
        public int? sub_lu_type {get;set;}

        /// <summary>
        /// Land.createLu fills these three from the area parts and the parent land's per-wah price.
        /// </summary>
        public double? total_wa {get;set;}
        public double? price_per_wa {get;set;}
        public double? total_price {get; set;}
        public int? annual {get;set;}
        public int? old_luid {get;set;}
        public int special_type {get;set;}
    }

    /// <summary>
    /// The area and use type are strings here, already formatted for display rather than stored
    /// values.
    /// </summary>
    public class LandusedModel
    {
        public int index {get;set;}
        public int luid {get;set;}
        public string lu_type {get;set;}
        public string u_r {get;set;}
        public string u_y {get;set;}
        public string u_w {get;set;}
        public string who_used {get;set;}
        public string area {get;set;}
        public string notes {get;set;}
        /// <summary>
        /// Prices and the rate are non-nullable, so an unset value shows as 0.
        /// </summary>
        public double land_asset_price {get;set;}
        public double b_asset_price {get; set;}
        public double netall_tax_prices {get;set;}
        public double rate {get;set;}
    }
}
