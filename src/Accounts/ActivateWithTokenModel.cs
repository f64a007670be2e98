/*
 * Carries a username, password and token as three independent settable strings.
 */
namespace IdentityApiModel.Accounts
{
    public class ActivateWithTokenModel
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }
    }
}
