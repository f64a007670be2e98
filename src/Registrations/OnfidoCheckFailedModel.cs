/*
 * Adds the failing result text and a name-mismatch flag to an inherited check id.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoCheckFailedModel : OnfidoCheckChangeModel
    {
        public string CheckResult { get; set; }
        public bool IsNameMismatch { get; set; }
    }
}
