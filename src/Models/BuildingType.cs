/*
 * Maps the "b_config" table, one row per aid key. A row holds a code, a description, a price, year
 * fields, bt_g, bt_m and an older numeric code.
 */
namespace LTax4.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("b_config")]
    public class BuildingType
    {
        private int _aid;
        private int _annual;
        private string _btCode;
        private string _btDesc;
        /// <summary>
        /// bt_price, from_year, ref_aid and bt_old_code are nullable ints, so each may be missing.
        /// bt_price holds whole numbers only, while Building keeps price_per_meter as a double.
        /// </summary>
        private int? _btPrice;
        private int? _fromYear;
        private int? _refAid;
        private string _btG;
        private string _btM;
        private int? _btOldCode;

        public BuildingType()
        {
        }

        [Key]
        public int aid
        {
            get
            {
                return this._aid;
            }
            set
            {
                this._aid = value;
            }
        }

        public int annual
        {
            get
            {
                return this._annual;
            }
            set
            {
                this._annual = value;
            }
        }

        /// <summary>
        /// bt_code is text here while bt_old_code below is a nullable int. BuildingUsed also keeps
        /// a bt_code string.
        /// </summary>
        public string bt_code
        {
            get
            {
                return this._btCode;
            }
            set
            {
                this._btCode = value;
            }
        }

        public string bt_desc
        {
            get
            {
                return this._btDesc;
            }
            set
            {
                this._btDesc = value;
            }
        }

        public int? bt_price
        {
            get
            {
                return this._btPrice;
            }
            set
            {
                this._btPrice = value;
            }
        }

        public int? from_year
        {
            get
            {
                return this._fromYear;
            }
            set
            {
                this._fromYear = value;
            }
        }

        /// <summary>
        /// ref_aid is a nullable int with no foreign-key attribute. Nothing in this class checks it
        /// against another row's aid.
        /// </summary>
        public int? ref_aid
        {
            get
            {
                return this._refAid;
            }
            set
            {
                this._refAid = value;
            }
        }

        /// <summary>
        /// bt_g and bt_m match by name the pair on Building and BuildingUsed, and have no link to
        /// those copies beyond the shared name.
        /// </summary>
        public string bt_g
        {
            get
            {
                return this._btG;
            }
            set
            {
                this._btG = value;
            }
        }

        public string bt_m
        {
            get
            {
                return this._btM;
            }
            set
            {
                this._btM = value;
            }
        }

        public int? bt_old_code
        {
            get
            {
                return this._btOldCode;
            }
            set
            {
                this._btOldCode = value;
            }
        }
    }
}
