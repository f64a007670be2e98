/*
 * Activation input with a required username and patient id, plus an optional external provider,
 * external sid, SSO account id and source.
 */
using IdentityApiModel.Accounts;
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class ActivateRequestModel
    {
        [Required] public string Username { get; set; }

        [Required] public long PatientId { get; set; }

        /// <summary>
        /// Nullable, so no provider need be given.
        /// </summary>
        public ExternalProviderEnum? ExternalProvider { get; set; }

        public string ExternalSid { get; set; }

        public string SSOAccountId { get; set; }

        public string Source { get; set; }
    }
}
