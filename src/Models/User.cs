/*
 * Declares the user-service contract (login, lookup by id, token check) and the role codes, which
 * are string constants grouped by their leading digit.
 */
namespace LTax4.Models
{
    public interface IUserService
    {
        User_table Authenticate(string username, string password);
        User_table getUserById(string userId);
        bool checkTokenExpire(string token);
    }

    public static class Role
    { // u_status 0 is can login, 1 can't login
        /// <summary>
        /// Role codes are compared as strings; the 201 to 204 codes share the leading digit of the
        /// 200 asset-admin code.
        /// </summary>
        public const string Admin = "100";
                public const string AssetAdmin = "200";
                        public const string AssetAddEdit = "201";
                        public const string AssetEdit = "202";
                        public const string AssetEditDel = "203";
                        public const string AssetViewer = "204";
        public const string AssesmentAdmin = "300";
        public const string PaymentAdmin = "400";
    }
}
