/*
 * Entity for rows of the jobs table, keyed by id; job_type, param and flag are stored as given,
 * without checks.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models.task
{
	[Table("jobs")]
	public class LtaxTask
	{
		public LtaxTask()
		{
		}
        [Key]
        public int id { get; set; }
		public int job_type { get; set; }
		public string param { get; set; }
		public int flag { get; set; }
		public DateTime modify_at { get; set; }
	}
}
