/*
 * Plain data holders for a report, with no logic in any of the types. LandParcel is one row that
 * combines land values (ids, location names, areas) with building values. PDS3Model groups a named
 * list of those rows. PDS3Management is mapped by data annotations to the pds_management table.
 * Each property reads and writes its own private field, and the shown code does not link
 * PDS3Management to the other two types.
 */
using System;
using System.Collections.Generic;
using AutoMapper;

namespace LTax4.Models.report {
    /// <summary>
    /// One flat row holding both land and building values; every area and use figure is a string,
    /// so totals or comparisons need parsing by the caller, and unset strings stay null while the
    /// four integer ids default to 0.
    /// </summary>
    public class LandParcel {
        private string _no;
        private int _lid;
        private int _luid;
        private int _bid;
        private int _buid;
        private string _org_name;
        private string _land_type;
        private string _dn;
        private string _ln;
        private string _sn;
        private string _location;
        private string _rai;
        private string _yawn;
        private string _wa;
        private string _agri;
        private string _living;
        private string _other;
        private string _wasteland;
        private string _mixused;
        private string _b_order;
        private string _address;
        private string _b_type;
        private string _b_cat;
        private string _area;
        private string _b_agri;
        private string _b_living;
        private string _b_other;
        private string _b_waste;
        private string _b_older;
        private string _remark;
        public LandParcel () {

        }
        public string ParcelNumber { get => _no; set => _no = value; }
        public int LandId { get => _lid; set => _lid = value; }
        public int LandUniqueId { get => _luid; set => _luid = value; }
        public int BuildingId { get => _bid; set => _bid = value; }
        public int BuildingUniqueId { get => _buid; set => _buid = value; }
        public string org_name { get => _org_name; set => _org_name = value; }
        public string land_type { get => _land_type; set => _land_type = value; }
        public string DistrictName { get => _dn; set => _dn = value; }
        public string LaneName { get => _ln; set => _ln = value; }
        public string StreetName { get => _sn; set => _sn = value; }
        public string location { get => _location; set => _location = value; }
        public string RaiArea { get => _rai; set => _rai = value; }
        /// <summary>
        /// Backing fields do not share the property names (NganArea stores _yawn, ParcelNumber
        /// stores _no), so any rename must keep each property paired with the same field.
        /// </summary>
        public string NganArea { get => _yawn; set => _yawn = value; }
        public string WahArea { get => _wa; set => _wa = value; }
        public string AgriculturalArea { get => _agri; set => _agri = value; }
        public string living { get => _living; set => _living = value; }
        public string other { get => _other; set => _other = value; }
        public string wasteland { get => _wasteland; set => _wasteland = value; }
        public string mixused { get => _mixused; set => _mixused = value; }
        public string b_order { get => _b_order; set => _b_order = value; }
        public string address { get => _address; set => _address = value; }
        public string b_type { get => _b_type; set => _b_type = value; }
        public string BuildingCategory { get => _b_cat; set => _b_cat = value; }
        public string TotalArea { get => _area; set => _area = value; }
        public string b_agri { get => _b_agri; set => _b_agri = value; }
        public string b_living { get => _b_living; set => _b_living = value; }
        public string b_other { get => _b_other; set => _b_other = value; }
        public string b_waste { get => _b_waste; set => _b_waste = value; }
        public string b_older { get => _b_older; set => _b_older = value; }
        public string remark { get => _remark; set => _remark = value; }
    }
    /// <summary>
    /// The Table attribute fixes the table name apart from the class name, so renaming the class
    /// does not change the mapped table.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("pds_management")]
    public class PDS3Management {
        private int _pds_no;
        private int _annual;
        private int _create_no;
        private DateTime _create_at;
        public PDS3Management () {

        }
        /// <summary>
        /// Key marks the record's identity and Column pins it to pds_no; the other three properties
        /// carry no Column attribute, so under these annotations their property names serve as
        /// column names, and renaming them changes the mapping.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column("pds_no")]
        public int PdsNumber { get => _pds_no; set => _pds_no = value; }
        public int annual { get => _annual; set => _annual = value; }
        public int create_no { get => _create_no; set => _create_no = value; }
        /// <summary>
        /// Stays DateTime.MinValue until assigned, because the constructor sets nothing.
        /// </summary>
        public DateTime create_at { get => _create_at; set => _create_at = value; }
    }
    public class PDS3Model {
        private List<LandParcel> _data;
        private string _name;
        public PDS3Model () {

        }
        /// <summary>
        /// Starts as null because the constructor creates no list, so a caller must assign one
        /// before adding rows or iterating.
        /// </summary>
        public List<LandParcel> Data { get => _data; set => _data = value; }
        public string Name { get => _name; set => _name = value; }
    }
}
