/*
 * Sends a form code with optional extra personal details for verification.
 */
namespace IdentityApiModel.Registrations
{
    public class VerifyModel
    {
        public string FormCode { get; set; }
        public RegistrationInfoModel ExtraUserInfo { get; set; }
    }
}
