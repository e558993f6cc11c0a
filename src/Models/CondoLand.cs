/*
 * Maps a row of condo_land, tying a condo district id to an optional land reference plus parcel,
 * document and serial text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using LTax4.Helper;

namespace LTax4.Models
{
    [Table("condo_land")]
    public class CondoLand
    {
        public CondoLand()
        {
        }

        [Key]
        public Int32 id { get; set; }
        [Column("cdid")]
        public Int32 CondoDistrictId { get; set; }
        [Column("lid")]
        public Int32? LandRefId { get; set; }
        public string parcel_code { get; set; }
        [Column("dn")]
        public string DocumentNumber { get; set; }
        [Column("sn")]
        public string SerialNumber { get; set; }
    }
}
