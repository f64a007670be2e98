/*
 * Asks for a PIN for a patient id by the given notification method, with an optional Source.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.Pivotal
{
    public class SendPINRequestModel
    {
        [Required] public long PatientId { get; set; }

        [Required] public NotificationMethodEnum NotificationMethod { get; set; }

        public string Source { get; set; }
    }
}
