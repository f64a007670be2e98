/*
 * Combines username, SSOId, an IsActive flag and a ClaimModel list; the flag starts false and the
 * list null.
 */
using System.Collections.Generic;

namespace IdentityApiModel.Accounts
{
    public class UserAccountModel
    {
        public string Username { get; set; }

        public string SSOId { get; set; }

        public bool IsActive { get; set; }

        public List<ClaimModel> ClaimList { get; set; }
    }
}
