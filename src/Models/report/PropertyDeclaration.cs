/*
 * Carries one flat row of land and building values as a plain object with no table or key
 * attribute. Fields such as rai, yawn, wa, b_area and b_age are strings, while total_wa, prices,
 * dilution values, ratios and tax_rate are nullable doubles, so any numeric value may be absent.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.report
{
    public class PropertyDeclaration
    {
        public PropertyDeclaration()
        {
        }
        public string no { get; set; }
        public string doc_type { get; set; }
        public string sn { get; set; }
        public string dn { get; set; }
        public string location { get; set; }
        public string land_used_type { get; set; }
        public string rai { get; set; }
        public string yawn { get; set; }
        public string wa { get; set; }
        /// <summary>
        /// total_wa is a nullable double beside the string rai, yawn and wa, and this class holds
        /// no logic tying them together.
        /// </summary>
        public double? total_wa { get; set; }
        public double? price_per_wa { get; set; }
        public double? total_land_price { get; set; }
        public string b_no { get; set; }
        public string address { get; set; }
        public string b_type { get; set; }
        public string b_material { get; set; }
        public string b_used_type { get; set; }
        public string b_area { get; set; }
        public string b_area_ratio { get; set; }
        //พื้นที่ 
        public double? b_price_per_meter { get; set; }
        public double? b_total_price { get; set; }
        public string b_age { get; set; }
        public double? b_dilute { get; set; }
        public double? b_diff_dilute { get; set; }
        public double? total_asset_price { get; set; }
        public double? total_asset_price_ratio { get; set; }
        public double? reduce_law_price { get; set; }
        public double? net_asset_price { get; set; }
        public double? tax_rate { get; set; }
        /// <summary>
        /// tax_rate_text is a separate string beside the numeric tax_rate; nothing here keeps them
        /// in step, so each must be set on its own.
        /// </summary>
        public string tax_rate_text { get; set; }
        public string org_name { get; set; }
 }
    }
