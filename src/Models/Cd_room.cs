/*
 * Maps the "cd_room" table, one row per cdrid key. A row describes a room on a floor with its
 * area, use type, pricing, notes and audit fields. cdid carries the key of a Condo row by the same
 * name, and old_cdrid and old_owner keep earlier identifiers. Each property is a direct accessor
 * over its own field, with no computed values.
 */
namespace LTax4.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("cd_room")]
    public class Cd_room
    {
        /// <summary>
        /// Non-nullable ints here start at 0 and nullable ones at null, so a new Cd_room has cdid 0
        /// until it is linked to a condo.
        /// </summary>
        private int _cdrid;
        private int _cdid;
        private int _oldCdrid;
        private int _annual;
        private string _floor;
        private string _address;
        private double? _area;
        private int? _useType;
        private int? _mainBuilding;
        private double? _pricePerMeter;
        private double? _totalPrice;
        private double? _totalArea;
        private string _notes;
        private DateTime? _createAt;
        private DateTime? _modifyAt;
        private int _uid;
        private int _assesmentStatus;
        private string _roomNo;
        private string _oldOwner;

        public Cd_room()
        {
        }

        [Key]
        public int cdrid
        {
            get
            {
                return this._cdrid;
            }
            set
            {
                this._cdrid = value;
            }
        }

        /// <summary>
        /// cdid matches Condo's key in name and type but has no foreign-key attribute, so this
        /// class enforces no link.
        /// </summary>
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

        public int old_cdrid
        {
            get
            {
                return this._oldCdrid;
            }
            set
            {
                this._oldCdrid = value;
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
        /// floor and room_no are strings, so sorting them as text puts "10" before "2". Parse them
        /// first when numeric order matters.
        /// </summary>
        public string floor
        {
            get
            {
                return this._floor;
            }
            set
            {
                this._floor = value;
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

        /// <summary>
        /// area and total_area are separate nullable doubles; neither is summed or copied from the
        /// other here.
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

        /// <summary>
        /// use_type and main_building are nullable ints, unlike Building.main_home, which is a
        /// non-nullable int.
        /// </summary>
        public int? use_type
        {
            get
            {
                return this._useType;
            }
            set
            {
                this._useType = value;
            }
        }

        public int? main_building
        {
            get
            {
                return this._mainBuilding;
            }
            set
            {
                this._mainBuilding = value;
            }
        }

        /// <summary>
        /// price_per_meter and total_price are nullable doubles stored as given. total_price is not
        /// computed from area times price_per_meter, so changing either of those leaves total_price
        /// as it was.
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

        public double? total_price
        {
            get
            {
                return this._totalPrice;
            }
            set
            {
                this._totalPrice = value;
            }
        }

        public double? total_area
        {
            get
            {
                return this._totalArea;
            }
            set
            {
                this._totalArea = value;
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
        /// create_at and modify_at stay null unless assigned.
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

        /// <summary>
        /// assesment_status is a non-nullable int that reads 0 until set. Its spelling is also the
        /// mapped column name.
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

        public string room_no
        {
            get
            {
                return this._roomNo;
            }
            set
            {
                this._roomNo = value;
            }
        }

        /// <summary>
        /// old_owner is free text, not a key to another row.
        /// </summary>
        public string old_owner
        {
            get
            {
                return this._oldOwner;
            }
            set
            {
                this._oldOwner = value;
            }
        }
    }
}
