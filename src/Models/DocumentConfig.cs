/*
 * Entity row for the lt_config table: a numeric key with a description, a value and an annual, all
 * three held as text.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("lt_config")]
    public class DocumentConfig
    {
        private int _lt_id;
        private string _lt_desc;
        private string _lt_val;
        /// <summary>
        /// Held as a string here, while other models in this program hold the annual as an int, so
        /// matching on it needs a conversion.
        /// </summary>
        private string _annual;

        public DocumentConfig()
        {
        }

        [System.ComponentModel.DataAnnotations.Key]
        public int lt_id
        {
            get
            {
                return _lt_id;
            }
            set
            {
                _lt_id = value;
            }
        }

        public string lt_desc
        {
            get
            {
                return _lt_desc;
            }
            set
            {
                _lt_desc = value;
            }
        }

        /// <summary>
        /// Every value is stored as text whatever it stands for, so callers parse it themselves.
        /// </summary>
        public string lt_val
        {
            get
            {
                return _lt_val;
            }
            set
            {
                _lt_val = value;
            }
        }

        public string annual
        {
            get
            {
                return _annual;
            }
            set
            {
                _annual = value;
            }
        }
    }
}
