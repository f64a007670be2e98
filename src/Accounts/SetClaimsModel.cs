/*
 * Holds a username plus a ClaimModel list, the same shape as RegisterInactiveModel; the list
 * starts as null.
 */
using System.Collections.Generic;

namespace IdentityApiModel.Accounts
{
    public class SetClaimsModel
    {
        public string Username { get; set; }

        public List<ClaimModel> ClaimList { get; set; }
    }
}
