/*
 * Reports a successful BankId step: the subject identifier and the verified personal data for a
 * form.
 */
namespace IdentityApiModel.Registrations
{
    public class BankIdSuccessModel
    {
        public string FormCode { get; set; }
        public string BankIdSub { get; set; }
        public RegistrationInfoModel VerifiedInfo { get; set; }
    }
}
