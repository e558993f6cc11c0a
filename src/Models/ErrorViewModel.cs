/*
 * Holds the request id for the error page and reports whether it exists.
 */
namespace LTax4.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }

        public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);
    }
}
