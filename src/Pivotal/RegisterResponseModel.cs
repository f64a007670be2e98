/*
 * Returns a list of service names as strings.
 */
using System.Collections.Generic;

namespace IdentityApiModel.Pivotal
{
    public class RegisterResponseModel
    {
        public List<string> Services { get; set; }
    }
}
