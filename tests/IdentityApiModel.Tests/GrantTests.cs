/*
 * Stores four grants, reads one back by key, filters them by subject, client and session, then
 * removes by subject and type, checking which keys are left at each step.
 */
using IdentityApiModel.ApiClients;
using IdentityApiModel.Grants;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class GrantTests
    {
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        [Fact]
        public async Task GrantsAreStoredReadFilteredAndRemoved()
        {
            var identityApi = StandIn.Shared.CreateApiClient();
            // All grants share one session id, creation time and data, so they differ only in key,
            // subject, client and type.
            GrantModel Grant(string key, string subjectId, string clientId, string type) =>
                new GrantModel { Key = key, SubjectId = subjectId, ClientId = clientId, Type = type, SessionId = "s1", CreationTime = new DateTime(2026, 12, 1, 8, 30, 0, DateTimeKind.Utc), Data = "{\"scope\":\"openid\"}" };

            Assert.True((await identityApi.PostGrantStoreAsync(Grant("k1", "alice", "moje_bramelor", "refresh_token"))).IsSuccess);
            await identityApi.PostGrantStoreAsync(Grant("k2", "alice", "bramelor_eshop", "refresh_token"));
            await identityApi.PostGrantStoreAsync(Grant("k3", "alice", "moje_bramelor", "user_consent"));
            await identityApi.PostGrantStoreAsync(Grant("k4", "bob", "moje_bramelor", "refresh_token"));

            var read = await identityApi.GetGrantByKeyAsync("k2");
            Assert.Equal("bramelor_eshop", read.Payload.ClientId);
            // The stored value has Utc kind but is compared with an unspecified-kind DateTime.
            // DateTime equality compares ticks only, so this holds as long as the time of day
            // comes back unchanged.
            Assert.Equal(new DateTime(2026, 12, 1, 8, 30, 0), read.Payload.CreationTime);

            // Filter fields combine: subject alone matches k1 to k3, and adding the client leaves
            // out k2, whose client differs.
            var alice = await identityApi.PostGrantsByFilterAsync(new GrantFilterModel { SubjectId = "alice" });
            var aliceMoje = await identityApi.PostGrantsByFilterAsync(new GrantFilterModel { SubjectId = "alice", ClientId = "moje_bramelor" });
            // Keys are sorted before comparing, so the order the filter returns them in does not
            // matter.
            Assert.Equal(new[] { "k1", "k2", "k3" }, alice.Payload.Select(g => g.Key).OrderBy(k => k));
            Assert.Equal(new[] { "k1", "k3" }, aliceMoje.Payload.Select(g => g.Key).OrderBy(k => k));

            // Removing by subject and type deletes k1 and k2 but keeps k3 (other type) and k4
            // (other subject). The session filter then lists what is left.
            Assert.True((await identityApi.PostGrantRemoveAsync(new RemoveModel { SubjectId = "alice", Type = "refresh_token" })).IsSuccess);
            var left = await identityApi.PostGrantsByFilterAsync(new GrantFilterModel { SessionId = "s1" });
            Assert.Equal(new[] { "k3", "k4" }, left.Payload.Select(g => g.Key).OrderBy(k => k));
        }
    }
}
