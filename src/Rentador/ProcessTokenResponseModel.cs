/*
 * Returns a multiple-patients flag, the two agreement flags and a user name.
 */
namespace IdentityApiModel.Rentador
{
    public class ProcessTokenResponseModel
    {
        public bool IsMultiplePatients { get; set; }

        public bool IsAgreementGeneral { get; set; }
        public bool IsAgreementMarketing { get; set; }
        public string UserName { get; set; }
    }
}
