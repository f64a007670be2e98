/*
 * Returns an identity check state for an applicant, or null when none is set.
 */
namespace IdentityApiModel.Registrations
{
    public class OnfidoCheckByApplicantResponseModel
    {
        public OnfidoCheckStateEnum? CheckState { get; set; }
    }
}
