/*
 * Carries only a username string; the class has no other members.
 */
namespace IdentityApiModel.Accounts
{
    public class CreateGPOnlineAgreementModel
    {
        public string Username { get; set; }
    }
}
