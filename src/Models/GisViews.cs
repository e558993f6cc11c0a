/*
 * Data shapes for GIS parcel lookups. CsvParcelView gathers a land record with its owner rows,
 * well rows and water sources in one result. The other four types map to database views or tables
 * by name. OwnerPropertyView is keyless, so EF Core reads its rows but never tracks or saves them.
 * GuildView, WellView and WaterSupply each have an id key.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace LTax4.Models
{
    /// <summary>
    /// The land information the GIS client shows for a parcel code (api/LTaxGIS/landinfo/search).
    /// </summary>
    public class CsvParcelView
    {
        public int lid { get; set; }
        public int? annual { get; set; }
        public string parcel_code { get; set; }
        public string dn { get; set; }
        public string rt { get; set; }
        public string oname { get; set; }
        public string district { get; set; }
        /// <summary>
        /// area is a non-nullable double, so a missing value reads as 0, while total_price stays
        /// nullable and price is kept as text.
        /// </summary>
        public double area { get; set; }
        public string size { get; set; }
        public string rows { get; set; }
        public string type_land_desc { get; set; }
        public string road { get; set; }
        public string price { get; set; }
        public double? total_price { get; set; }
        public string noted { get; set; }
        /// <summary>The owner rows of the land: OwnerPropertyView or GuildView rows.</summary>
        public IEnumerable<object> owners { get; set; }
        /// <summary>
        /// Holds WellView rows, so it carries the same id, annual, flag and dn fields as that view.
        /// </summary>
        public List<WellView> groundpath { get; set; }
        public List<string> watersources { get; set; }
    }

    /// <summary>One row a land and one of its owners (the owner_property view).</summary>
    [Table("owner_property")]
    [Keyless]
    public class OwnerPropertyView
    {
        public int? annual { get; set; }
        public int? flag { get; set; }
        public string dn { get; set; }
        public string oname { get; set; }
        public string price { get; set; }
        /// <summary>The owner's line number on the land.</summary>
        public int nm_in_land { get; set; }
    }

    [Table("guild_view")]
    public class GuildView
    {
        /// <summary>
        /// The key lets EF Core track GuildView rows, unlike the keyless OwnerPropertyView above.
        /// </summary>
        [Key]
        public int id { get; set; }
        public int? annual { get; set; }
        public int? flag { get; set; }
        public string dn { get; set; }
    }

    [Table("well_view")]
    public class WellView
    {
        [Key]
        public int id { get; set; }
        public int? annual { get; set; }
        public int? flag { get; set; }
        public string dn { get; set; }
    }

    /// <summary>
    /// Unlike the views above, this table has no annual or flag column, so its rows are not split
    /// by year.
    /// </summary>
    [Table("water_supply")]
    public class WaterSupply
    {
        [Key]
        public int id { get; set; }
        public string dn { get; set; }
        public string power { get; set; }
    }
}
