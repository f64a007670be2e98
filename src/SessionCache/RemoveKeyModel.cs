/*
 * Names the session cache key to remove.
 */
namespace IdentityApiModel.SessionCache
{
    public class RemoveKeyModel
    {
        public string Key { get; set; }
    }
}
