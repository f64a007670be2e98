/*
 * Names the session cache key to refresh.
 */
namespace IdentityApiModel.SessionCache
{
    public class RefreshKeyModel
    {
        public string Key { get; set; }
    }
}
