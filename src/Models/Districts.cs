/*
 * Lookup row for the districts table that pairs district, amphoe and province names with their
 * codes. DolCondo.ownerUpdateOrCreate loads every row of this table and matches an owner's address
 * names against these fields to find the codes it stores on a new Owner.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("districts")]
    public class Districts
    {
        private int _id;
        private string _district;
        private string _amphoe;
        private string _province;
        private string _zipcode;
        private string _district_code;
        private string _amphoe_code;
        private string _province_code;

        public Districts()
        {
        }

        /// <summary>
        /// Primary key of the row; the name-to-code lookups in DolCondo never read it.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Matched by exact, case-sensitive name in ownerUpdateOrCreate, scoped by province_code
        /// and amphoe_code, to pick the district_code.
        /// </summary>
        public string district
        {
            get
            {
                return _district;
            }
            set
            {
                _district = value;
            }
        }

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
        /// Kept as a string, so any comparison with it is an exact text match.
        /// </summary>
        public string district_code
        {
            get
            {
                return _district_code;
            }
            set
            {
                _district_code = value;
            }
        }

        public string amphoe_code
        {
            get
            {
                return _amphoe_code;
            }
            set
            {
                _amphoe_code = value;
            }
        }

        /// <summary>
        /// ownerUpdateOrCreate calls Equals on this value; a row where it is null throws, and that
        /// lookup's catch leaves the wanted code empty.
        /// </summary>
        public string province_code
        {
            get
            {
                return _province_code;
            }
            set
            {
                _province_code = value;
            }
        }
    }
}
