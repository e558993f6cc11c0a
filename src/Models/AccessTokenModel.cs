/*
 * Holds one access token string in a settable property, with no checks on its value.
 */
namespace LTax4.Models
{
    public class AccessTokenModel
    {
        private string _accessToken;

        public AccessTokenModel()
        {
        }

        public string accessToken
        {
            get
            {
                return this._accessToken;
            }
            set
            {
                this._accessToken = value;
            }
        }
    }
}
