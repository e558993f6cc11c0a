/*
 * Plain settings holder with nine properties (strings, one int and one list of ints), each backed
 * by a private field. It has an empty constructor and no logic, validation or mapping attributes,
 * so callers set and read every value themselves.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    public class DefConfig
    {
        /// <summary>
        /// Leaves every field at its default: the strings and the annual list start null, not
        /// empty, and current_annual starts at 0.
        /// </summary>
        public DefConfig()
        {
        }

        private string _extent;
        public string extent
        {
            get
            {
                return _extent;
            }
            set
            {
                _extent = value;
            }
        }

        private string _province;
        public string province
        {
            get
            {
                return _province;
            }
            set
            {
                _province = value;
            }
        }

        private string _amphoe;
        public string amphoe
        {
            get
            {
                return _amphoe;
            }
            set
            {
                _amphoe = value;
            }
        }

        private string _tambon;
        public string tambon
        {
            get
            {
                return _tambon;
            }
            set
            {
                _tambon = value;
            }
        }

        private string _zipcode;
        public string zipcode
        {
            get
            {
                return _zipcode;
            }
            set
            {
                _zipcode = value;
            }
        }

        /// <summary>
        /// The setter stores the list reference it is given, so the caller and this object share
        /// one list and later changes through either are seen by both.
        /// </summary>
        private System.Collections.Generic.List<int> _annual;
        public System.Collections.Generic.List<int> annual
        {
            get
            {
                return _annual;
            }
            set
            {
                _annual = value;
            }
        }

        /// <summary>
        /// Kept apart from the annual list; nothing here checks that this value appears in that
        /// list.
        /// </summary>
        private int _current_annual;
        public int current_annual
        {
            get
            {
                return _current_annual;
            }
            set
            {
                _current_annual = value;
            }
        }

        private string _org_name;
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

        /// <summary>
        /// Stored as given, with no check on its format.
        /// </summary>
        private string _server_ip;
        public string server_ip
        {
            get
            {
                return _server_ip;
            }
            set
            {
                _server_ip = value;
            }
        }
    }
}
