/*
 * Entity Framework Core entity for the assessment table, keyed by as_id, carrying owner, year,
 * reference, status and tax amounts with no logic of its own.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
namespace LTax4.Models.assesment {
    [Table("assessment")]
    public class Assessment
    {     
        [Key] 
        public int as_id {get;set;} 
        public int owner_id { get; set; }
        public int annual { get; set; }
        public string refNo { get; set; }
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}")]
        public DateTime? as_date { get; set; }
        public int uid { get; set; }
        public int as_status { get; set; }
        /// <summary>
        /// The nullable amounts start at 0 on new instances, but a row loaded with a null column
        /// leaves them null, so readers must handle both cases.
        /// </summary>
        public double? totalPrice { get; set; } = 0;
        public double? totalTax { get; set; } = 0;
        public double? reduceTax { get; set; } = 0;
        public double? netTax { get; set; } = 0;
        public string remark { get; set; }
    }
}
