/*
 * Holds one room line for listing: its sequence, cdrid, room number, and address, floor, area, use
 * and owner name as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models {
    public class CondoRoomView {
        public CondoRoomView () { }

        /// <summary>
        /// Read from the column named no.
        /// </summary>
        [Column("no")]
        public int RoomSeq { get; set; }
        public int cdrid { get; set; }
        public string room_no { get; set; }
        public string address { get; set; }
        public string floor { get; set; }
        public string area { get; set; }
        public string used { get; set; }
        public string owner_name { get; set; }
    }
}
