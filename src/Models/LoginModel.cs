/*
 * Login form input; both fields are required by model validation.
 */
using System.ComponentModel.DataAnnotations;

namespace LTax4.Models {
    public class LoginModel {
        [Required]
        public string username {get;set;}
        [Required]
        public string password {get;set;}
    }
}
