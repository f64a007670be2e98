/*
 * Holds user details tied to a temporary token: username, language, target and redirect URL.
 */
namespace IdentityApiModel.TemporaryToken
{
    public class UserInfoModel
    {
        public string Username { get; set; }
        public string Language { get; set; }
        public string Target { get; set; }
        public string RedirectUrl { get; set; }
    }
}
