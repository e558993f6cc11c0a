/*
 * Maps signboard_config rows keyed by aid. Each row holds a sign description with a fee and a sign
 * type for one annual value.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("signboard_config")]
    public class SignboardConfig
    {
        public SignboardConfig()
        {
        }

        [Key]
        public int aid { get; set; }
        public int annual { get; set; }
        public string sign_desc { get; set; }
        /// <summary>
        /// fee is text, so it must be parsed before any arithmetic.
        /// </summary>
        public string fee { get; set; }
        public int sign_type { get; set; }
    }
}
