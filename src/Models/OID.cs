/*
 * Wraps a single integer oid value in a class.
 */
namespace LTax4.Models
{
    public class OID
    {
        public int oid { get; set; }
    }
}
