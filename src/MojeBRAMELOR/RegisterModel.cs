/*
 * Registration input where username, password, Hash and PIN must be non-empty strings; the consent
 * flags default to false when omitted and Source is optional.
 */
using System.ComponentModel.DataAnnotations;

namespace IdentityApiModel.MojeBRAMELOR
{
    public class RegisterModel
    {
        [Required] public string Username { get; set; }

        [Required] public string Password { get; set; }

        public bool ConsentGeneral { get; set; }

        public bool ConsentMarketing { get; set; }

        public bool ConsentIdentity { get; set; }

        [Required] public string Hash { get; set; }

        [Required] public string PIN { get; set; }

        public string Source { get; set; }
    }
}
