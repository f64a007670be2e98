/*
 * Holds one API scope as a name paired with a display name.
 */
namespace IdentityApiModel.ApiScopes
{
    public class ApiScopesModel
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }
    }
}
