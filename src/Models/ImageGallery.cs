/*
 * Carries three image path strings and an integer description for one gallery image.
 */
using Microsoft.AspNetCore.Http;

namespace LTax4.Models
{
    public class ImageGallery {
        public string small {get;set;}
        public string medium  {get;set;}
        public string big  {get;set;}
        public int description  {get;set;}
    }
}
