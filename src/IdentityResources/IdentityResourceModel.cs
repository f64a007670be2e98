/*
 * Describes an identity resource with a name, a display name, flags for required, emphasized and
 * shown in discovery, and its list of user claim names.
 */
using System.Collections.Generic;

namespace IdentityApiModel.IdentityResources
{
    public class IdentityResourceModel
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public bool IsRequired { get; set; }
        public bool IsEmphasize { get; set; }
        public bool IsShowInDiscovery { get; set; }
        public List<string> UserClaimList { get; set; }
    }
}
