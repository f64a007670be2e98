/*
 * Holds a single username string as the whole payload, with no other data.
 */
namespace IdentityApiModel.Accounts
{
    public class ActivateAccountModel
    {
        public string Username { get; set; }
    }
}
