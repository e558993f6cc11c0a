/*
 * Maps the "annual" table: an id key and two integer columns, annual and current.
 */
namespace LTax4.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("annual")]
    public class Annual
    {
        private int _id;
        private int _annual;
        private int _current;

        public Annual()
        {
        }

        [Key]
        public int id
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Both ints default to 0 when not set, so an unset value looks the same as a stored zero.
        /// </summary>
        public int annual
        {
            get
            {
                return this._annual;
            }
            set
            {
                this._annual = value;
            }
        }

        public int current
        {
            get
            {
                return this._current;
            }
            set
            {
                this._current = value;
            }
        }
    }
}
