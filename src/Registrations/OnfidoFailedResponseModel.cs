/*
 * Declares no members, so an instance carries no data beyond its type.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoFailedResponseModel
    {
    }
}
