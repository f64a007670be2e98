/*
 * Holds one HasAccess flag as the verification result.
 */
namespace IdentityApiModel.Pivotal
{
    public class OnlineVerificationResponseModel
    {
        public bool HasAccess { get; set; }
    }
}
