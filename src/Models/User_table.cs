/*
 * Maps user_table rows keyed by uid. Each row holds a login name, a pass_word, first and last
 * names, role and status codes, and a token string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace LTax4.Models
{
    [Table("user_table")]
    public class User_table
    {
        public User_table()
        {
        }

        [Key]
        public int uid { get; set; }
        public string username { get; set; }
        public string pass_word { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public int role { get; set; }
        public int u_status { get; set; }
        public string token { get; set; }
    }
}
