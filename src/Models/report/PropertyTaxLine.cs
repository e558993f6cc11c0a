/*
 * Holds one line of land, land-use, building and building-use values, from identifiers and owner
 * references through area breakdowns, building attributes, prices, depreciation, reductions and
 * tax amounts. Every property only stores and returns its private field. Nothing computes one
 * value from another, so totals such as net_asset_price or total_tax hold exactly what a caller
 * assigned. Non-nullable ints default to 0, while Double? and int? members default to null, so
 * only the nullable members can tell an unset figure from a real zero. Owner and owner_name are
 * independent of each other and of the owner id fields.
 */
using System;
namespace LTax4.Models.report
{
    public class PropertyTaxLine
    {
        /// <summary>
        /// The constructor sets nothing, so every member starts at its type default and a caller
        /// must fill whatever it needs.
        /// </summary>
        public PropertyTaxLine()
        {
        }

        //-1. ไอดี ทรัพย์สิน
        private int _id;
        /// <summary>
        /// This and the following identifiers through b_owner_id are non-nullable ints, so a value
        /// never assigned reads 0 and cannot be told apart from a real 0.
        /// </summary>
        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        //-2. ไอดีที่ดิน
        private int _lid;
        public int lid
        {
            get
            {
                return _lid;
            }
            set
            {
                _lid = value;
            }
        }
        //-3. ไอดีการใช้ที่ดิน
        private int _luid;
        public int luid
        {
            get
            {
                return _luid;
            }
            set
            {
                _luid = value;
            }
        }
        //-4. ไอดีสิ่งปลูกสร้าง
        private int _bid;
        public int bid
        {
            get
            {
                return _bid;
            }
            set
            {
                _bid = value;
            }
        }
        //-5. รหัสการใช้สิ่งปลูกสร้าง
        private int _buid;
        public int buid
        {
            get
            {
                return _buid;
            }
            set
            {
                _buid = value;
            }
        }
        //-6. รหัสเจ้าของที่ดิน
        private int _l_owner_id;
        public int l_owner_id
        {
            get
            {
                return _l_owner_id;
            }
            set
            {
                _l_owner_id = value;
            }
        }
        //-7. รหัสเจ้าของสิ่งปลูกสร้าง
        private int _b_owner_id;
        /// <summary>
        /// Kept separate from l_owner_id with no check that they match; for example, a building
        /// owner 12 on land owned by 7 is stored as given.
        /// </summary>
        public int b_owner_id
        {
            get
            {
                return _b_owner_id;
            }
            set
            {
                _b_owner_id = value;
            }
        }

