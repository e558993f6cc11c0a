/*
 * Maps the land_owner link table, where each row ties an owner_id to a land lid with a line
 * number. LandOwnerModel pairs such a link row with the OwnerDetail shown for that owner.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("land_owner")]
    public class LandOwner
    {
        [Key]
        public int id { get; set; }
        public int owner_id { get; set; }
        public int lid { get; set; }
        public int line_no { get; set; }        
        public int? guild_owner_id { get; set; }
    }

    public class LandOwnerModel
    {
        public LandOwner landOwner { get; set; }
        public OwnerDetail owner_detail { get; set; }
    }
}
