/*
 * Collects owner, address and land details for one surveyed parcel, all as strings. The class has
 * no table or key attribute.
 */
namespace LTax4.Models.Survey
{
    public class SurveyLand
    {
        public SurveyLand()
        {
        }

        public string org_name { get; set; }
        public string owner_name { get; set; }
        public string pop_id { get; set; }
        public string address { get; set; }
        public string moo { get; set; }
        public string road { get; set; }
        public string soi { get; set; }
        public string tambon { get; set; }
        public string amphoe { get; set; }
        public string province { get; set; }
        public string land_type { get; set; }
        public string dn { get; set; }
        public string rw { get; set; }
        public string ln { get; set; }
        public string sn { get; set; }
        /// <summary>
        /// Rai, Ngan and Wa are Thai land-area units, so a total area needs parsing and conversion.
        /// For example, 1 rai is 4 ngan and 1 ngan is 100 square wa, so 2 rai 1 ngan 50 wa gives
        /// 950 square wa.
        /// </summary>
        public string Rai { get; set; }
        public string Ngan { get; set; }
        public string Wa { get; set; }
        public string parcel_code { get; set; }
    }
}
