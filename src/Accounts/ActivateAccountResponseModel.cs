/*
 * Pairs a username with an SSOId string; both are settable and start as null.
 */
namespace IdentityApiModel.Accounts
{
    public class ActivateAccountResponseModel
    {
        public string Username { get; set; }

        public string SSOId { get; set; }
    }
}
