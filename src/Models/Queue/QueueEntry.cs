/*
 * Maps each row of the que table to an object keyed by qid, carrying owner, status and creator
 * fields plus creation and modification timestamps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.Queue
{
    [Table("que")]
    public class QueueEntry
    {
        public QueueEntry()
        {
        }
        [Key]
        public int qid { get; set; }
        public int owner_id { get; set; }
        public string flname { get; set; }
        public int annual { get; set; }
        public int status { get; set; }
        public int create_by { get; set; }
        public string create_by_name { get; set; }
        /// <summary>
        /// Non-nullable, so an entry built without setting it holds DateTime.MinValue.
        /// </summary>
        public DateTime create_at { get; set; }
        public DateTime modify_at { get; set; }
    }
}
