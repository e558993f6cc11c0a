/*
 * Maps each row of the condo_view table or view to an object through the DataAnnotations Table and
 * Key attributes, with id as the key. Each property passes straight through to its private field,
 * so values arrive exactly as the data layer materializes them. Unlike PDS4, no and area are
 * strings here, and there are no owner fields beyond name and address.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace LTax4.Models.report 
{
    /// <summary>
    /// The Table attribute binds the class to the name condo_view rather than to the class name;
    /// changing that string points the mapping at a different table or view, while renaming the
    /// class leaves it intact.
    /// </summary>
    [Table("condo_view")]
    public class PDS4_VIEW
    {
        private string _no;
        private Guid _id;
        private int _annual;
        private string _name;
        private string _condo_name;
        private string _reg_no;
        private string _dn;
        private string _sn;
        private string _tambon;
        private string _amphoe;
        private string _address;
        private string _area;
        public PDS4_VIEW() { }
        /// <summary>
        /// Key marks id as the primary key for mappers that honor DataAnnotations. Because Guid is
        /// a value type, an id never assigned is Guid.Empty rather than null.
        /// </summary>
        [Key]
        public Guid id {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        public int annual {
            get {
                return this._annual;
            }
            set {
                this._annual = value;
            }
        }
        public string name {
            get {
                return this._name;
            }
            set {
                this._name = value;
            }
        }
        public string no {
            get {
                return this._no;
            }
            set {
                this._no = value;
            }
        }
        public string condo_name {
            get {
                return this._condo_name;
            }
            set {
                this._condo_name = value;
            }
        }
        public string reg_no {
            get {
                return this._reg_no;
            }
            set {
                this._reg_no = value;
            }
        }
        public string dn {
            get {
                return this._dn;
            }
            set {
                this._dn = value;
            }
        }
        public string sn {
            get {
                return this._sn;
            }
            set {
                this._sn = value;
            }
        }
        public string tambon {
            get {
                return this._tambon;
            }
            set {
                this._tambon = value;
            }
        }
        public string amphoe {
            get {
                return this._amphoe;
            }
            set {
                this._amphoe = value;
            }
        }
        public string address {
            get {
                return this._address;
            }
            set {
                this._address = value;
            }
        }
        /// <summary>
        /// area is held as text, so any arithmetic on it needs parsing first; a null or non-numeric
        /// value will make decimal.Parse throw.
        /// </summary>
        public string area {
            get {
                return this._area;
            }
            set {
                this._area = value;
            }
        }
    }
}
