/*
 * Maps sys_province rows keyed by a string province_id. Sys_amphoe rows refer to this key through
 * their own province_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("sys_province")]
    public class Sys_province
    {
        public Sys_province()
        {
        }

        [Key]
        public string province_id { get; set; }
        public string province_name { get; set; }
    }
}
