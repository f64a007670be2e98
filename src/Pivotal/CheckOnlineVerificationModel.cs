/*
 * Carries a patient id, an IsIncrease flag and an optional Source.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class CheckOnlineVerificationModel
    {
        [Required] public long PatientId { get; set; }
        [Required] public bool IsIncrease { get; set; }
        public string Source { get; set; }
    }
}
