/*
 * Maps the "condo" table, keyed by cdid. A row holds registration and name text, floor and room
 * counts as strings, a per-meter price, location text and audit fields. Cd_room rows carry a cdid
 * of the same name and type. Each property simply reads and writes its own private field.
 */
namespace LTax4.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("condo")]
    public class Condo
    {
        /// <summary>
        /// Value-type ints start at 0 and nullable ones at null, so cdid stays 0 on a new instance
        /// until set.
        /// </summary>
        private int _cdid;
        private int _annual;
        private string _regNo;
        private string _cdName;
        private string _bldName;
        private string _noFloor;
        private string _noRoom;
        private DateTime? _createAt;
        private DateTime? _modifyAt;
        private int _uid;
        private string _notes;
        private int? _pricePerMeter;
        private string _tambonId;
        private string _condoCode;
        private string _soi;
        private string _road;
        private int _oldCid;

        public Condo()
        {
        }

        [Key]
        public int cdid
        {
            get
            {
                return this._cdid;
            }
            set
            {
                this._cdid = value;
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
        /// reg_no, cd_name and bld_name are unvalidated strings; null and empty are both accepted.
        /// </summary>
        public string reg_no
        {
            get
            {
                return this._regNo;
            }
            set
            {
                this._regNo = value;
            }
        }

        public string cd_name
        {
            get
            {
                return this._cdName;
            }
            set
            {
                this._cdName = value;
            }
        }

        public string bld_name
        {
            get
            {
                return this._bldName;
            }
            set
            {
                this._bldName = value;
            }
        }

        /// <summary>
        /// no_floor and no_room are strings, like Building's fields of the same names, so numeric
        /// use needs parsing. Nothing here checks them against the Cd_room rows that share this
        /// cdid.
        /// </summary>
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

        /// <summary>
        /// create_at and modify_at remain null unless assigned.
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
        /// price_per_meter is an int? here but a double? on Cd_room and Building. Copying a room or
        /// building price into it needs a cast that drops the fraction, so 1250.75 becomes 1250.
        /// </summary>
        public int? price_per_meter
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

        /// <summary>
        /// tambon_id and condo_code are strings, so codes with leading zeros keep them.
        /// </summary>
        public string tambon_id
        {
            get
            {
                return this._tambonId;
            }
            set
            {
                this._tambonId = value;
            }
        }

        public string condo_code
        {
            get
            {
                return this._condoCode;
            }
            set
            {
                this._condoCode = value;
            }
        }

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
        /// old_cid is an int separate from the cdid key and defaults to 0.
        /// </summary>
        public int old_cid
        {
            get
            {
                return this._oldCid;
            }
            set
            {
                this._oldCid = value;
            }
        }
    }
}
