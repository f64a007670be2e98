/*
 * Starts an identity check for a form with applicant id, SDK token, first name and surname.
 */
namespace IdentityApiModel.Registrations
{
    public class StartOnfidoModel
    {
        public string FormCode { get; set; }
        public string ApplicantId { get; set; }
        public string SdkToken { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
    }
}
