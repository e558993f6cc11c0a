/*
 * Maps one row of the "building" table, keyed by bid. A row holds location text, size, price and
 * depreciation figures, and audit fields. Each property reads and writes its own private field,
 * with no checks and no derived values, so any computed figure such as net_b_price or
 * depreciation_price must be set by the caller. The property names, not the private fields, are
 * what map to columns.
 */
namespace LTax4.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("building")]
    public class Building
    {
        /// <summary>
        /// Non-nullable ints below start at 0 and nullable ones start at null. Code reading a 0 in
        /// ref_lid, ref_luid, oid or similar fields cannot tell from this class whether it is unset
        /// or a real value.
        /// </summary>
        private int _bid;
        private int _annual;
        private int _refLid;
        private int _refLuid;
        private int _oid;
        private int? _bType;
        private int _bMaterial;
        private int _buildYear;
        private string _bCode;
        private string _parcelCode;
        private string _address;
        private string _moo;
        private string _village;
        private string _noRoom;
        private string _noFloor;
        private string _width;
        private string _length;
        private double? _allArea;
        private double? _buildArea;
        private int _mainHome;
        private double? _pricePerMeter;
        private double? _netBPrice;
        private int? _depreciation;
        private double? _depreciationPrice;
        private string _soi;
        private string _road;
        private string _bname;
        private string _notes;
        private int _uid;
        private int _sameUsed;
        private int _assesmentStatus;
        private DateTime? _createAt;
        private DateTime? _modifyAt;
        private int _oldBid;
        private string _btG;
        private string _btM;

        public Building()
        {
        }

        /// <summary>
        /// Primary key through the Key attribute. Renaming the property also renames the column the
        /// mapping looks for.
        /// </summary>
        [Key]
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
        /// ref_lid and ref_luid are plain ints with no foreign-key attribute, so nothing in this
        /// class ties them to another entity's key.
        /// </summary>
        public int ref_lid
        {
            get
            {
                return this._refLid;
            }
            set
            {
                this._refLid = value;
            }
        }

        public int ref_luid
        {
            get
            {
                return this._refLuid;
            }
            set
            {
                this._refLuid = value;
            }
        }

        public int oid
        {
            get
            {
                return this._oid;
            }
            set
            {
                this._oid = value;
            }
        }

        /// <summary>
        /// b_type is nullable while b_material and build_year are not. A row may therefore lack a
        /// type but always has a material and a year value, which is 0 if never set.
        /// </summary>
        public int? b_type
        {
            get
            {
                return this._bType;
            }
            set
            {
                this._bType = value;
            }
        }

        public int b_material
        {
            get
            {
                return this._bMaterial;
            }
            set
            {
                this._bMaterial = value;
            }
        }

        public int build_year
        {
            get
            {
                return this._buildYear;
            }
            set
            {
                this._buildYear = value;
            }
        }

        /// <summary>
        /// b_code and parcel_code are free text; no format or length is enforced here.
        /// </summary>
        public string b_code
        {
            get
            {
                return this._bCode;
            }
            set
            {
                this._bCode = value;
            }
        }

        public string parcel_code
        {
            get
            {
                return this._parcelCode;
            }
            set
            {
                this._parcelCode = value;
            }
        }

        public string address
        {
            get
            {
                return this._address;
            }
            set
            {
                this._address = value;
            }
        }

        public string moo
        {
            get
            {
                return this._moo;
            }
            set
            {
                this._moo = value;
            }
        }

        public string village
        {
            get
            {
                return this._village;
            }
            set
            {
                this._village = value;
            }
        }

        /// <summary>
        /// Room and floor counts, and the width and length below, are stored as strings. Any
        /// arithmetic on them needs parsing first, and must guard against empty or non-numeric
        /// text.
        /// </summary>
        public string no_room
        {
            get
            {
                return this._noRoom;
            }
            set
            {
                this._noRoom = value;
            }
        }

        public string no_floor
        {
            get
            {
                return this._noFloor;
            }
            set
            {
                this._noFloor = value;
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
        /// all_area and build_area are nullable doubles, so null means no value and is distinct
        /// from 0.0.
        /// </summary>
        public double? all_area
        {
            get
            {
                return this._allArea;
            }
            set
            {
                this._allArea = value;
            }
        }

        public double? build_area
        {
            get
            {
                return this._buildArea;
            }
            set
            {
                this._buildArea = value;
            }
        }

        /// <summary>
        /// main_home is a non-nullable int, so it reads 0 when unset.
        /// </summary>
        public int main_home
        {
            get
            {
                return this._mainHome;
            }
            set
            {
                this._mainHome = value;
            }
        }

        /// <summary>
        /// price_per_meter, net_b_price and depreciation_price are stored as given. No property
        /// here computes one from another or from depreciation.
        /// </summary>
        public double? price_per_meter
        {
            get
            {
                return this._pricePerMeter;
            }
            set
            {
                this._pricePerMeter = value;
            }
        }

        public double? net_b_price
        {
            get
            {
                return this._netBPrice;
            }
            set
            {
                this._netBPrice = value;
            }
        }

        public int? depreciation
        {
            get
            {
                return this._depreciation;
            }
            set
            {
                this._depreciation = value;
            }
        }

        public double? depreciation_price
        {
            get
            {
                return this._depreciationPrice;
            }
            set
            {
                this._depreciationPrice = value;
            }
        }

        /// <summary>
        /// soi and road are unvalidated strings, like address, moo and village.
        /// </summary>
        public string soi
        {
            get
            {
                return this._soi;
            }
            set
            {
                this._soi = value;
            }
        }

        public string road
        {
            get
            {
                return this._road;
            }
            set
            {
                this._road = value;
            }
        }

        /// <summary>
        /// bname and notes are optional free text; null and empty both pass through unchanged.
        /// </summary>
        public string bname
        {
            get
            {
                return this._bname;
            }
            set
            {
                this._bname = value;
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

        public int same_used
        {
            get
            {
                return this._sameUsed;
            }
            set
            {
                this._sameUsed = value;
            }
        }

        /// <summary>
        /// assesment_status is also the column name the mapping uses, so changing its spelling
        /// changes the column looked up.
        /// </summary>
        public int assesment_status
        {
            get
            {
                return this._assesmentStatus;
            }
            set
            {
                this._assesmentStatus = value;
            }
        }

        /// <summary>
        /// create_at and modify_at are never set by this class, so they stay null unless the caller
        /// assigns them.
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
        /// old_bid is a plain int separate from the bid key. BuildingUsed carries a property with
        /// the same name.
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

        /// <summary>
        /// bt_g and bt_m share their names and string type with the same pair on BuildingType and
        /// BuildingUsed. Nothing here keeps these copies in step.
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
    }
}
