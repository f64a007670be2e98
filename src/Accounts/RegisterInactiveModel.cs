/*
 * Pairs a username with a ClaimModel list; the list starts as null, not as an empty list.
 */
using System.Collections.Generic;

namespace IdentityApiModel.Accounts
{
    public class RegisterInactiveModel
    {
        public string Username { get; set; }

        public List<ClaimModel> ClaimList { get; set; }
    }
}
