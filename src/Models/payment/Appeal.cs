/*
 * Maps each row of the appeal table to an object keyed by aid; rec_date displays as yyyy-MM-dd and
 * the two audit timestamps may be absent.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.payment
{
    [Table("appeal")]
    public class Appeal
    {
        public Appeal()
        {
        }
        [Key]
        public int aid { get; set; }
        public string flname { get; set; }
        public string pop_id { get; set; }
        [DataType(DataType.Date), DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}")]
        public DateTime rec_date { get; set; }
        public int uid { get; set; }
        public int flag { get; set; }
        public string notes { get; set; }
        public string pa_ref_no { get; set; }
        public int annual { get; set; }
        /// <summary>
        /// Nullable and initialised to null, so a new appeal has no timestamp until one is
        /// assigned, whereas unset rec_date falls back to DateTime.MinValue.
        /// </summary>
        public DateTime? create_at { get; set; } = null;
        public DateTime? modify_at { get; set; } = null;
    }
}
