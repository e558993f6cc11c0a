/*
 * Maps title_code rows keyed by ot_id. Each row holds a title_name together with a type_cat value
 * and a t_index value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("title_code")]
    public class Title_code
    {
        public Title_code()
        {
        }

        [Key]
        public int ot_id { get; set; }
        public int type_cat { get; set; }
        public string title_name { get; set; }
        public int t_index { get; set; }
    }
}