        //-8. เลขที่
        private int _no;
        public int no
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
            }
        }
        //-9. เลขที่ชั่วคราว
        private int _no_tmp;
        /// <summary>
        /// no_tmp and no are independent ints, and setting one never changes the other.
        /// </summary>
        public int no_tmp
        {
            get
            {
                return _no_tmp;
            }
            set
            {
                _no_tmp = value;
            }
        }
        //-10. เจ้าของที่ดิน
        private string _org_name;
        public string org_name
        {
            get
            {
                return _org_name;
            }
            set
            {
                _org_name = value;
            }
        }
        //-11. คำนำหน้าเจ้าของที่ดิน
        private string _land_type;
        public string land_type
        {
            get
            {
                return _land_type;
            }
            set
            {
                _land_type = value;
            }
        }
        //-12. รหัสคำนำหน้าเจ้าของที่ดิน
        private int _l_type_id;
        /// <summary>
        /// l_type_id is an int kept beside the string land_type; the class does not keep the code
        /// and the text in step.
        /// </summary>
        public int l_type_id
        {
            get
            {
                return _l_type_id;
            }
            set
            {
                _l_type_id = value;
            }
        }
        //-13. ตำบล
        private string _dn;
        public string dn
        {
            get
            {
                return _dn;
            }
            set
            {
                _dn = value;
            }
        }
        //-14. อำเภอ
        private string _ln;
        public string ln
        {
            get
            {
                return _ln;
            }
            set
            {
                _ln = value;
            }
        }
        //-15. สาขา
        private string _sn;
        public string sn
        {
            get
            {
                return _sn;
            }
            set
            {
                _sn = value;
            }
        }
        //-16. ทำเลที่ตั้ง
        private string _location;
        public string location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
            }
        }
        //-17. ไร่
        private string _rai;
        /// <summary>
        /// rai, yawn and wa are strings, unlike the Double? area members, so arithmetic needs
        /// parsing; double.Parse("2") gives 2, while null or non-numeric text throws.
        /// </summary>
        public string rai
        {
            get
            {
                return _rai;
            }
            set
            {
                _rai = value;
            }
        }
        //-18. งาน
        private string _yawn;
        public string yawn
        {
            get
            {
                return _yawn;
            }
            set
            {
                _yawn = value;
            }
        }
        //-19. วา
        private string _wa;
        public string wa
        {
            get
            {
                return _wa;
            }
            set
            {
                _wa = value;
            }
        }
        //-20. เนื้อที่ - เกษตร
        private Double? _agri;
        /// <summary>
        /// Double? lets null mean not set while 0.0 is an explicit zero. In C#, arithmetic with a
        /// null operand yields null, so agri + living is null whenever either side is null.
        /// </summary>
        public Double? agri
        {
            get
            {
                return _agri;
            }
            set
            {
                _agri = value;
            }
        }
        //-21. เนื้อที่ - ที่อยู่อาศัย
        private Double? _living;
        public Double? living
        {
            get
            {
                return _living;
            }
            set
            {
                _living = value;
            }
        }
        //-22. เนื้อที่ - อื่นๆ
        private Double? _other;
        public Double? other
        {
            get
            {
                return _other;
            }
            set
            {
                _other = value;
            }
        }
        //-23. เนื้อที่ - ที่ดินว่างเปล่า
        private Double? _wasteland;
        public Double? wasteland
        {
            get
            {
                return _wasteland;
            }
            set
            {
                _wasteland = value;
            }
        }
        //-24. เนื้อที่ - ปนกัน
        private Double? _mixused;
        /// <summary>
        /// No sum is enforced across agri, living, other, wasteland and mixused, and none of them
        /// is checked against the rai, yawn and wa strings.
        /// </summary>
        public Double? mixused
        {
            get
            {
                return _mixused;
            }
            set
            {
                _mixused = value;
            }
        }
        //-25. ลำดับการใช้สิ่งปลูกสร้าง
        private int? _b_order;
        /// <summary>
        /// int?, so a line with no building use can leave b_order null instead of 0.
        /// </summary>
        public int? b_order
        {
            get
            {
                return _b_order;
            }
            set
            {
                _b_order = value;
            }
        }
        //-26. ที่อยู่
        private string _address;
        public string address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }
        //-27. ลักษณะของสิ่งปลูกสร้าง
        private string _b_type;
        public string b_type
        {
            get
            {
                return _b_type;
            }
            set
            {
                _b_type = value;
            }
        }
        //-28. ลักษณะของวัสดุ
        private string _b_mat;
        public string b_mat
        {
            get
            {
                return _b_mat;
            }
            set
            {
                _b_mat = value;
            }
        }
        //-29. เนื้อที่ สป. (ตร.ม.)
        private Double? _b_area;
        /// <summary>
        /// b_area is stored independently of b_agri, b_living, b_other and b_waste; setting b_area
        /// to 120 with parts of 50 and 40 keeps all three values as given.
        /// </summary>
        public Double? b_area
        {
            get
            {
                return _b_area;
            }
            set
            {
                _b_area = value;
            }
        }
        //-30. เกษตร
        private Double? _b_agri;
        public Double? b_agri
        {
            get
            {
                return _b_agri;
            }
            set
            {
                _b_agri = value;
            }
        }
        //-31. ที่อยู่อาศัย
        private Double? _b_living;
        public Double? b_living
        {
            get
            {
                return _b_living;
            }
            set
            {
                _b_living = value;
            }
        }
        //-32. อื่นๆ
        private Double? _b_other;
        public Double? b_other
        {
            get
            {
                return _b_other;
            }
            set
            {
                _b_other = value;
            }
        }
        //-33. สิ่งปลูกสร้างว่างเปล่า
        private Double? _b_waste;
        public Double? b_waste
        {
            get
            {
                return _b_waste;
            }
            set
            {
                _b_waste = value;
            }
        }
        //-34. อายุ
        private int? _b_age;
        /// <summary>
        /// Nullable, so an unknown age (null) stays distinct from an age of 0.
        /// </summary>
        public int? b_age
        {
            get
            {
                return _b_age;
            }
            set
            {
                _b_age = value;
            }
        }
        //-35. หมายเหตุ
        private string _remark;
        public string remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
            }
        }
        //-36. ประกาศครั้งแรกของที่ดิน
        private int _l_first;
        /// <summary>
        /// l_first and b_first are plain ints that default to 0 and accept any value.
        /// </summary>
        public int l_first
        {
            get
            {
                return _l_first;
            }
            set
            {
                _l_first = value;
            }
        }
        //-37. ประกาศครั้งแรกของสิ่งปลูกสร้าง
        private int _b_first;
        public int b_first
        {
            get
            {
                return _b_first;
            }
            set
            {
                _b_first = value;
            }
        }
        //-38. เลขที่ PDS
        private int _pds_no;
        public int pds_no
        {
            get
            {
                return _pds_no;
            }
            set
            {
                _pds_no = value;
            }
        }
        //-39. flag สำหรับการใช้งานภายใน
        private int _flag;
        /// <summary>
        /// flag is an int with no constants or checks here, so its values carry meaning only for
        /// the code that sets and reads them.
        /// </summary>
        public int flag
        {
            get
            {
                return _flag;
            }
            set
            {
                _flag = value;
            }
        }
        //-40. อัตราผสม
        private Double? _mix_ratio;
        /// <summary>
        /// mix_ratio is not applied to anything here; net_price_by_ratio is set separately and is
        /// not computed from it.
        /// </summary>
        public Double? mix_ratio
        {
            get
            {
                return _mix_ratio;
            }
            set
            {
                _mix_ratio = value;
            }
        }
        //-41. ประเภทการใช้ที่ดิน
        private int? _lu_type;
        public int? lu_type
        {
            get
            {
                return _lu_type;
            }
            set
            {
                _lu_type = value;
            }
        }
        //-42. ประเภทการใช้สิ่ง
        private int? _bu_type;
        public int? bu_type
        {
            get
            {
                return _bu_type;
            }
            set
            {
                _bu_type = value;
            }
        }
        //-43. flag ประกาศ pds 7
        private int? _flag_pds7;
        /// <summary>
        /// Unlike the int flag, flag_pds7 is nullable, so it can stay null when never set.
        /// </summary>
        public int? flag_pds7
        {
            get
            {
                return _flag_pds7;
            }
            set
            {
                _flag_pds7 = value;
            }
        }
        //-44. ราคา บาท/ต.ร.ว.
        private Double? _price_per_wa;
        /// <summary>
        /// price_per_wa, total_price and price_per_meter are not linked: setting price_per_wa to
        /// 5000 leaves total_price null until a caller assigns it.
        /// </summary>
        public Double? price_per_wa
        {
            get
            {
                return _price_per_wa;
            }
            set
            {
                _price_per_wa = value;
            }
        }
        //-45. ราคารวม
        private Double? _total_price;
        public Double? total_price
        {
            get
            {
                return _total_price;
            }
            set
            {
                _total_price = value;
            }
        }
        //-46. ราคา ตรม.
        private Double? _price_per_meter;
        public Double? price_per_meter
        {
            get
            {
                return _price_per_meter;
            }
            set
            {
                _price_per_meter = value;
            }
        }
        //-47. ราคาสิ่ง
        private Double? _b_price;
        public Double? b_price
        {
            get
            {
                return _b_price;
            }
            set
            {
                _b_price = value;
            }
        }
        //-48. อัตราค่าเสื่อม
        private int? _depreciation_rate;
        /// <summary>
        /// depreciation_rate is int? while depreciation_price is Double?, so a fractional rate
        /// cannot be stored; an explicit cast of 2.5 truncates toward zero to 2.
        /// </summary>
        public int? depreciation_rate
        {
            get
            {
                return _depreciation_rate;
            }
            set
            {
                _depreciation_rate = value;
            }
        }
        //-49. ค่าเสื่อม
        private Double? _depreciation_price;
        public Double? depreciation_price
        {
            get
            {
                return _depreciation_price;
            }
            set
            {
                _depreciation_price = value;
            }
        }
        //-50. ราคาทรัพย์หลังหัก
        private Double? _b_net_price;
        /// <summary>
        /// b_net_price is not computed from b_price and depreciation_price; all three keep whatever
        /// was last assigned.
        /// </summary>
        public Double? b_net_price
        {
            get
            {
                return _b_net_price;
            }
            set
            {
                _b_net_price = value;
            }
        }
        //-51. ราคาทรัพย์สิน
        private Double? _asset_price;
        public Double? asset_price
        {
            get
            {
                return _asset_price;
            }
            set
            {
                _asset_price = value;
            }
        }
        //-52. ราคาที่ลดหย่อน
        private Double? _reduce;
        public Double? reduce
        {
            get
            {
                return _reduce;
            }
            set
            {
                _reduce = value;
            }
        }
        //-53. ราคาทรัพย์สิน หัก ลดหย่อน
        private Double? _net_asset_price;
        /// <summary>
        /// net_asset_price is not computed from asset_price and reduce; with asset_price 1,000,000
        /// and reduce 500,000 it stays null unless a caller sets it.
        /// </summary>
        public Double? net_asset_price
        {
            get
            {
                return _net_asset_price;
            }
            set
            {
                _net_asset_price = value;
            }
        }
        //-54. อัตราภาษี
        private Double? _tax_rate;
        public Double? tax_rate
        {
            get
            {
                return _tax_rate;
            }
            set
            {
                _tax_rate = value;
            }
        }
        //-55. rate
        private string _tax_rate_text;
        /// <summary>
        /// tax_rate_text is a string kept apart from the numeric tax_rate, and updating one does
        /// not update the other.
        /// </summary>
        public string tax_rate_text
        {
            get
            {
                return _tax_rate_text;
            }
            set
            {
                _tax_rate_text = value;
            }
        }
        //-56. ภาษีรวม
        private Double? _total_tax;
        /// <summary>
        /// total_tax is stored as given; nothing here multiplies net_asset_price by tax_rate or
        /// subtracts reduce_tax from it.
        /// </summary>
        public Double? total_tax
        {
            get
            {
                return _total_tax;
            }
            set
            {
                _total_tax = value;
            }
        }
        //-57. ประเภทการเสียภาษี
        private int? _l_type;
        /// <summary>
        /// l_type is a separate int? from l_type_id and lu_type, and no relation among the three is
        /// enforced.
        /// </summary>
        public int? l_type
        {
            get
            {
                return _l_type;
            }
            set
            {
                _l_type = value;
            }
        }
        //-58. lu area
        private Double? _lu_area;
        public Double? lu_area
        {
            get
            {
                return _lu_area;
            }
            set
            {
                _lu_area = value;
            }
        }
        //-59. ราคาทรัพย์สุทธิตามสัดส่วนผสม
        private Double? _net_price_by_ratio;
        public Double? net_price_by_ratio
        {
            get
            {
                return _net_price_by_ratio;
            }
            set
            {
                _net_price_by_ratio = value;
            }
        }
        //-60. ใช้ประโยชน์ในครัวเรือนเดียวกัน
        private int _same_used;
        /// <summary>
        /// same_used is an int rather than a bool, so any integer is accepted.
        /// </summary>
        public int same_used
        {
            get
            {
                return _same_used;
            }
            set
            {
                _same_used = value;
            }
        }
        //-61. งวดภาษี
        private int _annual;
        public int annual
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
        //-62. รหัสการลด
        private int? _reduce_tax_code;
        /// <summary>
        /// reduce_tax_code, reduce_tax_percent and reduce_tax are not linked; setting the percent
        /// to 50 with total_tax 2000 leaves reduce_tax unset instead of filling it with 1000.
        /// </summary>
        public int? reduce_tax_code
        {
            get
            {
                return _reduce_tax_code;
            }
            set
            {
                _reduce_tax_code = value;
            }
        }
        //-63. ลดภาษีร้อยละ
        private Double? _reduce_tax_percent;
        public Double? reduce_tax_percent
        {
            get
            {
                return _reduce_tax_percent;
            }
            set
            {
                _reduce_tax_percent = value;
            }
        }
        //-64. จำนวนเงินที่ลด
        private Double? _reduce_tax;
        public Double? reduce_tax
        {
            get
            {
                return _reduce_tax;
            }
            set
            {
                _reduce_tax = value;
            }
        }
        private string _owner_name;
        /// <summary>
        /// owner_name is its own string; setting Owner does not update it, and setting it does not
        /// touch Owner.
        /// </summary>
        public string owner_name
        {
            get
            {
                return _owner_name;
            }
            set
            {
                _owner_name = value;
            }
        }
        //-เจ้าของ
        private Owner _Owner;
        /// <summary>
        /// The getter returns whatever the setter last stored; nothing in this class assigns Owner
        /// or reads the owner id fields to fill it.
        /// </summary>
        public Owner Owner
        {
            get
            {
                return _Owner;
            }
            set
            {
                _Owner = value;
            }
        }
    }
}
