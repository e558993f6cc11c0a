/*
 * Carries only an owner_id as a small unmapped payload. The value is zero if it is never set.
 */
namespace LTax4.Models
{
    public class Transfer
    {
        public Transfer()
        {
        }
        
        public int owner_id { get; set; }
    }
}
