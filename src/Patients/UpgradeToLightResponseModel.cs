/*
 * Returns the PatientId as a long.
 */
namespace IdentityApiModel.Patients
{
    public class UpgradeToLightResponseModel
    {
        public long PatientId { get; set; }
    }
}
