/*
 * Cancelled (0) and Error (1), so an unset value reads as Cancelled.
 */
namespace IdentityApiModel.Registrations
{
    public enum OnfidoFailedReasonEnum
    {
        Cancelled,
        Error
    }
}
