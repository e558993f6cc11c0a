/*
 * Maps one row of the pds4 table, keyed by id, holding a condo unit's area, price and tax figures
 * for an owner and annual, along with display fields. Numeric amounts are nullable doubles that
 * default to 0, so a new instance reads 0 until they are set, while real_used_type starts as null.
 * Properties marked NotMapped are left out of the table mapping.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("pds4")]
    public class PDS4_NEW
    {

        public PDS4_NEW()
        {

        }

        [Key]
        public int id { get; set; }
        public int no { get; set; }
        public int pds_no { get; set; }
        public int annual { get; set; }
        public string condo_name { get; set; }
        public string reg_no { get; set; }
        public string location { get; set; }
        public string condo_no { get; set; }
        public int ref_cdr_id { get; set; }
        /// <summary>
        /// Each amount starts at 0 through its initializer rather than null, though null can still
        /// be assigned later.
        /// </summary>
        public Nullable<double> total_area { get; set; } = 0;
        public Nullable<double> price_per_meter { get; set; } = 0;
        public Nullable<double> total_price { get; set; } = 0;
        public Nullable<double> reduce { get; set; } = 0;
        public Nullable<double> net_price { get; set; } = 0;
        /// <summary>
        /// Unlike the numeric amounts around it, the rate is a string, so any arithmetic with it
        /// needs parsing first.
        /// </summary>
        public string tax_rate { get; set; }
        public Nullable<double> reduce_tax { get; set; } = 0;
        public Nullable<double> total_tax { get; set; } = 0;
        public int owner_id { get; set; }
        public int flag_pds4 { get; set; }
        public int flag_pds2 { get; set; }
        [Column("dn")]
        public string DisplayName { get; set; }
        [Column("sn")]
        public string SurName { get; set; }
        public string tambon { get; set; }
        public string amphoe { get; set; }

        public Nullable<int> used_type { get; set; } = 0;
        public Nullable<double> living { get; set; } = 0;
        public Nullable<double> other { get; set; } = 0;
        public Nullable<double> empty { get; set; } = 0;
        public string remark { get; set; }
        public Nullable<int> real_used_type { get; set; }

        /// <summary>
        /// The NotMapped values are neither read from nor written to pds4; they hold only what code
        /// assigns in memory.
        /// </summary>
        [NotMapped]
        public string org_name { get; set; }
        [NotMapped]
        public string name { get; set; }
        [NotMapped]
        public string owner_name { get; set; }
        [NotMapped]
        public string owner_name_mi { get; set; }
        [NotMapped]
        public string owner_name_sfx { get; set; }
        [NotMapped]
        public string owner_addr { get; set; }
        [NotMapped]
        public string city { get; set; }
        [NotMapped]
        public string zip_code { get; set; }



    }
}
