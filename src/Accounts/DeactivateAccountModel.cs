/*
 * Names one account by its username string and carries nothing more.
 */
namespace IdentityApiModel.Accounts
{
    public class DeactivateAccountModel
    {
        public string Username { get; set; }
    }
}
