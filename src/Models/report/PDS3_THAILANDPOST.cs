/*
 * Defines two flat record shapes for land and building survey data. PDS3_THAILANDPOST is a
 * CsvHelper row whose Name attributes set the column header for each owner, land, land-use,
 * building and mailing-address field. PDS3_VIEW is an entity mapped to the land_view table.
 * Neither class holds logic: each has an empty public constructor and settable properties that a
 * library fills or reads. Nearly every value is a string, so any numeric parsing or formatting
 * happens outside these types.
 */
using System;
using CsvHelper.Configuration.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.report
{
    //https://joshclose.github.io/CsvHelper/#automapping
    //PDS3_THAILANDPOST
    public class PDS3_THAILANDPOST
    {
        /// <summary>
        /// The empty public constructor lets CsvHelper create a row object before it assigns the
        /// properties by header name.
        /// </summary>
        public PDS3_THAILANDPOST()
        { }

        /// <summary>
        /// This is the only typed column in the class. Being nullable, a blank cell can become null
        /// instead of failing int conversion, while every other column passes through as raw text.
        /// </summary>
        [Name("Owner ID")]
        public Nullable<int> owner_id{get;set;}
        [Name("เจ้าของที่ดิน/ผู้ครอบครอบที่ดิน")]
        public string ownerName{get;set;}
        [Name("เลขที่ประจำตัวประชาชน/ทะเบียนนิติบุคคล")]
        public string ownerID{get;set;}
        [Name("ผู้ครอบครองหรือทำประโยชน์ในที่ดินของรัฐ")]
        public string NotOwnerName{get;set;}
        /// <summary>
        /// This header text is identical to ownerID's and oBID's. A written file therefore carries
        /// three header cells with the same text, and a lookup by name alone cannot tell them
        /// apart, so their column positions are what separate them.
        /// </summary>
        [Name("เลขที่ประจำตัวประชาชน/ทะเบียนนิติบุคคล")]
        public string NotOwnerID{get;set;}
        [Name("อยู่บ้านเลขที่")]
        public string oAddress{get;set;}
        [Name("ถนน")]
        public string oRoad{get;set;}
        [Name("ตรอก/ซอย")]
        public string oSoi{get;set;}
        [Name("ตำบล/แขวง")]
        public string oTambon{get;set;}
        [Name("อำเภอ/เขต")]
        public string oAmphur{get;set;}
        [Name("อำเภอจังหวัด")]
        public string oProvince{get;set;}
        [Name("โทร")]
        public string oTel{get;set;}
        [Name("เจ้าของสิ่งปลูกสร้าง")]
        public string oBName{get;set;}
        [Name("เลขที่ประจำตัวประชาชน/ทะเบียนนิติบุคคล")]
        public string oBID{get;set;}
        /// <summary>
        /// The building-owner address fields reuse the land-owner headers for house number, road,
        /// soi, tambon, amphoe, province and phone. Only oBMoo has no land-owner counterpart.
        /// </summary>
        [Name("อยู่บ้านเลขที่")]
        public string oBAddress{get;set;}
        [Name("หมู่ที่")]
        public string oBMoo{get;set;}
        [Name("ถนน")]
        public string oBRoad{get;set;}
        [Name("ตรอก/ซอย")]
        public string oBSoi{get;set;}
        [Name("ตำบล/แขวง")]
        public string oBTambon{get;set;}
        [Name("อำเภอ/เขต")]
        public string oBAmphoe{get;set;}
        [Name("อำเภอจังหวัด")]
        public string oBProvince{get;set;}
        [Name("โทร")]
        public string oBTel{get;set;}
        [Name("Land ID")]
        public string landID{get;set;}
        /// <summary>
        /// This header is also used by bNo, so the land and building sequence columns share the
        /// same header text.
        /// </summary>
        [Name("ที่")]
        public string landNo{get;set;}
        [Name("ประเภทที่ดิน")]
        public string landType{get;set;}
        [Name("เลขที่เอกสารสิทธิ์")]
        public string landDoc{get;set;}
        [Name("เลขที่ดิน")]
        public string landNumber{get;set;}
        [Name("หน้าสำรวจ")]
        public string survey{get;set;}
        [Name("สถานที่ตั้ง(หมู่ที่/ชุมชน/ตำบล)")]
        public string location{get;set;}
        /// <summary>
        /// The rai, ngan and wa area values stay as text, so no unit conversion or summing happens
        /// in this type.
        /// </summary>
        [Name("ไร่")]
        public string rai{get;set;}
        [Name("งาน")]
        public string ngan{get;set;}
        [Name("ตร.ว.")]
        public string wa{get;set;}
        [Name("Land Usage ID")]
        public string lu_id{get;set;}
        /// <summary>
        /// Each of the five land-use columns is a separate string, one per usage category. Lu_id
        /// carries the usage record's identifier alongside them.
        /// </summary>
        [Name("ประกอบเกษตรกรรม")]
        public string lu1{get;set;}
        [Name("อยู่อาศัย")]
        public string lu2{get;set;}
        [Name("อื่นๆ")]
        public string lu3{get;set;}
        [Name("ว่างเปล่า/ไม่ทำประโยชน์")]
        public string lu4{get;set;}
        [Name("ใช้ประโยชน์หลายประเภท")]
        public string lu5{get;set;}
        [Name("Building")]
        public string bid{get;set;}
        [Name("ที่")]
        public string bNo{get;set;}
        [Name("บ้านเลขที่")]
        public string bAddress{get;set;}
        [Name("ประเภทสิ่งปลูกสร้าง")]
        public string bType{get;set;}
        [Name("ลักษณะสิ่งปลูกสร้าง(ตึก/ไม้/ครึ่งตึกครึ่งไม้)")]
        public string bMat{get;set;}
        [Name("ขนาดพื้นที่รวมของสิ่งปลูกสร้าง(ตร.ม.)")]
        public string bArea{get;set;}
        /// <summary>
        /// The leading space makes this header a different string from lu1's. The bu2 to bu4
        /// headers below match lu2 to lu4 exactly.
        /// </summary>
        [Name(" ประกอบเกษตรกรรม")]
        public string bu1{get;set;}
        [Name("อยู่อาศัย")]
        public string bu2{get;set;}
        [Name("อื่นๆ")]
        public string bu3{get;set;}
        [Name("ว่างเปล่า/ไม่ทำประโยชน์")]
        public string bu4{get;set;}
        [Name("อายุโรงเรือนหรือสิ่งปลุกสร้าง(ปี)")]
        public string bAge{get;set;}
        [Name("หมายเหตุ")]
        public string notes{get;set;}
        [Name("Postcode")]
        public string Postcode{get;set;}
        [Name("QR Code")]
        public string qr{get;set;}
        /// <summary>
        /// The "Send to" prefix keeps the recipient address headers distinct from the owner address
        /// headers above, even where the remaining words match.
        /// </summary>
        [Name("Send to ID")]
        public string pop_id{get;set;}
        [Name("Send to ชื่อผู้รับ")]
        public string sName{get;set;}
        [Name("Send to อยู่บ้านเลขที่")]
        public string sAddress{get;set;}
        [Name("Send to หมู่ที่")]
        public string sMoo{get;set;}
        [Name("Send to ถนน")]
        public string sRoad{get;set;}
        [Name("Send to ตรอก / ซอย")]
        public string sSoi{get;set;}
        [Name("Send to ตำบล / แขวง")]
        public string sTambon{get;set;}
        [Name("Send to อำเภอ / เขต")]
        public string sAmphoe{get;set;}
        [Name("Send to จังหวัด")]
        public string sProvince{get;set;}
        [Name("Send to รหัสไปรษณีย์")]
        public string sPostcode{get;set;}
        [Name("Send to โทร")]
        public string sTel{get;set;}
    }

    /// <summary>
    /// The Table attribute binds this class to land_view instead of a name derived from the class.
    /// </summary>
    [Table("land_view")]
    public class PDS3_VIEW
    {
        public PDS3_VIEW()
        { }

        /// <summary>
        /// The Key attribute makes lid the entity key, so each row of land_view is identified by
        /// its land id.
        /// </summary>
        [Key]
        public int lid { get; set; }
        /// <summary>
        /// These ids are non-nullable ints, so any row read from land_view needs a value in each of
        /// these columns.
        /// </summary>
        public int luid { get; set; }
        public int bid { get; set; }
        public int buid { get; set; }
        public int l_owner_id { get; set; }
        public int b_owner_id { get; set; }
        public int no { get; set; }
        public string org_name { get; set; }
        public string land_type { get; set; }
        public string dn { get; set; }
        public string ln { get; set; }
        public string sn { get; set; }
        public string location { get; set; }
        /// <summary>
        /// The area and usage columns are strings here, as in the CSV row, so both types carry the
        /// same values as text without conversion.
        /// </summary>
        public string rai { get; set; }
        public string yawn { get; set; }
        public string wa { get; set; }
        public string agri { get; set; }
        public string living { get; set; }
        public string other { get; set; }
        public string wasteland { get; set; }
        public string mixused { get; set; }
        public string b_order { get; set; }
        public string address { get; set; }
        public string b_type { get; set; }
        public string b_mat { get; set; }
        public string b_area { get; set; }
        public string b_agri { get; set; }
        public string b_living { get; set; }
        public string b_other { get; set; }
        public string b_waste { get; set; }
        public string b_age { get; set; }
        public string remark { get; set; }
    }
}
