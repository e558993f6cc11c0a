/*
 * Carries a search request: a search kind, the text to match and the annual to search.
 */
namespace LTax4.Models
{
    public class OwnerSearchModel
    {
        public OwnerSearchModel()
        {

        }
        public string search_type { get; set; }
        public string text { get; set; }
        public int annual { get; set; }

    }
}
