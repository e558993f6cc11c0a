/*
 * Entity Framework Core entity for the pa_pds_list table; each row links paid and pds_id and
 * stores numeric tax, rate and reduction figures beside their text forms.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
namespace LTax4.Models.assesment {
    [Table("pa_pds_list")]
    public class PA_PDS_LIST
    {
        [Key]
        public int id { get; set; }
        public int paid { get; set; }
        public int pds_id { get; set; }
        public int asset_type { get; set; }
        public double netTax { get; set; }
        public double reduceTax { get; set; }
        public int reduceTaxCode { get; set; }
        public string reduce_text { get; set; } 
        public double tax_rate { get; set; }
        public string tax_rate_text { get; set; } 
        public string reduceTaxPercent { get; set; } 
        public double totalTax { get; set; }
        public double usageReduce { get; set; }
        /// <summary>
        /// NotMapped keeps land_first out of the table, so it is 0 after every load unless code
        /// sets it.
        /// </summary>
        [NotMapped]
        public int land_first { get; set; }
        public int asset_group {get;set;}
    }
}
