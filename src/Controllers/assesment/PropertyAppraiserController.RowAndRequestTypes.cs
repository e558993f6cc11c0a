using System.Security.Cryptography;
using System.Web;
using System.Net.Http;
using System.Security.Claims;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.EntityFrameworkCore;

using LTax4.Models;
using LTax4.Models.assesment;
using LTax4.Models.report;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Google.Apis.Storage.v1.Data;
using Google.Cloud.Storage.V1;
using SixLabors.ImageSharp;

namespace LTax4.Controllers.assesment
{
    public partial class PropertyAppraiserController : ControllerBase
    {
        private sealed partial class AppraisalRow
        {
            /// <summary>
            /// Each property here is a snake_case alias over a private backing field, so the
            /// serialized names stay fixed while the fields are named apart; renaming an alias
            /// changes the payload shape.
            /// </summary>
            public string pa_date { get { return paDateValue; } set { paDateValue = value; } }
            public string building_type { get { return buildingType; } set { buildingType = value; } }
            public string used { get { return usedValue; } set { usedValue = value; } }
            public string real_used { get { return realUsedValue; } set { realUsedValue = value; } }
            /// <summary>
            /// The eight amounts are nullable, so a line can carry no value for any step of
            /// the price-to-tax chain; zero and missing stay distinct.
            /// </summary>
            public double? asset_price { get { return assetPriceValue; } set { assetPriceValue = value; } }
            public double? asset_price_ratio { get { return assetPriceRatioValue; } set { assetPriceRatioValue = value; } }
            public double? reduce { get { return reduceValue; } set { reduceValue = value; } }
            public double? net_asset_price { get { return netAssetPriceValue; } set { netAssetPriceValue = value; } }
            public double? rate { get { return rateValue; } set { rateValue = value; } }
            public double? tax { get { return taxValue; } set { taxValue = value; } }
            public double? reduce_tax { get { return reduceTaxValue; } set { reduceTaxValue = value; } }
            public double? net_tax { get { return netTaxValue; } set { netTaxValue = value; } }
            /// <summary>
            /// Integer codes are not nullable, so an absent value reads as 0 rather than null.
            /// </summary>
            public int id { get { return idValue; } set { idValue = value; } }
            public int l_first { get { return lFirstValue; } set { lFirstValue = value; } }
            public int lid { get { return lidValue; } set { lidValue = value; } }
            public int asset_group { get { return assetGroupValue; } set { assetGroupValue = value; } }
            public int same_used { get { return sameUsedValue; } set { sameUsedValue = value; } }
            /// <summary>
            /// not_reduce reads and writes notReduceValue, which starts at 0.0, not null, unlike the
            /// eight amounts above.
            /// </summary>
            public double? not_reduce { get { return notReduceValue; } set { notReduceValue = value; } }
            public int b_first { get { return bFirstValue; } set { bFirstValue = value; } }
            public int cdrid { get { return cdridValue; } set { cdridValue = value; } }
            public int owner_id { get { return ownerIdValue; } set { ownerIdValue = value; } }
        }

        /// <summary>
        /// Carries an assessment together with its tax rates in one request body.
        /// </summary>
        public class BindPA
        {
            public PropertyAssessment pa { get; set; }
            public TaxRate[] taxrate { get; set; }

        }

        /// <summary>
        /// search_type selects how search_text is matched within the given annual year.
        /// </summary>
        public class PASearch
        {
            public int annual { get; set; }
            public int search_type { get; set; }
            public string search_text { get; set; }
        }

        /// <summary>
        /// The search_type values of PASearch.
        /// </summary>
        public enum PaPdsSearchType
        {
            PDS,
            DN,
            NAME,
            CONDO
        }

        /// <summary>
        /// reduceTaxPercent is a string while reduceTax and netTax are plain doubles, so this
        /// result always carries numbers, defaulting to 0 when unset.
        /// </summary>
        public class ResultTax
        {
            public int reduceTaxCode { get; set; }
            public string reduceTaxPercent { get; set; }
            public double reduceTax { get; set; }
            public double netTax { get; set; }
            public int asset_group { get; set; }

            public double usageReduce { get; set; }
            public double totalTax { get; set; }
            public TaxRate[] taxRate { get; set; }

            public string reduce_text { get; set; }
            public string remark { get; set; }

        }
    }
}
