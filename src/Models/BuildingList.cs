/*
 * Gives a flat row shape for listing buildings: a number, the building key and display text. It
 * has no table mapping of its own.
 */
namespace LTax4.Models
{
    public class BuildingList
    {
        /// <summary>
        /// no and bid are separate ints, so the numbering need not follow building keys. Both start
        /// at 0.
        /// </summary>
        private int _no;
        private int _bid;
        private string _address;
        /// <summary>
        /// building_type, room, floor and area are strings, even where Building holds numbers such
        /// as b_type or all_area. Filling them from a Building means converting each value to text
        /// and deciding what to show for null.
        /// </summary>
        private string _buildingType;
        private string _room;
        private string _floor;
        private string _area;

        public BuildingList()
        {
        }

        public int no
        {
            get
            {
                return this._no;
            }
            set
            {
                this._no = value;
            }
        }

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

        public string building_type
        {
            get
            {
                return this._buildingType;
            }
            set
            {
                this._buildingType = value;
            }
        }

        public string room
        {
            get
            {
                return this._room;
            }
            set
            {
                this._room = value;
            }
        }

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

        public string area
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
    }
}
