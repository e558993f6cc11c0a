/*
 * Maps the signboard table with id as key. Nearly every numeric field is nullable, so rows with
 * missing values load without error. create_at and modify_at are plain DateTime and hold no null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("signboard")]
    public class Signboard
    {
        public Signboard()
        {
        }

        [Key]
        public int id { get; set; }
        public int? owner_id { get; set; }
        public int? annual { get; set; }
        public int? s_location { get; set; }
        public int? s_option { get; set; }
        public int? s_character { get; set; }
        public int? sign_type_id { get; set; }
        /// <summary>
        /// These properties get readable C# names, while the Column attributes bind them to the
        /// short sw, sl and sa columns. Changing the attribute strings breaks the mapping.
        /// </summary>
        [Column("sw")]
        public double? SignWidth { get; set; }
        [Column("sl")]
        public double? SignLength { get; set; }
        [Column("sa")]
        public double? SignArea { get; set; }
        public int? no_side { get; set; }
        public int? stu { get; set; }
        public int? sm { get; set; }
        public int? srate { get; set; }
        public int? uid { get; set; }
        public int? tax_status { get; set; }
        public double? tax { get; set; }
        public string s_code { get; set; }
        public string s_name { get; set; }
        /// <summary>
        /// setup_date is held as text, not DateTime, so date comparisons need parsing first.
        /// </summary>
        public string setup_date { get; set; }
        public string parcel_code { get; set; }
        public string b_code { get; set; }
        public string address { get; set; }
        public string moo { get; set; }
        public string soi { get; set; }
        public string road { get; set; }
        public string tambon_id { get; set; }
        public string community { get; set; }
        public string nearby { get; set; }
        public string bkm { get; set; }
        public string s_other { get; set; }
        public string s_desc { get; set; }
        public string note { get; set; }
        /// <summary>
        /// Both timestamps are non-nullable, so a NULL in either column cannot load into them. An
        /// unset value defaults to DateTime.MinValue.
        /// </summary>
        public DateTime create_at { get; set; }
        public DateTime modify_at { get; set; }
    }
}
