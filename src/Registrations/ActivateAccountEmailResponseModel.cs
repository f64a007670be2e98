/*
 * Describes the outcome of activating an account by email: the state, form code, mobile flag,
 * target, URLs, verification method and username.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class ActivateAccountEmailResponseModel
    {
        public ActivationStateEnum ActivationState { get; set; }
        public Guid? FormCode { get; set; }
        public bool IsMobile { get; set; }
        public string Target { get; set; }
        public string ReturnUrl { get; set; }
        public string SourceUrl { get; set; }
        public VerificationMethodEnum? VerificationMethod { get; set; }
        public string Username { get; set; }
        
        /// <summary>
        /// Declared explicitly because adding the two-argument constructor removes the implicit
        /// parameterless one.
        /// </summary>
        public ActivateAccountEmailResponseModel() { }

        /// <summary>
        /// Sets only the form code and mobile flag. Other members stay null, and ActivationState
        /// keeps the enum's zero value.
        /// </summary>
        public ActivateAccountEmailResponseModel(Guid? formCode, bool isMobile)
        {
            FormCode = formCode;
            IsMobile = isMobile;
        }
    }
}
