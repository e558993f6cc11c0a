/*
 * Entity Framework Core entity for the pa table, keyed by pa_id, holding one owner's yearly
 * assessment number, date, tax, reductions, net tax and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Mvc;
namespace LTax4.Models.assesment {
    [Table("pa")]
    public class PropertyAssessment
    {     
        [Key] 
        public int pa_id {get;set;} 
        public int annual { get; set; }
        public int owner_id { get; set; }
        public string pa_no { get; set; }
        public DateTime? pa_date { get; set; }
        public double pa_tax { get; set; }
        /// <summary>
        /// Both reductions default to 0 for new objects but stay null when the column is null on
        /// load.
        /// </summary>
        public double? reduce_tax_law { get; set; } = 0;
        public double? reduce_tax { get; set; } = 0;
        public double net_tax { get; set; }
        public string remark { get; set; }
        public string old_tax { get; set; }
        public string reduce_tax_law_percent { get; set; }
        public DateTime? create_at { get; set; }
        public DateTime? modify_at { get; set; }
        public int create_by { get; set; }
    }
}
