/*
 * Holds subject, client, type, key and session strings that identify grants to remove.
 */
namespace IdentityApiModel.Grants
{
    public class RemoveModel
    {
        public string SubjectId { get; set; }
        public string ClientId { get; set; }
        public string Type { get; set; }
        public string Key { get; set; }
        public string SessionId { get; set; }
    }
}
