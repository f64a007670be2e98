/*
 * NotStarted, Started and Finished, numbered 0 to 2 in that order.
 */
namespace IdentityApiModel.Registrations
{
    public enum OnfidoInfoStateEnum
    {
        NotStarted,
        Started,
        Finished
    }
}
