/*
 * Email (0) and Sms (1), so an unset field of this type reads as Email.
 */
namespace IdentityApiModel.Pivotal
{
    public enum NotificationMethodEnum
    {
        Email,
        Sms
    }
}
