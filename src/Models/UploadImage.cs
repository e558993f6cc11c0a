/*
 * Maps imgs rows keyed by id. ref_id points to the record an image belongs to, and img_type says
 * which kind of record it is.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("imgs")]
    public class UploadImage
    {
        public UploadImage()
        {
        }

        [Key]
        public int id { get; set; }
        public int ref_id { get; set; }
        public int img_type { get; set; }
        public string img_name { get; set; }
        public DateTime create_at { get; set; }

        /// <summary>
        /// img_type is a plain int, so these enum values must be cast when stored or compared. For
        /// example, Signboard is stored as 3.
        /// </summary>
        public enum TypeImage
        {
            LandUsed = 1,
            Building = 2,
            Signboard = 3
        }
    }
}
