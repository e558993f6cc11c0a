/*
 * Maps rows of the survey_photo table, keyed by aid. Each row pairs a stored file name with a
 * position and a parcel code.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("survey_photo")]
    public class Photo
    {
        public Photo()
        {
        }

        [Key]
        public int aid { get; set; }
        /// <summary>
        /// lat and lng are strings, so they must be parsed before numeric use.
        /// </summary>
        public string lat { get; set; }
        public string lng { get; set; }
        public string filename { get; set; }
        public string parcel_code { get; set; }
    }
}
