/*
 * Read model over condo_owner_detail, giving the name parts and pop_id of one owner listed for a
 * cdr_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models {
    [Table("condo_owner_detail")]
    public class CondoOwnerView {
        public CondoOwnerView () { }

        /// <summary>
        /// line_no alone identifies each row.
        /// </summary>
        [Key]
        public int line_no { get; set; }
        public int cdr_id { get; set; }
        public string prefix { get; set; }
        public string fname { get; set; }
        public string lname { get; set; }
        public string pop_id { get; set; }
    }
}
