/*
 * Request with a required Hash and Email plus an optional Source.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.MojeBRAMELOR
{
    public class SendPinModel
    {
        [Required] public string Hash { get; set; }

        [Required] public string Email { get; set; }

        public string Source { get; set; }
    }
}
