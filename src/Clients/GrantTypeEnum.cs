/*
 * Three values numbered 0 to 2: Implicit, Code and ClientCredentials.
 */
namespace IdentityApiModel.Clients
{
    public enum GrantTypeEnum
    {
        Implicit,
        Code,
        ClientCredentials
    }
}
