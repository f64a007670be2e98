/*
 * Returns the verification result, another account name where one applies, and the form's target,
 * URLs and email.
 */
namespace IdentityApiModel.Registrations
{
    public class VerifyResponseModel
    {
        public VerificationResultEnum Result { get; set; }
        public string OtherAccount { get; set; }
        public string Target { get; set; }
        public string SourceUrl { get; set; }
        public string ReturnUrl { get; set; }
        public string Email { get; set; }
    }
}
