/*
 * Holds the stored state of one registration form. This covers the email verification PIN, send
 * time and attempt count, the state, consents, patient and account links, identity check details,
 * target and URLs, and three RegistrationInfoModel snapshots.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class FormDataModel
    {
        public long Id { get; set; }
        /// <summary>
        /// Id is a numeric key, while Code is the Guid form identifier; other models carry a form
        /// code as FormCode, either as a string or as a Guid.
        /// </summary>
        public Guid Code { get; set; }
        public string Email { get; set; }
        public string EmailVerificationPin { get; set; }
        public DateTime? EmailVerificationSentTime { get; set; }
        public int? EmailVerificationAttempts { get; set; }
        public RegistrationStateEnum State { get; set; }
        public DateTime SysCreated { get; set; }
        public string RemoteIPAddress { get; set; }
        /// <summary>
        /// Consent flags are nullable, so null, meaning not given, stays distinct from false.
        /// </summary>
        public bool? IsAgreementGeneral { get; set; }
        public bool? IsAgreementMarketing { get; set; }
        public long? PatientId { get; set; }
        public bool IsAccountCreated { get; set; }
        public string BankIdSub { get; set; }
        public bool IsPatientAnonymous { get; set; }
        public bool IsUpgrade { get; set; }
        public bool IsElevate { get; set; }
        public bool IsAgreementProcessed { get; set; }
        public string MobileAppPlatform { get; set; }
        public string MobileAppPlatformVer { get; set; }
        public int? MobileAppVersionCode { get; set; }
        public string Target { get; set; }
        public string SourceUrl { get; set; }
        public string ReturnUrl { get; set; }
        public VerificationMethodEnum? VerificationMethod { get; set; }
        public bool IsOnfidoMobile { get; set; }

        /// <summary>
        /// Three independent slots for personal details. Each may be null, and none is derived from
        /// another within this class.
        /// </summary>
        public RegistrationInfoModel VerifiedInfo { get; set; }
        public RegistrationInfoModel JIPInfo { get; set; }
        public RegistrationInfoModel UserInfo { get; set; }
    }
}
