/*
 * Carries a single Token string in reply to sign-in.
 */
namespace IdentityApiModel.Login
{
    public class SignInResponseModel
    {
        public string Token { get; set; }
    }
}
