/*
 * Exercises two host features through BaseIdentityApiClient: temporary tokens tied to the IP
 * address they were created for, and a session cache that stores byte arrays by key. A token
 * carries a username, a target and a redirect URL. Validating it from a different IP gives 400
 * with ERROR_TOKEN_INVALID_IP, and an unknown token gives ERROR_TOKEN_NOT_FOUND. Cache entries can
 * be written, read, refreshed and removed; removing one key leaves the others.
 */
using IdentityApiModel.ApiClients;
using IdentityApiModel.TemporaryToken;
using System;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class TokenAndCacheTests
    {
        /// <summary>
        /// This client works against the host behind StandIn.Shared, so tokens and cache entries
        /// persist for the other tests that share it.
        /// </summary>
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        [Fact]
        public async Task TemporaryTokenValidatesForItsOwnIpAddressOnly()
        {
            var created = await identityApi.PostTemporaryTokenCreateAsync(new CreateModel { Username = "alice@bramelor.test", IPAddress = "10.1.2.3", Language = "cs", Target = ApiConstants.REGISTRATION_TARGET_ESHOP, RedirectUrl = "https://eshop.bramelor.test/" });
            // Validation with the creating IP returns the username, target and redirect URL stored
            // at creation.
            var valid = await identityApi.PostTemporaryTokenValidateAsync(new ValidateModel { Token = created.Payload.Token, IpAddress = "10.1.2.3" });
            // The same token from a different IP is refused, so a token cannot be used from
            // another address.
            var otherIp = await identityApi.PostTemporaryTokenValidateAsync(new ValidateModel { Token = created.Payload.Token, IpAddress = "10.9.9.9" });
            var unknown = await identityApi.PostTemporaryTokenValidateAsync(new ValidateModel { Token = "no-such-token", IpAddress = "10.1.2.3" });

            Assert.Equal("alice@bramelor.test", valid.Payload.Username);
            Assert.Equal(ApiConstants.REGISTRATION_TARGET_ESHOP, valid.Payload.Target);
            Assert.Equal("https://eshop.bramelor.test/", valid.Payload.RedirectUrl);
            Assert.Equal(HttpStatusCode.BadRequest, otherIp.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_TOKEN_INVALID_IP, otherIp.Error.Code);
            Assert.Equal(IdentityApiConstants.ERROR_TOKEN_NOT_FOUND, unknown.Error.Code);
        }

        [Fact]
        public async Task SessionCacheKeepsBytesByKeyUntilRemoved()
        {
            // The three optional arguments after the bytes carry a time one hour ahead, null and
            // twenty minutes; the second entry below passes null, one hour and null.
            Assert.True((await identityApi.PostSessionCacheSetAsync("session-a", new byte[] { 1, 2, 3 }, DateTimeOffset.UtcNow.AddHours(1), null, TimeSpan.FromMinutes(20))).IsSuccess);
            await identityApi.PostSessionCacheSetAsync("session-b", new byte[] { 9 }, null, TimeSpan.FromHours(1), null);

            Assert.Equal(new byte[] { 1, 2, 3 }, (await identityApi.GetSessionCacheForKeyAsync("session-a")).Payload);
            Assert.True((await identityApi.PostSessionCacheRefreshAsync("session-a")).IsSuccess);
            Assert.True((await identityApi.PostSessionCacheRemoveAsync("session-a")).IsSuccess);
            // After removal the key reads as 404, while session-b still returns its single byte.
            Assert.Equal(HttpStatusCode.NotFound, (await identityApi.GetSessionCacheForKeyAsync("session-a")).StatusCode);
            Assert.Equal(new byte[] { 9 }, (await identityApi.GetSessionCacheForKeyAsync("session-b")).Payload);
        }
    }
}
