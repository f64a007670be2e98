/*
 * Activation input: username, token and form code are required strings, while patient id,
 * verification method, BankIdSub, source and language carry no validation.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.OnlineContract
{
    public class ActivateAccountModel
    {
        [Required] public string Username { get; set; }

        [Required] public string Token { get; set; }

        [Required] public string FormCode { get; set; }

        public long PatientId { get; set; }

        public VerificationMethodEnum VerificationMethod { get; set; }

        public string BankIdSub { get; set; }

        public string Source { get; set; }

        public string Language { get; set; }
    }
}
