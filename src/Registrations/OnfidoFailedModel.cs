/*
 * Reports a failed identity check for a form with a reason. Its CheckId is a long, unlike the
 * string check ids elsewhere.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoFailedModel
    {
        public string FormCode { get; set; }
        public long CheckId { get; set; }
        public OnfidoFailedReasonEnum Reason { get; set; }
    }
}
