/*
 * Maps rows of pds4_management, keyed by pds_no, each with an annual, a create_no and a creation
 * time.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace LTax4.Models
{
    [Table("pds4_management")]
    public class PDS4Management
    {

        public PDS4Management()
        {

        }

        [Key]
        public int pds_no { get; set; }
        public int annual { get; set; }
        public int create_no { get; set; }
        public DateTime create_at { get; set; }

    }

}
