/*
 * Returns the numeric id of a started identity check.
 */
namespace IdentityApiModel.Registrations
{
    public class StartOnfidoResponseModel
    {
        public long OnfidoCheckId { get; set; }
    }
}
