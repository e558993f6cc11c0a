/*
 * Holds a rate and a tax amount as doubles, with no table mapping.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.assesment
{
    public class TaxRate
    {
        public TaxRate()
        {
        }
        public double rate { get; set; }
        public double tax { get; set; }
    }
}
