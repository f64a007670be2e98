/*
 * Returns the check progress state for a form, with its source URL and applicant id.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoProgressResponseModel
    {
        public OnfidoProgressStateEnum State { get; set; }
        public string SourceUrl { get; set; }
        public string ApplicantId { get; set; } // need for client side SDK
        public string FormCode { get; set; }
    }
}
