/*
 * Result of an upgrade request: the form code, or flags for a missing, unpaired or already
 * verified account.
 */
using System;

namespace IdentityApiModel.Registrations
{
    public class UpgradeResponseModel
    {
        public Guid Code { get; set; }
        public bool AccountDoesNotExist { get; set; }
        public bool AccountNotPaired { get; set; }
        public bool AccountAlreadyVerified { get; set; }
    }
}
