/*
 * Same shape as ActivateRequestModel with an added required PIN string; the external provider is
 * nullable and the identifiers after it are optional.
 */
using IdentityApiModel.Accounts;
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class ActivateWithPINRequestModel
    {
        [Required] public string Username { get; set; }

        [Required] public long PatientId { get; set; }

        [Required] public string PIN { get; set; }

        public ExternalProviderEnum? ExternalProvider { get; set; }

        public string ExternalSid { get; set; }

        public string SSOAccountId { get; set; }

        public string Source { get; set; }
    }
}
