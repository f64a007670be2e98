/*
 * Holds optional criteria for selecting grants: subject, session, client and type, all as strings.
 */
namespace IdentityApiModel.Grants
{
    public class GrantFilterModel
    {
        public string SubjectId { get; set; }

        public string SessionId { get; set; }

        public string ClientId { get; set; }

        public string Type { get; set; }
    }
}
