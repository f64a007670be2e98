/*
 * Two values, Pivotal (0) and BankId (1), numbered implicitly from zero.
 */
namespace IdentityApiModel.Accounts
{
    public enum ExternalProviderEnum
    {
        Pivotal,
        BankId
    }
}
