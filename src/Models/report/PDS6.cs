/*
 * Holds one record with a receipt number and date, organization and person names, three string
 * number fields for land, building and condo, a tax amount beside a separate text form of it, a
 * year, and two identifiers. Every property stores and returns its value unchanged, with no
 * validation or derivation.
 */
using System;
namespace LTax4.Models.report
{
	public class PDS6
	{
		public PDS6()
		{
		}
        private string _rec_no;
        public string rec_no {
            get {
                return _rec_no;
            }
            set {
                _rec_no = value;
            }
        }
        private string _rec_date;
        /// <summary>
        /// rec_date is a string, so no date parsing or checking happens here and its format is
        /// whatever the caller supplies.
        /// </summary>
        public string rec_date {
            get {
                return _rec_date;
            }
            set {
                _rec_date = value;
            }
        }
        private string _org_name;
        public string org_name {
            get {
                return _org_name;
            }
            set {
                _org_name = value;
            }
        }
        private string _name;
        public string name {
            get {
                return _name;
            }
            set {
                _name = value;
            }
        }
        private string _no_land;
        public string no_land {
            get {
                return _no_land;
            }
            set {
                _no_land = value;
            }
        }
        private string _no_building;
        public string no_building {
            get {
                return _no_building;
            }
            set {
                _no_building = value;
            }
        }
        private string _no_condo;
        public string no_condo {
            get {
                return _no_condo;
            }
            set {
                _no_condo = value;
            }
        }
        private Double _tax;
        /// <summary>
        /// tax is a Double, and tax_text is not derived from it; setting tax to 1250.5 leaves
        /// tax_text unchanged, so the two must be set together to agree.
        /// </summary>
        public Double tax {
            get {
                return _tax;
            }
            set {
                _tax = value;
            }
        }
        private string _tax_text;
        public string tax_text {
            get {
                return _tax_text;
            }
            set {
                _tax_text = value;
            }
        }
        private int _annual;
        public int annual {
            get {
                return _annual;
            }
            set {
                _annual = value;
            }
        }
        private int _pa_id;
        /// <summary>
        /// pa_id is an int defaulting to 0, while pop_id is a string defaulting to null; neither is
        /// checked against the other.
        /// </summary>
        public int pa_id {
            get {
                return _pa_id;
            }
            set {
                _pa_id = value;
            }
        }
        private string _pop_id;
        public string pop_id {
            get {
                return _pop_id;
            }
            set {
                _pop_id = value;
            }
        }
    }
}
