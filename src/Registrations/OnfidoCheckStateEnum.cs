/*
 * Seven values, Created (0) through NameMismatch (6), numbered in declaration order.
 */
namespace IdentityApiModel.Registrations
{
    public enum OnfidoCheckStateEnum
    {
        Created,
        Started,
        ReportReady,
        Timeout,
        Failed,
        Passed,
        NameMismatch
    }
}
