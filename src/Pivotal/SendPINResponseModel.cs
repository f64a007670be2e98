/*
 * Returns the notification method, which is nullable and may be absent.
 */
namespace IdentityApiModel.Pivotal
{
    public class SendPINResponseModel
    {
        public NotificationMethodEnum? NotificationMethod { get; set; }
    }
}
