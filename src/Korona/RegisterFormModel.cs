/*
 * Extends RegisterInactiveModel with a single IsUserUpdate flag.
 */
using IdentityApiModel.Accounts;

namespace IdentityApiModel.Korona
{
    public class RegisterFormModel : RegisterInactiveModel
    {
        public bool IsUserUpdate { get; set; }
    }
}
