/*
 * Maps sys_amphoe rows keyed by the string amphoe_id. Each row links to a province through
 * province_id, which matches the key of Sys_province.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("sys_amphoe")]
    public class Sys_amphoe
    {
        public Sys_amphoe()
        {
        }

        /// <summary>
        /// The key is a string, so ids keep any leading zeros.
        /// </summary>
        [Key]
        public string amphoe_id { get; set; }
        public string amphoe_name { get; set; }
        public string province_id { get; set; }
    }
}
