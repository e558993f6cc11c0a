/*
 * Maps the owner table, one row per tax owner with identity, name, address, contact and audit
 * fields, keyed by owner_id. The province, amphoe and tambon ids are stored as strings, and both
 * timestamps are nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    // เพิ่ม Annotation เพื่อรองรับ database annotation, ORM automapping
    [Table("owner")]
    public class Owner
    {
        public Owner()
        {
        }
        [Key]
        public int owner_id { get; set; }
        public string pop_id { get; set; }
        public int o_type { get; set; }
        public string prefix { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string codept4 { get; set; }
        public string address { get; set; }
        public string moo { get; set; }
        public string soi { get; set; }
        public string road { get; set; }
        public string tambon_id { get; set; }
        public string amphoe_id { get; set; }
        public string province_id { get; set; }
        public string zip_code { get; set; }
        public string telephone { get; set; }
        public string fax { get; set; }
        public string mobile { get; set; }
        public string email { get; set; }
        public DateTime? create_at { get; set; }
        public DateTime? modify_at { get; set; }
        public int uid { get; set; }
        /// <summary>
        /// Nullable, unlike uid, so an owner can be stored without a guild owner.
        /// </summary>
        public int? guild_owner_id { get; set; }
        
    }
}
