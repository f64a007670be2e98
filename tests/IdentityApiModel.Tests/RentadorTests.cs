/*
 * Checks that a token posted to the PostRentador endpoints resolves to a set username, and that
 * agreements stored for that user show up the next time the token is processed. Accounts are
 * created through the Pivotal endpoint first, because the tokens must resolve to existing
 * usernames. An unknown token gives 404 with ERROR_RENTADOR_TOKEN from both the process and the
 * monitoring call.
 */
using IdentityApiModel.ApiClients;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class RentadorTests
    {
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        [Fact]
        public async Task RentadorTokenAnswersItsAccountAndAgreementsAreStored()
        {
            await identityApi.PostPivotalCreateAccountAsync("renter.one", "One1!", "test");
            await identityApi.PostPivotalCreateAccountAsync("renter.two", "Two1!", "test");

            // token-1 is expected to resolve to renter.one and token-2 to renter.two, so both
            // accounts must exist before this point.
            var first = (await identityApi.PostRentadorProcessTokenAsync("rentador-token-1", "test")).Payload;
            var agreed = (await identityApi.PostRentadorAgreementAsync("renter.one", true, false, "test")).Payload;
            // Processing token-1 again after the agreement call returns the stored general
            // agreement, and marketing stays false as it was sent.
            var again = (await identityApi.PostRentadorProcessTokenAsync("rentador-token-1", "test")).Payload;
            var second = (await identityApi.PostRentadorProcessTokenAsync("rentador-token-2", "test")).Payload;

            Assert.Equal("renter.one", first.UserName);
            Assert.False(first.IsMultiplePatients || first.IsAgreementGeneral);
            Assert.True(agreed.IsAgreementGeneral && again.IsAgreementGeneral);
            Assert.False(agreed.IsAgreementMarketing || again.IsAgreementMarketing);
            Assert.Equal("renter.two", second.UserName);
            Assert.True(second.IsMultiplePatients);
            Assert.False(second.IsAgreementGeneral);
            Assert.True((await identityApi.PostRentadorMonitoringAsync("rentador-token-2", "test")).IsSuccess);
        }

        [Fact]
        public async Task UnknownRentadorTokenIsNotFound()
        {
            // The monitoring call is rejected with the same error code as processing.
            var process = await identityApi.PostRentadorProcessTokenAsync("no-such-token", "test");
            var monitoring = await identityApi.PostRentadorMonitoringAsync("no-such-token", "test");

            Assert.Equal(HttpStatusCode.NotFound, process.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_RENTADOR_TOKEN, process.Error.Code);
            Assert.Equal(IdentityApiConstants.ERROR_RENTADOR_TOKEN, monitoring.Error.Code);
        }
    }
}
