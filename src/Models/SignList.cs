/*
 * Carries one entry with an id, a no value and a sign description. It is not mapped to a table.
 */
namespace LTax4.Models
{
    public class SignList
    {
        public SignList()
        {
        }
        public int id { get; set; }
        public int no { get; set; }
        public string sign_desc { get; set; }
    }
}
