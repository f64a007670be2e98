/*
 * Links a form code to the applicant and check ids of a newly created identity check.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoCreateCheckModel
    {
        public string FormCode { get; set; }
        public string ApplicantId { get; set; }
        public string CheckId { get; set; }
    }
}
