/*
 * Carries an API resource's name, display name and the names of its scopes as a list of strings.
 */
using System.Collections.Generic;

namespace IdentityApiModel.ApiResources
{
    public class ApiResourceModel
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public List<string> ApiScopeList { get; set; }
    }
}
