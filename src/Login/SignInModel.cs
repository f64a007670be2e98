/*
 * Carries a username and password for sign-in.
 */
namespace IdentityApiModel.Login
{
    public class SignInModel
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }
}
