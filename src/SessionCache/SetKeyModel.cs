/*
 * Stores a byte array under a key. The three nullable expiry members match those of
 * DistributedCacheEntryOptions in name and type.
 */
using System;

namespace IdentityApiModel.SessionCache
{
    public class SetKeyModel
    {
        public string Key { get; set; }
        public byte[] Value { get; set; }
        public DateTimeOffset? AbsoluteExpiration { get; set; }
        public TimeSpan? AbsoluteExpirationRelativeToNow { get; set; }
        public TimeSpan? SlidingExpiration { get; set; }
    }
}
