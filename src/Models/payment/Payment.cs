/*
 * Defines three shapes around payments: Payment maps the payment_pds table keyed by pay_id,
 * Receipt is an unmapped flat object repeating most Payment fields plus extra text and integer
 * fields, and Recp maps the recp table. Payment also carries five NotMapped string properties that
 * persistence ignores, so their values travel with an instance but are never saved or loaded.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.payment
{
    [Table("payment_pds")]
    public class Payment
    {
        public Payment()
        {
        }
        [Key]
        public int pay_id { get; set; }

        public int tax_year { get; set; }
        public int owner_id { get; set; }
        public String flname { get; set; }
        public String address { get; set; }
        public String moo { get; set; }
        public String road { get; set; }
        public String tambon { get; set; }
        public String amphoe { get; set; }

        public String province { get; set; }
        public String ref_notice_no { get; set; }
        public DateTime ref_notice_date { get; set; }

        public double tax { get; set; }
        /// <summary>
        /// The four fine fields are nullable yet start at 0.0 or 0, so a newly constructed payment
        /// reads zero rather than null, while a row loaded with NULL in these columns still gives
        /// null.
        /// </summary>
        public double? fine_rate { get; set; } = 0.0;
        public double? fine { get; set; } = 0.0;
        public int? fine_late_month { get; set; } = 0;
        public double? fine_late { get; set; } = 0.0;
        public double total_pay { get; set; }
        public String remark { get; set; }
        public int uid { get; set; }
        public DateTime create_at { get; set; }
        public String staff_name { get; set; }

        public String rec_no { get; set; }
        [DataType(DataType.Date), DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}")]
        public DateTime rec_date { get; set; }

        public int ref_pa_id { get; set; }
        public int flag { get; set; }
        [DataType(DataType.Date), DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}")]
        public DateTime? cancel_date { get; set; } = null;

        //รับ parameter
        [NotMapped]
        public String textbath { get; set; }
        /// <summary>
        /// Like textbath above, logo, date, month and year are NotMapped, so assigning them changes
        /// no column.
        /// </summary>
        [NotMapped]
        public String logo { get; set; }
        [NotMapped]
        public String date { get; set; }
        [NotMapped]
        public String month { get; set; }
        [NotMapped]
        public String year { get; set; }

    }

    /// <summary>
    /// Receipt has no Table or Key attribute; it repeats Payment's name, address, notice, amount
    /// and staff fields but takes ref_notice_date as a string instead of a DateTime, and keeps the
    /// same zero defaults on the four nullable fine fields.
    /// </summary>
    public class Receipt
    {
        public Receipt()
        {
        }
        public int tax_year { get; set; }
        public string flname { get; set; }
        public string address { get; set; }
        public string moo { get; set; }
        public string road { get; set; }
        public string tambon { get; set; }
        public string amphoe { get; set; }
        public string province { get; set; }

        public string ref_notice_no { get; set; }
        public string ref_notice_date { get; set; }

        public double tax { get; set; }
        public double? fine_rate { get; set; } = 0.0;
        public double? fine { get; set; } = 0.0;
        public int? fine_late_month { get; set; } = 0;
        public double? fine_late { get; set; } = 0.0;

        public double total_pay { get; set; }

        public string remark { get; set; }
        public string staff_name { get; set; }

        public string rec_no { get; set; }

        public string textbath { get; set; }
        public string logo { get; set; }
        public string date { get; set; }
        public string month { get; set; }
        public string year { get; set; }

        /// <summary>
        /// These five fields have no counterpart in Payment; the four satang values are int and so
        /// hold no fractional part, whereas total_pay, fine, fine_late and tax are double.
        /// </summary>
        public string total_pay_text { get; set; }
        public int total_pay_satang { get; set; }
        public int fine_satang { get; set; }
        public int fine_late_satang { get; set; }
        public int tax_satang { get; set; }
    }

    /// <summary>
    /// Maps the recp table keyed by recp_id; year, run and current are plain integers with no
    /// constraints declared here.
    /// </summary>
    [Table("recp")]
    public class Recp
    {
        public Recp()
        {
        }
        [Key]
        public int recp_id { get; set; }
        public int year { get; set; }
        public int run { get; set; }
        public int current { get; set; }

    }
}
