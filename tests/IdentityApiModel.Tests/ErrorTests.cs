/*
 * Checks how the client turns failures into responses instead of exceptions. The cases are a
 * missing record, a JSON error body with validation entries, a body that is not the error model,
 * and a server that cannot be reached. The last two tests build their own clients: one uses a
 * handler whose Reply decides the answer, the other is pointed at a closed local port.
 */
using IdentityApiModel.ApiClients;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class ErrorTests
    {
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        [Fact]
        public async Task MissingRecordAnswersNotFoundWithTheAreaCode()
        {
            var grant = await identityApi.GetGrantByKeyAsync("no-such-grant");

            Assert.False(grant.IsSuccess);
            Assert.Equal(HttpStatusCode.NotFound, grant.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_GRANT_NOT_FOUND, grant.Error.Code);
            // ToErrorString puts the status name first, then the error code and message in
            // parentheses, in exactly this form.
            Assert.Equal("StatusCode = NotFound, Error = (5000 - Grant not found)", grant.ToErrorString());
        }

        [Fact]
        public async Task ErrorBodyIsReadWithValidationAndAnUnreadableBodyLeavesErrorNull()
        {
            var handler = new RecordingHandler();
            var identityApi = StandIn.Shared.CreateApiClient(handler);

            // Reply is a factory, so each request gets its own HttpResponseMessage. The JSON's
            // Validation array is expected to come back as Error.Validation entries.
            handler.Reply = () => new HttpResponseMessage(HttpStatusCode.BadRequest)
            {
                Content = new StringContent("{\"Code\":100,\"Message\":\"Invalid model\",\"Validation\":[{\"Code\":\"SSO_001\",\"Key\":\"Username\",\"Message\":\"Required\"}]}", Encoding.UTF8, "application/json")
            };
            var invalid = await identityApi.GetApiScopesAsync();

            // An HTML body cannot be read as the error model, so the client keeps the status code
            // and leaves Error null rather than failing the call.
            handler.Reply = () => new HttpResponseMessage(HttpStatusCode.BadGateway) { Content = new StringContent("<html>Bad gateway</html>") };
            var unreadable = await identityApi.PostSessionCacheRemoveAsync("key");

            Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_MODEL_VALIDATION, invalid.Error.Code);
            Assert.Equal("Username", Assert.Single(invalid.Error.Validation).Key);
            Assert.False(unreadable.IsSuccess);
            Assert.Equal(HttpStatusCode.BadGateway, unreadable.StatusCode);
            Assert.Null(unreadable.Error);
        }

        [Fact]
        public async Task UnreachableServerAnswersInternalServerError()
        {
            // Binding to port 0 lets the operating system choose a free port. Stopping the
            // listener at once leaves that port closed, so a connection to it is refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var identityApi = StandIn.Shared.CreateApiClient(unreachableAddress: new System.Uri($"http://localhost:{port}/"));

            var response = await identityApi.GetApiResourcesAsync();

            Assert.False(response.IsSuccess);
            // The refused connection is reported as InternalServerError, and the known-site check
            // answers false instead of throwing.
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.False(await identityApi.CheckIsKnownSiteUrlAsync("https://moje.bramelor.test/"));
        }
    }
}
