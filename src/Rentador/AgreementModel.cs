/*
 * Carries a username, general and marketing agreement flags and an optional Source.
 */
namespace IdentityApiModel.Rentador
{
    public class AgreementModel
    {
        public string Username { get; set; }

        public bool AgreementGeneral { get; set; }

        public bool AgreementMarketing { get; set; }

        public string Source { get; set; }
    }
}
