/*
 * Input for upgrading an existing account named by username, with client address, target and URLs,
 * verification method text and mobile app details. Unlike CreateFormModel, it has no email,
 * consents, names or password.
 */
namespace IdentityApiModel.Registrations
{
    public class UpgradeModel
    {
        public string Username { get; set; }
        public string RemoteIpAddress { get; set; }
        public string Target { get; set; }
        public string SourceUrl { get; set; }
        public string ReturnUrl { get; set; }
        public string VerificationMethod { get; set; }
        public string MobileAppPlatform { get; set; }
        public string MobileAppPlatformVer { get; set; }
        public int? MobileVersionCode { get; set; }
    }
}
