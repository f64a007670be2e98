/*
 * Holds five settable strings, Username, ReturnUrl, ClientId, Company and Target, all null until
 * assigned.
 */
namespace IdentityApiModel.Accounts
{
    public class StartPasswordResetModel
    {
        public string Username { get; set; }

        public string ReturnUrl { get; set; }

        public string ClientId { get; set; }

        public string Company { get; set; }

        public string Target { get; set; }
    }
}
