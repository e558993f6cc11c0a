/*
 * Maps rows of pds_m, keyed by id, each recording an owner and annual with its creator, sending
 * status, way and number, and timestamps.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("pds_m")]
    public class PDS_M
    {
        public PDS_M() { }
        [Key]
        public int id { get; set; }
        public int annual { get; set; }
        public int owner_id { get; set; }
        public int create_by { get; set; }
        public int sent_status { get; set; }
        public int sent_way { get; set; }
        public int sent_no { get; set; }
        public DateTime create_at { get; set; }
        /// <summary>
        /// This is nullable, so a row that was never modified can hold null here, while create_at
        /// cannot.
        /// </summary>
        public DateTime? modify_at { get; set; }
    }
}
