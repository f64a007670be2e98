/*
 * Holds just a username string as its entire content.
 */
namespace IdentityApiModel.Accounts
{
    public class LogoutAccountModel
    {
        public string Username { get; set; }
    }
}
