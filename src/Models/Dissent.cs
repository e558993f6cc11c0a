/*
 * Entity row for the dissent table, with ten properties each backed by a private field and ds_id
 * marked as the key. It has no methods or rules of its own, so every value is set and read through
 * its property.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;

namespace LTax4.Models
{
    /// <summary>
    /// The Table attribute maps the class to the dissent table; without other configuration, EF
    /// maps each property to a column with the same name.
    /// </summary>
    [Table("dissent")]
    public class Dissent
    {
        private int _ds_id;
        private int _ds_annual;
        private string _ds_name;
        private string _ds_pop_id;
        private string _ds_pa_id;
        /// <summary>
        /// Nullable, so a row with no date maps to null instead of DateTime.MinValue; the int
        /// fields below default to 0.
        /// </summary>
        private DateTime? _ds_date;
        private string _ds_notes;
        /// <summary>
        /// Plain int with no enum or range check, so any integer can be stored.
        /// </summary>
        private int _ds_status;

        /// <summary>
        /// Both staff fields start null and are not tied to the other fields by any rule here.
        /// </summary>
        private string _ds_staff;
        private string _ds_staff_comment;

        /// <summary>
        /// The Key attribute makes ds_id the primary key, which EF uses to tell rows apart on
        /// update and delete.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public int ds_id
        {
            get
            {
                return _ds_id;
            }
            set
            {
                _ds_id = value;
            }
        }
        public int ds_annual
        {
            get
            {
                return _ds_annual;
            }
            set
            {
                _ds_annual = value;
            }
        }
        public string ds_name
        {
            get
            {
                return _ds_name;
            }
            set
            {
                _ds_name = value;
            }
        }
        public string ds_pop_id
        {
            get
            {
                return _ds_pop_id;
            }
            set
            {
                _ds_pop_id = value;
            }
        }
        public string ds_pa_id
        {
            get
            {
                return _ds_pa_id;
            }
            set
            {
                _ds_pa_id = value;
            }
        }
        public DateTime? ds_date
        {
            get
            {
                return _ds_date;
            }
            set
            {
                _ds_date = value;
            }
        }
        public string ds_notes
        {
            get
            {
                return _ds_notes;
            }
            set
            {
                _ds_notes = value;
            }
        }
        public int ds_status
        {
            get
            {
                return _ds_status;
            }
            set
            {
                _ds_status = value;
            }
        }
        public string ds_staff
        {
            get
            {
                return _ds_staff;
            }
            set
            {
                _ds_staff = value;
            }
        }

        public string ds_staff_comment
        {
            get
            {
                return _ds_staff_comment;
            }
            set
            {
                _ds_staff_comment = value;
            }
        }
    }
}
