/*
 * Links a cdr_id to an owner_id in condo_owner.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models {
    [Table("condo_owner")]
    public class Condo_owner {
        public Condo_owner () { }

        [Key]
        public int cdroid { get; set; }
        public int cdr_id { get; set; }
        public int owner_id { get; set; }
        /// <summary>
        /// New objects start at 0, yet the column allows null.
        /// </summary>
        public Int32? line_no { get; set; } = 0;
    }
}
