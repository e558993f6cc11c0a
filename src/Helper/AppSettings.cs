/*
 * Carries a single Secret string, readable and settable through one property.
 */
namespace LTax4.Helper
{
    public class AppSettings
    {
        private string _secret;
        public AppSettings()
        {

        }

        public string Secret { get => _secret; set => _secret = value; }
    }
}
