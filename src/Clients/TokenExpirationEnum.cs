/*
 * Two values: Sliding is 0 and the default, and Absolute is 1.
 */
namespace IdentityApiModel.Clients
{
    public enum TokenExpirationEnum
    {
        Sliding,
        Absolute
    }
}
