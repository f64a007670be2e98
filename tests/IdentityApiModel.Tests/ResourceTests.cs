/*
 * Checks how the resource endpoints list API resources, API scopes and identity resources, and how
 * they filter each of these by name or by scope. Names the host doesn't know are dropped without
 * an error. Results follow the host's own order, not the order of the request.
 */
using IdentityApiModel.ApiClients;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class ResourceTests
    {
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        [Fact]
        public async Task ResourcesAndScopesAreListedAndChosenByName()
        {
            var resources = await identityApi.GetApiResourcesAsync();
            // "unknown" is dropped, and the two known names come back without an error.
            var resourcesByNames = await identityApi.GetApiResourcesByNamesAsync(new List<string> { "identity_api", "eshop_api", "unknown" });
            // A scope picks out the resource that owns it: identity_api.write selects
            // identity_api, and patient_api selects the resource of that name.
            var resourcesByScopes = await identityApi.GetApiResourcesByScopesNamesAsync(new List<string> { "identity_api.write", "patient_api" });
            var scopes = await identityApi.GetApiScopesAsync();
            var scopesByNames = await identityApi.GetApiScopesByNamesAsync(new List<string> { "patient_api", "identity_api.read" });
            var identityResources = await identityApi.GetIdentityResourcesAsync();
            var identityResourcesByNames = await identityApi.GetIdentityResourcesByNamesAsync(new List<string> { "openid", "email" });

            Assert.Equal(new[] { "identity_api", "patient_api", "eshop_api" }, resources.Payload.Select(r => r.Name));
            Assert.Equal(new[] { "identity_api", "eshop_api" }, resourcesByNames.Payload.Select(r => r.Name));
            Assert.Equal(new[] { "identity_api", "patient_api" }, resourcesByScopes.Payload.Select(r => r.Name));
            // The matched resource lists all of its scopes, read as well as write, not only the
            // scope that was asked for.
            Assert.Equal(new[] { "identity_api.read", "identity_api.write" }, resourcesByScopes.Payload[0].ApiScopeList);
            Assert.Equal(4, scopes.Payload.Count);
            // The request asks for patient_api before identity_api.read, but the answer lists
            // identity_api.read first, so the order comes from the host.
            Assert.Equal(new[] { "identity_api.read", "patient_api" }, scopesByNames.Payload.Select(s => s.Name));
            Assert.Equal(new[] { "openid", "profile", "email" }, identityResources.Payload.Select(r => r.Name));
            Assert.Equal(new[] { "openid", "email" }, identityResourcesByNames.Payload.Select(r => r.Name));
            // openid is the first entry of the answer and is marked required.
            Assert.True(identityResourcesByNames.Payload[0].IsRequired);
        }
    }
}
