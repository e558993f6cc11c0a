/*
 * Data holders for owner-based report rows. ParcelOwner pairs an owner identifier and a person
 * name with the land and building fields that LandParcel carries, plus four extra values.
 * PDS3P_OWNER holds one owner's type, name parts, identifier and split-up postal address. Both are
 * property bags over private fields with empty constructors, so every string starts as null and
 * every int as 0. The shown code has no method that fills either type or joins them.
 */
using AutoMapper;

namespace LTax4.Models.report {
    /// <summary>
    /// Fields shared with LandParcel keep the same property names and types, so a by-name copy
    /// between the two matches them, while LandParcel's four integer ids have no counterpart here.
    /// </summary>
    public class ParcelOwner {
        private string _owern_id;
        private string _name;
        private string _org_name;
        private string _no;
        private string _land_type;
        private string _dn;
        private string _ln;
        private string _sn;
        private string _location;
        private string _rai;
        private string _yawn;
        private string _wa;
        private string _agri;
        private string _living;
        private string _other;
        private string _wasteland;
        private string _mixused;
        private string _b_order;
        private string _address;
        private string _b_type;
        private string _b_cat;
        private string _area;
        private string _b_agri;
        private string _b_living;
        private string _b_other;
        private string _b_waste;
        private string _b_older;
        private string _remark;
        private int _l_first;
        private int _b_fisrt;
        private string _parcel_code;
        private string _long_address;
        public ParcelOwner () {

        }
        /// <summary>
        /// The owner identifier is a string here but an int in PDS3P_OWNER.owner_id, so matching
        /// the two needs a conversion, and text that is not numeric cannot match.
        /// </summary>
        public string owern_id { get => _owern_id; set => _owern_id = value; }
        public string PersonName { get => _name; set => _name = value; }
        public string org_name { get => _org_name; set => _org_name = value; }
        public string ParcelNumber { get => _no; set => _no = value; }
        public string land_type { get => _land_type; set => _land_type = value; }
        public string DistrictName { get => _dn; set => _dn = value; }
        public string LaneName { get => _ln; set => _ln = value; }
        public string StreetName { get => _sn; set => _sn = value; }
        public string location { get => _location; set => _location = value; }
        public string RaiArea { get => _rai; set => _rai = value; }
        public string NganArea { get => _yawn; set => _yawn = value; }
        public string WahArea { get => _wa; set => _wa = value; }
        public string AgriculturalArea { get => _agri; set => _agri = value; }
        public string living { get => _living; set => _living = value; }
        public string other { get => _other; set => _other = value; }
        public string wasteland { get => _wasteland; set => _wasteland = value; }
        public string mixused { get => _mixused; set => _mixused = value; }
        public string b_order { get => _b_order; set => _b_order = value; }
        public string address { get => _address; set => _address = value; }
        public string b_type { get => _b_type; set => _b_type = value; }
        public string BuildingCategory { get => _b_cat; set => _b_cat = value; }
        public string TotalArea { get => _area; set => _area = value; }
        public string b_agri { get => _b_agri; set => _b_agri = value; }
        public string b_living { get => _b_living; set => _b_living = value; }
        public string b_other { get => _b_other; set => _b_other = value; }
        public string b_waste { get => _b_waste; set => _b_waste = value; }
        public string b_older { get => _b_older; set => _b_older = value; }
        public string remark { get => _remark; set => _remark = value; }
        /// <summary>
        /// l_first and b_fisrt default to 0 when never assigned, so a stored 0 cannot be told apart
        /// from a missing value.
        /// </summary>
        public int l_first { get => _l_first; set => _l_first = value; }
        public int b_fisrt { get => _b_fisrt; set => _b_fisrt = value; }
        /// <summary>
        /// parcel_code and long_address have no counterpart in LandParcel, so a by-name copy to
        /// that type leaves them behind.
        /// </summary>
        public string parcel_code { get => _parcel_code; set => _parcel_code = value; }
        public string long_address { get => _long_address; set => _long_address = value; }
    }
    /// <summary>
    /// One owner record whose name and address arrive as separate parts; a caller building a
    /// display name or full address must join them and handle any part that is null.
    /// </summary>
    public class PDS3P_OWNER {
        private int _owner_id;
        private int _o_type;
        private string _prefix;
        private string _fname;
        private string _lname;
        private string _pop_id;
        private string _codept4;
        private string _address;
        private string _moo;
        private string _soi;
        private string _road;
        private string _tambon_name;
        private string _amphoe_name;
        private string _province_name;
        private string _zip_code;

        public PDS3P_OWNER () {

        }
        public int owner_id { get => _owner_id; set => _owner_id = value; }
        public int o_type { get => _o_type; set => _o_type = value; }
        public string prefix { get => _prefix; set => _prefix = value; }
        public string fname { get => _fname; set => _fname = value; }
        public string lname { get => _lname; set => _lname = value; }
        /// <summary>
        /// pop_id and zip_code are strings, so leading zeros in them are kept, which an int
        /// property would drop.
        /// </summary>
        public string pop_id { get => _pop_id; set => _pop_id = value; }
        public string codept4 { get => _codept4; set => _codept4 = value; }
        public string address { get => _address; set => _address = value; }
        /// <summary>
        /// Moo, Soi and Road are capitalized while their fields are lowercase; binding by name sees
        /// the property names, not the field names.
        /// </summary>
        public string Moo { get => _moo; set => _moo = value; }
        public string Soi { get => _soi; set => _soi = value; }
        public string Road { get => _road; set => _road = value; }
        public string tambon_name { get => _tambon_name; set => _tambon_name = value; }
        public string amphoe_name { get => _amphoe_name; set => _amphoe_name = value; }
        public string province_name { get => _province_name; set => _province_name = value; }
        public string zip_code { get => _zip_code; set => _zip_code = value; }
    }
}
