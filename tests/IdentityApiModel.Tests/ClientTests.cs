/*
 * Reads client definitions and the site list through the identity client, and checks which URLs
 * count as known sites. The first test pins particular client settings; the second pins the URL
 * matching rule.
 */
using IdentityApiModel.ApiClients;
using IdentityApiModel.Clients;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class ClientTests
    {
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        [Fact]
        public async Task ClientsAreReadByClientIdAndSitesListed()
        {
            var mojeBramelor = await identityApi.GetClientByClientIdAsync(IdentityApiConstants.CLIENT_MOJE_BRAMELOR);
            var eshop = await identityApi.GetClientByClientIdAsync(IdentityApiConstants.CLIENT_BRAMELOR_LEKARNA);
            var sites = await identityApi.GetClientSitesAsync("cs-CZ");

            Assert.Equal("Moje BRAMELOR", mojeBramelor.Payload.ClientName);
            Assert.Equal(GrantTypeEnum.Code, mojeBramelor.Payload.AllowedGrantTypes);
            Assert.Contains("patient_api", mojeBramelor.Payload.AllowedScopeList);
            Assert.Equal(TokenExpirationEnum.Absolute, eshop.Payload.RefreshTokenExpiration);
            // Sites are expected back in id order 1, 2, 3 for the given culture name.
            Assert.Equal(new[] { 1, 2, 3 }, sites.Payload.Select(s => s.Id));
        }

        [Fact]
        public async Task KnownSiteIsAUrlUnderAClientSite()
        {
            // A URL is known when it lies under a client site: a path and query after the site
            // root still match. A site URL placed inside another host's path does not match.
            Assert.True(await identityApi.CheckIsKnownSiteUrlAsync("https://moje.bramelor.test/dashboard?tab=1"));
            Assert.True(await identityApi.CheckIsKnownSiteUrlAsync("https://eshop.bramelor.test/"));
            Assert.False(await identityApi.CheckIsKnownSiteUrlAsync("https://evil.test/https://moje.bramelor.test/"));
        }
    }
}
