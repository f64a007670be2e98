/*
 * Reuses the Accounts CheckUsernameResponseModel unchanged under the Korona namespace.
 */
using IdentityApiModel.Accounts;

namespace IdentityApiModel.Korona
{
    public class CheckUsernameResponseModel : IdentityApiModel.Accounts.CheckUsernameResponseModel
    {
    }
}
