/*
 * Maps tax_setting rows keyed by aid. Each row pairs an annual and a used_type with a rate stored
 * as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("tax_setting")]
    public class TaxSetting
    {
        public TaxSetting()
        {
        }

        /// <summary>
        /// Leaves aid at zero, which under Entity Framework conventions lets the key be generated
        /// on insert. The rate string must still be parsed before any arithmetic.
        /// </summary>
        public TaxSetting(int annual,int used_type,string rate)
        {
            this.annual = annual;
            this.used_type = used_type;
            this.rate = rate;
        }

        [Key]
        public int aid { get; set; }
        public int annual { get; set; }
        public int used_type { get; set; }
        public string rate { get; set; }
    }
}
