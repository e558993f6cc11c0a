/*
 * Maps the municipal table: each row holds one municipality's name, code, address parts, location
 * ids and contact numbers, keyed by mid. The province, amphoe and tambon ids are strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    // เพิ่ม Annotation เพื่อรองรับ database annotation, ORM automapping
    [Table("municipal")]
    public class Municipal
    {
        [Key]
        public int mid { get; set; }
        public string m_name { get; set; }
        public string m_code { get; set; }
        public string m_address { get; set; }
        public string m_moo { get; set; }
        public string m_road { get; set; }
        public string m_soi { get; set; }
        public string province_id { get; set; }
        public string amphoe_id { get; set; }
        public string tambon_id { get; set; }
        public string m_zipcode { get; set; }
        public string m_fax { get; set; }
        public string m_phone { get; set; }
    }
}
