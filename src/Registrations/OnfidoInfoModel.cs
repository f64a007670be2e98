/*
 * Asks for identity check info for a form code and username.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoInfoModel
    {
        public string FormCode { get; set; }
        public string Username { get; set; }
    }
}
