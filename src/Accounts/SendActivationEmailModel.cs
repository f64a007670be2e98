/*
 * Carries a single username string and no other data.
 */
namespace IdentityApiModel.Accounts
{
    public class SendActivationEmailModel
    {
        public string Username { get; set; }
    }
}
