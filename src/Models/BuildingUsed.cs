/*
 * Maps the "bu" table, one row per use of a building. A row records who uses it, the use type, the
 * floor, the size and share of area used, and a tax figure. Rows are keyed by buid and point to a
 * building through bid. bt_code, bt_g and bt_m repeat fields named on BuildingType and Building.
 * Every property is a plain field accessor with no derived values.
 */
namespace LTax4.Models
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("bu")]
    public class BuildingUsed
    {
        private int _buid;
        private int _bid;
        private int _whoUsed;
        private int? _usedType;
        private bool _fullAreaCheck;
        private string _floorNo;
        private string _width;
        private string _length;
        private double? _area;
        private double? _usedRatio;
        private string _notes;
        private int _uid;
        private int _annual;
        private DateTime? _createAt;
        private DateTime? _modifyAt;
        private int _oldBid;
        private string _btCode;
        private string _btG;
        private string _btM;
        private double? _taxD;
        private string _useful;

        public BuildingUsed()
        {
        }

        [Key]
        public int buid
        {
            get
            {
                return this._buid;
            }
            set
            {
                this._buid = value;
            }
        }

        /// <summary>
        /// Carries the ForeignKey attribute naming "Building". bid is a non-nullable int, so a new
        /// instance refers to key 0 until it is set.
        /// </summary>
        [ForeignKey("Building")]
        public int bid
        {
            get
            {
                return this._bid;
            }
            set
            {
                this._bid = value;
            }
        }

        /// <summary>
        /// who_used is a required int while used_type is nullable. A use row therefore always has a
        /// user value, 0 when unset, but may lack a type.
        /// </summary>
        public int who_used
        {
            get
            {
                return this._whoUsed;
            }
            set
            {
                this._whoUsed = value;
            }
        }

        public int? used_type
        {
            get
            {
                return this._usedType;
            }
            set
            {
                this._usedType = value;
            }
        }

        /// <summary>
        /// Stored as a bit column. DefaultValue only records metadata and does not assign the
        /// field; the false value comes from the bool default instead.
        /// </summary>
        [Column("full_area_check", TypeName = "bit")]
        [DefaultValue(false)]
        public bool full_area_check
        {
            get
            {
                return this._fullAreaCheck;
            }
            set
            {
                this._fullAreaCheck = value;
            }
        }

        /// <summary>
        /// floor_no, width and length are strings and need parsing before any size arithmetic.
        /// </summary>
        public string floor_no
        {
            get
            {
                return this._floorNo;
            }
            set
            {
                this._floorNo = value;
            }
        }

        public string width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        public string length
        {
            get
            {
                return this._length;
            }
            set
            {
                this._length = value;
            }
        }

        /// <summary>
        /// area and used_ratio are nullable doubles stored as given. Nothing here derives area from
        /// width and length, or checks that used_ratio stays within any range.
        /// </summary>
        public double? area
        {
            get
            {
                return this._area;
            }
            set
            {
                this._area = value;
            }
        }

        public double? used_ratio
        {
            get
            {
                return this._usedRatio;
            }
            set
            {
                this._usedRatio = value;
            }
        }

        public string notes
        {
            get
            {
                return this._notes;
            }
            set
            {
                this._notes = value;
            }
        }

        /// <summary>
        /// uid and annual are non-nullable ints that read 0 until set.
        /// </summary>
        public int uid
        {
            get
            {
                return this._uid;
            }
            set
            {
                this._uid = value;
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
        /// create_at and modify_at remain null unless assigned; no timestamp is filled in here.
        /// </summary>
        public DateTime? create_at
        {
            get
            {
                return this._createAt;
            }
            set
            {
                this._createAt = value;
            }
        }

        public DateTime? modify_at
        {
            get
            {
                return this._modifyAt;
            }
            set
            {
                this._modifyAt = value;
            }
        }

        /// <summary>
        /// old_bid is separate from bid and from the buid key. Building has a property with the
        /// same name.
        /// </summary>
        public int old_bid
        {
            get
            {
                return this._oldBid;
            }
            set
            {
                this._oldBid = value;
            }
        }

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

        /// <summary>
        /// tax_d is a nullable double set from outside. This class does not compute it from area or
        /// used_ratio.
        /// </summary>
        public double? tax_d
        {
            get
            {
                return this._taxD;
            }
            set
            {
                this._taxD = value;
            }
        }

        /// <summary>
        /// useful is free text with no checks.
        /// </summary>
        public string useful
        {
            get
            {
                return this._useful;
            }
            set
            {
                this._useful = value;
            }
        }
    }
}
