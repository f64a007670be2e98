/*
 * Input for an elevate request. It carries email, consents, client address, target and URLs,
 * verification method, mobile app details, and optional name, phone, password and promo code.
 */
namespace IdentityApiModel.Registrations
{
    /// <summary>
    /// Has the same properties as CreateFormModel but shares no base type with it, so the two must
    /// be changed together by hand.
    /// </summary>
    public class ElevateModel
    {
        public string Email { get; set; }
        public bool IsAgreementGeneral { get; set; }
        public bool IsAgreementMarketing { get; set; }
        public string RemoteIpAddress { get; set; }
        public string Target { get; set; }
        public string SourceUrl { get; set; }
        public string ReturnUrl { get; set; }
        public string VerificationMethod { get; set; }
        public string MobileAppPlatform { get; set; }
        public string MobileAppPlatformVer { get; set; }
        public int? MobileVersionCode { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string PhoneCode { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
        public string PromoCode { get; set; }
    }
}
