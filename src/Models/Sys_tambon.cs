/*
 * Maps sys_tambon rows keyed by the string tambon_id. Each row is tied to an amphoe through
 * amphoe_id, which completes the province to amphoe to tambon chain.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("sys_tambon")]
    public class Sys_tambon
    {
        public Sys_tambon()
        {
        }

        [Key]
        public string tambon_id { get; set; }
        public string tambon_name { get; set; }
        public string amphoe_id { get; set; }
        public string zipcode { get; set; }
        /// <summary>
        /// This create_at is nullable, unlike Signboard's, so rows with no creation time still
        /// load.
        /// </summary>
        public DateTime? create_at { get; set; }
    }
}
