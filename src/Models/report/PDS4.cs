/*
 * Holds one record as plain settable properties: an organization name, a sequence number,
 * condominium name and registration fields, location strings, decimal area figures, and a group of
 * owner contact fields. Each property reads and writes only its own private field. There is no
 * validation, conversion or link between properties, so the object is only as consistent as
 * whoever fills it. A new instance has every string null and every number zero, and no call order
 * is required.
 */
namespace LTax4.Models.report
{
	public class PDS4
	{
        private string _org_name;
		/// <summary>
		/// The empty constructor leaves every field at its default, so setters or an object
		/// initializer must supply all values.
		/// </summary>
		public PDS4()
		{
		}
        public string org_name
        {
            get
            {
                return _org_name;
            }
            set
            {
                _org_name = value;
            }
        }

        private int _no;
        /// <summary>
        /// no is an int here, while PDS4_VIEW.no is a string, so copying between the two needs a
        /// conversion; int.Parse("12") gives 12 but throws FormatException on text such as "12/1".
        /// </summary>
        public int no
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
            }
        }
        private string _condo_name;
        public string condo_name {
            get {
                return _condo_name;
            }
            set {
                _condo_name = value;
            }
        }
        private string _reg_no;
        public string reg_no {
            get {
                return _reg_no;
            }
            set {
                _reg_no = value;
            }
        }
        private string _dn;
        public string dn {
            get {
                return _dn;
            }
            set {
                _dn = value;
            }
        }
        private string _sn;
        public string sn {
            get {
                return _sn;
            }
            set {
                _sn = value;
            }
        }
        private string _tambon;
        public string tambon {
            get {
                return _tambon;
            }
            set {
                _tambon = value;
            }
        }
        private string _amphoe;
        public string amphoe {
            get {
                return _amphoe;
            }
            set {
                _amphoe = value;
            }
        }
        private string _condo_no;
        public string condo_no {
            get {
                return _condo_no;
            }
            set {
                _condo_no = value;
            }
        }
        private decimal _total_area;
        /// <summary>
        /// total_area is not tied to living, other or empty; setting total_area to 100 with living
        /// 60, other 20 and empty 10 stores exactly those four values, and changing one never
        /// adjusts another.
        /// </summary>
        public decimal total_area {
            get {
                return _total_area;
            }
            set {
                _total_area = value;
            }
        }

        private decimal _living;
        /// <summary>
        /// The area figures are decimal, so assigning a double or Double? source needs an explicit
        /// cast, which throws OverflowException for NaN, infinity or values beyond decimal range,
        /// plus a null check for Double?.
        /// </summary>
        public decimal living {
            get {
                return _living;
            }
            set {
                _living = value;
            }
        }
        private decimal _other;
        public decimal other {
            get {
                return _other;
            }
            set {
                _other = value;
            }
        }
        private decimal _empty;
        public decimal empty {
            get {
                return _empty;
            }
            set {
                _empty = value;
            }
        }
        private string _remark;
        public string remark {
            get {
                return _remark;
            }
            set {
                _remark = value;
            }
        }
        /// <summary>
        /// The o_ fields form the owner's name, id and address as separate strings; none of them is
        /// derived from owner_id or kept in step with it.
        /// </summary>
        private string _o_name;
        public string o_name {
            get {
                return _o_name;
            }
            set {
                _o_name = value;
            }
        }
        private string _o_pop_id;
        public string o_pop_id {
            get {
                return _o_pop_id;
            }
            set {
                _o_pop_id = value;
            }
        }
        private string _o_address;
        public string o_address {
            get {
                return _o_address;
            }
            set {
                _o_address = value;
            }
        }
        private string _o_moo;
        public string o_moo {
            get {
                return _o_moo;
            }
            set {
                _o_moo = value;
            }
        }
        private string _o_road;
        public string o_road {
            get {
                return _o_road;
            }
            set {
                _o_road = value;
            }
        }
        private string _o_tambon;
        public string o_tambon {
            get {
                return _o_tambon;
            }
            set {
                _o_tambon = value;
            }
        }
        private string _o_amphoe;
        public string o_amphoe {
            get {
                return _o_amphoe;
            }
            set {
                _o_amphoe = value;
            }
        }
        private string _o_province;
        public string o_province {
            get {
                return _o_province;
            }
            set {
                _o_province = value;
            }
        }
        private int _owner_id;
        /// <summary>
        /// An int with no nullable form, so an owner never assigned reads 0, just like an explicit
        /// 0.
        /// </summary>
        public int owner_id {
            get {
                return _owner_id;
            }
            set {
                _owner_id = value;
            }
        }
    }
}
