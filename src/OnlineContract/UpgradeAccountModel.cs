/*
 * Upgrade input naming the user and patient, the verification method, BankIdSub, a replace-patient
 * flag and a source.
 */
namespace IdentityApiModel.OnlineContract
{
    public class UpgradeAccountModel
    {
        public string Username { get; set; }

        public long PatientId { get; set; }

        public VerificationMethodEnum VerificationMethod { get; set; }

        public string BankIdSub { get; set; }

        public bool IsReplacePatient { get; set; }

        public string Source { get; set; }
    }
}
