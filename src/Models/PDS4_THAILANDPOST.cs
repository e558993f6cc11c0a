/*
 * Holds one record with a recipient's name and address and a condo unit's register, location,
 * room, area and memo details. Every field except owner_id is a string, so dates and areas are
 * held as text. It declares no table or key attribute, and MooNumber is tied to the column mu_no.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    public class PDS4_THAILANDPOST
    {
        public PDS4_THAILANDPOST()
        {

        }
        public int owner_id { get; set; }
        public string issue_date { get; set; }
        public string name { get; set; }
        public string id_no { get; set; }
        public string house_no { get; set; }
        [Column("mu_no")]
        public string MooNumber { get; set; }
        public string road_soi { get; set; }
        public string subdistrict_name { get; set; }
        public string district_name { get; set; }
        public string province_name { get; set; }
        public string list_no { get; set; }
        public string condo_name { get; set; }
        public string reg_no { get; set; }
        public string pacel_no { get; set; }
        public string survey_no { get; set; }
        public string condo_subdistrict_name { get; set; }
        public string condo_district_name { get; set; }
        public string room_no { get; set; }
        public string sum_area { get; set; }
        public string use1_area { get; set; }
        public string use2_area { get; set; }
        public string use3_area { get; set; }
        public string memo { get; set; }
    }
}
