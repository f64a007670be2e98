/*
 * Bundles username, password and ClientId strings into one settable object.
 */
namespace IdentityApiModel.Accounts
{
    public class CheckPasswordModel
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string ClientId { get; set; }
    }
}
