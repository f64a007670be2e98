/*
 * Carries a Hash, PIN, password and three consent flags, with no validation attributes, so every
 * value is optional here.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public class RegistrationRequestModel
    {
        public string Hash { get; set; }

        public string PIN { get; set; }

        public string Password { get; set; }

        public bool ConsentGeneral { get; set; }

        public bool ConsentMarketing { get; set; }

        public bool ConsentIdentity { get; set; }
    }
}
