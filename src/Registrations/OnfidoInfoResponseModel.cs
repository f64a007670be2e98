/*
 * Returns the check info state for a form, with the source URL, first name, surname and mobile
 * flag.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoInfoResponseModel
    {
        public OnfidoInfoStateEnum State { get; set; }
        public string FormCode { get; set; }
        public string SourceUrl { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public bool IsOnfidoMobile { get; set; }
    }
}
