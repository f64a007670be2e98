/*
 * Answers an email check for a registration form, with flags for an already active account or a
 * taken username, plus redirect data. FormCode is a Guid here, while request models carry it as a
 * string.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class CheckEmailResponseModel
    {
        public Guid FormCode { get; set; }
        public string Email { get; set; }
        public bool IsMobileApp { get; set; }
        public bool IsAlreadyActive { get; set; }
        public bool IsUsernameTaken { get; set; } 
        public string Target { get; set; }
        public string ReturnUrl { get; set; }
        public string SourceUrl { get; set; }
        public VerificationMethodEnum? VerificationMethod { get; set; }
    }
}
