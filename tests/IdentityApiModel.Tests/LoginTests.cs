/*
 * Follows the sign-in the client performs before its API calls, using a handler that records each
 * request path. The client signs in once and reuses the token until it expires. When sign-in
 * fails, it returns that failure for the call it was making and does not send the call.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class LoginTests
    {
        [Fact]
        public async Task TokenIsReusedUntilItExpiresThenSignedInAgain()
        {
            // A two-second token lifetime makes expiry observable within the test; using disposes
            // this private fixture when the test ends.
            using var standIn = new StandIn { TokenLifetimeSeconds = 2 };
            var handler = new RecordingHandler();
            var identityApi = standIn.CreateApiClient(handler);

            Assert.True((await identityApi.GetApiScopesAsync()).IsSuccess);
            Assert.True((await identityApi.GetIdentityResourcesAsync()).IsSuccess);
            // Two calls and one sign-in: the token from the first call is reused for the second.
            Assert.Equal(1, handler.Paths.Count(p => p == "/Login/SignIn"));

            // 3.5 seconds is past the 2-second lifetime, so the next call must sign in again. The
            // full path list shows that sign-in right before the call that needed it.
            await Task.Delay(3500);
            Assert.True((await identityApi.GetApiScopesAsync()).IsSuccess);
            Assert.Equal(new[] { "/Login/SignIn", "/ApiScope", "/IdentityResource", "/Login/SignIn", "/ApiScope" }, handler.Paths);
        }

        [Fact]
        public async Task FailedSignInAnswersItsErrorWithoutReachingTheRouteAndIsRetried()
        {
            using var standIn = new StandIn();
            var handler = new RecordingHandler();
            // The second argument is the sign-in password, here one that sign-in rejects.
            var identityApi = standIn.CreateApiClient(handler, "wrong-password");

            var response = await identityApi.GetClientByClientIdAsync("moje_bramelor");
            var removing = await identityApi.PostGrantRemoveAsync(new Grants.RemoveModel { SubjectId = "anyone" });

            Assert.False(response.IsSuccess);
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_LOGIN_INVALID, response.Error.Code);
            Assert.Equal(HttpStatusCode.Unauthorized, removing.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_LOGIN_INVALID, removing.Error.Code);
            // Only sign-in paths were recorded, so neither route was sent. The second call signed
            // in again, so the failed sign-in was not remembered.
            Assert.Equal(new[] { "/Login/SignIn", "/Login/SignIn" }, handler.Paths);
        }
    }
}
