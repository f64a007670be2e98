/*
 * Holds one boolean, IsWaitState, as its only result.
 */
namespace IdentityApiModel.MojeBRAMELOR
{
    public class OnfidoCheckResponseModel
    {
        public bool IsWaitState { get; set; }
    }
}
