/*
 * Holds a signboard permit application as plain settable properties. It has no table or key
 * attribute, so it carries data rather than mapping a table.
 */
namespace LTax4.Models
{
    public class PermitApplication
    {
        public PermitApplication()
        {
        }

        public int annual { get; set; }
        public string org_name { get; set; }
        public string ownerName { get; set; }
        public string signName { get; set; }
        public string address { get; set; }
        public string moo { get; set; }
        public string soi { get; set; }
        public string road { get; set; }
        public string tambon { get; set; }
        public string amphoe { get; set; }
        public string province { get; set; }
        public string telephone { get; set; }
        public string signType { get; set; }
        /// <summary>
        /// Width, length and area are strings here, while Signboard keeps them as doubles, so they
        /// must be parsed before any arithmetic.
        /// </summary>
        public string width { get; set; }
        public string length { get; set; }
        public string area { get; set; }
        public int noSide { get; set; }
        public string signDesc { get; set; }
        public string location { get; set; }
        /// <summary>
        /// tax is a double, so it takes the computed amount directly without parsing.
        /// </summary>
        public double tax { get; set; }
        public string notes { get; set; }

    }
}
