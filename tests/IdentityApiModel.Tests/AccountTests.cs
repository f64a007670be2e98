/*
 * Exercises the account routes of the identity client: lookup, external providers, passwords,
 * claims, activation state, online-contract accounts and light patients. Each test first registers
 * or creates the accounts it needs, then reads them back through other routes. All clients come
 * from one shared fixture, so every test uses usernames no other test uses. Success is checked
 * through Payload; failure is checked through StatusCode plus Error.Code, since failures come back
 * as responses rather than exceptions.
 */
using IdentityApiModel.Accounts;
using IdentityApiModel.ApiClients;
using IdentityApiModel.OnlineContract;
using IdentityApiModel.Patients;
using IdentityApiModel.Pivotal;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// client, all made from the one shared fixture.
        /// </summary>
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        /// <summary>
        /// Builds a claim list from alternating type and value strings. With four strings, Range(0,
        /// 4 / 2) yields indexes 0 and 1, which read the pairs (0,1) and (2,3). A trailing unpaired
        /// string is dropped by the integer division, and no arguments gives an empty list.
        /// </summary>
        private static List<ClaimModel> Claims(params string[] typesAndValues) =>
            Enumerable.Range(0, typesAndValues.Length / 2).Select(i => new ClaimModel { Type = typesAndValues[2 * i], Value = typesAndValues[2 * i + 1] }).ToList();

        [Fact]
        public async Task AccountsAreLookedUpByUsernameSSOIdAndClaimType()
        {
            // The first account gets three claims, so the claim-type filter below has one claim to
            // leave out.
            await identityApi.PostAccountRegisterInactiveAsync(new RegisterInactiveModel { Username = "alice", ClaimList = Claims("given_name", "Alice", "family_name", "Smith", "phone_number", "+420111") });
            await identityApi.PostAccountRegisterInactiveAsync(new RegisterInactiveModel { Username = "bob", ClaimList = Claims("given_name", "Bob") });

            // The upper-case username still finds the account, and the payload keeps the stored
            // lower-case name, so lookup is expected to ignore case.
            var alice = await identityApi.GetAccountByUsernameAsync("ALICE", "moje_bramelor");
            // The inner call only learns this account's SSOId, which the outer call then uses, so
            // the id route is tested without hard-coding an id.
            var bob = await identityApi.GetAccountBySSOIdAsync((await identityApi.GetAccountByUsernameAsync("bob", null)).Payload.SSOId, null);
            // Asks for two of the three claim types; the assertion expects their values in the
            // requested order, with the family name left out.
            var claims = await identityApi.GetAccountClaimsAsync("alice", new List<string> { "given_name", "phone_number" }, "moje_bramelor");
            // An unknown username does not throw: the failure is carried in StatusCode and Error
            // of the returned response.
            var unknown = await identityApi.GetAccountByUsernameAsync("nobody", null);

            Assert.Equal("alice", alice.Payload.Username);
            Assert.Equal("bob", bob.Payload.Username);
            Assert.NotEqual(alice.Payload.SSOId, bob.Payload.SSOId);
            Assert.Equal(new[] { "Alice", "+420111" }, claims.Payload.Select(c => c.Value));
            Assert.True((await identityApi.GetAccountCheckUsernameAsync("bob", "admin")).Payload.IsExisting);
            Assert.False((await identityApi.GetAccountCheckUsernameAsync("nobody", "admin")).Payload.IsExisting);
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_ACCOUNT_USER_NOT_FOUND, unknown.Error.Code);
        }

        [Fact]
        public async Task AccountIsFoundByExternalProvider()
        {
            // The account is activated with a provider and a subject id, and that pair is what
            // both provider lookups below search for.
            await identityApi.PostPivotalCreateAccountAsync("one", "Secret1!", "test");
            await identityApi.PostPivotalActivateAsync(new ActivateRequestModel { Username = "one", PatientId = 7001, ExternalProvider = ExternalProviderEnum.BankId, ExternalSid = "sid-1" });

            var byProvider = await identityApi.GetAccountByExternalProviderAsync(ExternalProviderEnum.BankId, "sid-1", "admin");
            var found = await identityApi.AccountFindByExternalProviderAsync(ExternalProviderEnum.BankId, "sid-1");
            // The same subject id under a different provider does not match, so lookup keys on
            // provider and id together.
            var otherProvider = await identityApi.AccountFindByExternalProviderAsync(ExternalProviderEnum.Pivotal, "sid-1");

            Assert.Equal("one", byProvider.Payload.Username);
            Assert.Equal("one", found.Payload.Username);
            Assert.Equal(HttpStatusCode.NotFound, otherProvider.StatusCode);
        }

        [Fact]
        public async Task AccountIsActivatedAndItsPasswordAndClaimsManaged()
        {
            // Walks one account through its lifecycle in a fixed order where each step builds on
            // the one before. For example, the last password check must use the password set by
            // the reset, not the one set at activation or by the change.
            await identityApi.PostAccountRegisterInactiveAsync(new RegisterInactiveModel { Username = "carol", ClaimList = Claims("given_name", "Carol") });

            Assert.True((await identityApi.PostAccountSendActivationEmailAsync(new SendActivationEmailModel { Username = "carol" })).IsSuccess);
            // The same literal token is used here and for the reset below, and both calls are
            // expected to succeed with it.
            var activated = await identityApi.PostAccountActivateWithTokenAsync("carol", "First1!", "token-from-mail");
            Assert.Equal("carol", activated.Payload.Username);
            Assert.True((await identityApi.PostAccountCheckPasswordAsync("carol", "First1!", "moje_bramelor")).IsSuccess);

            Assert.True((await identityApi.PostAccountPasswordChangeAsync("carol", "First1!", "Second2!", "carol")).IsSuccess);
            Assert.True((await identityApi.PostAccountStartPasswordResetAsync("carol", "https://moje.bramelor.test/", "moje_bramelor", "BRAMELOR", ApiConstants.REGISTRATION_TARGET_DEFAULT)).IsSuccess);
            Assert.True((await identityApi.PostAccountPasswordResetAsync("token-from-mail", "carol", "Third3!")).IsSuccess);
            Assert.True((await identityApi.PostAccountCheckPasswordAsync("carol", "Third3!", null)).IsSuccess);

            // Setting claims replaces the account's list: afterwards the given-name claim from
            // registration is gone, and only the family-name claim is left.
            Assert.True((await identityApi.PostAccountClaimsAsync(new SetClaimsModel { Username = "carol", ClaimList = Claims("family_name", "Brown") })).IsSuccess);
            Assert.Equal("family_name", Assert.Single((await identityApi.GetAccountByUsernameAsync("carol", null)).Payload.ClaimList).Type);
            // Deactivation and reactivation are each confirmed through the is-active route, not
            // only through their own success flag.
            Assert.True((await identityApi.PostAccountDeactivateAsync(new DeactivateAccountModel { Username = "carol" })).IsSuccess);
            Assert.False((await identityApi.GetAccountIsActiveAsync("carol")).Payload.IsActive);
            Assert.True((await identityApi.PostAccountActivateAsync(new Accounts.ActivateAccountModel { Username = "carol" })).IsSuccess);
            Assert.True((await identityApi.GetAccountIsActiveAsync("carol")).Payload.IsActive);
            Assert.True((await identityApi.PostCreateGPOnlineAgreementAsync(new CreateGPOnlineAgreementModel { Username = "carol" })).IsSuccess);
            Assert.True((await identityApi.PostAccountLogoutAsync(new LogoutAccountModel { Username = "carol" })).IsSuccess);
            // Logging out an unknown user answers NotFound rather than succeeding quietly.
            Assert.Equal(HttpStatusCode.NotFound, (await identityApi.PostAccountLogoutAsync(new LogoutAccountModel { Username = "nobody" })).StatusCode);
        }

        [Fact]
        public async Task WrongPasswordIsRefusedAndKeepsThePassword()
        {
            // The account has a known password, so both the check and the change can be tried with
            // a different one.
            await identityApi.PostPivotalCreateAccountAsync("erin", "Right1!", "test");

            var check = await identityApi.PostAccountCheckPasswordAsync("erin", "Wrong1!", null);
            var change = await identityApi.PostAccountPasswordChangeAsync("erin", "Wrong1!", "New1!", null);

            // The two routes report the same wrong password with different codes: the check gives
            // account-or-password invalid, the change gives invalid password.
            Assert.Equal(HttpStatusCode.BadRequest, check.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_ACCOUNT_OR_PASSWORD_INVALID, check.Error.Code);
            Assert.Equal(HttpStatusCode.BadRequest, change.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_ACCOUNT_INVALID_PASSWORD, change.Error.Code);
            // The refused change left the original password in place.
            Assert.True((await identityApi.PostAccountCheckPasswordAsync("erin", "Right1!", null)).IsSuccess);
        }

        [Fact]
        public async Task OnlineContractCreatesActivatesAndUpgradesAccounts()
        {
            // Two online-contract accounts, each linked to its own patient; only the first is then
            // activated, while the second is upgraded onto the first account's patient.
            await identityApi.PostOnlineContractCreateAccountAsync(new CreateAccountModel { Username = "fay", Password = "Fay1!", FormCode = "f1", PatientId = 8001 });
            await identityApi.PostOnlineContractCreateAccountAsync(new CreateAccountModel { Username = "gus", Password = "Gus1!", FormCode = "f2", PatientId = 8002 });

            Assert.True((await identityApi.PostOnlineContractActivateAccountAsync(new OnlineContract.ActivateAccountModel { Username = "fay", Token = "t", FormCode = "f1", PatientId = 8001 })).IsSuccess);
            // The upgrade moves the second account's link to patient 8001, giving two links there
            // and none on 8002, but it does not activate the account.
            Assert.True((await identityApi.PostOnlineContractUpgradeAccountAsync(new UpgradeAccountModel { Username = "gus", PatientId = 8001, VerificationMethod = VerificationMethodEnum.BankId })).IsSuccess);
            // A request with only an unknown username fails with the online-contract not-found
            // code.
            var missing = await identityApi.PostOnlineContractActivateAccountAsync(new OnlineContract.ActivateAccountModel { Username = "nobody" });

            Assert.True((await identityApi.GetAccountIsActiveAsync("fay")).Payload.IsActive);
            Assert.False((await identityApi.GetAccountIsActiveAsync("gus")).Payload.IsActive);
            Assert.Equal(2, (await identityApi.GetAccountCheckPatientLinksAsync("8001", null, null)).Payload.Count);
            Assert.Empty((await identityApi.GetAccountCheckPatientLinksAsync("8002", null, null)).Payload);
            Assert.Equal(IdentityApiConstants.ERROR_OC_ACCOUNT_NOT_FOUND, missing.Error.Code);
        }

        [Fact]
        public async Task PatientUpgradeToLightGivesEachAccountOneNewPatient()
        {
            await identityApi.PostPivotalCreateAccountAsync("hana", "Hana1!", "test");
            await identityApi.PostPivotalCreateAccountAsync("ivan", "Ivan1!", "test");
            // A local function, so each call builds a new request object with the same names and
            // agreement flag, differing only in username.
            UpgradeToLightRequestModel Request(string username) => new UpgradeToLightRequestModel { Username = username, Firstname = "F", Lastname = "L", IsGeneralAgreement = true };

            var hana = await identityApi.PostPatientUpgradeToLightAsync(Request("hana"));
            var ivan = await identityApi.PostPatientUpgradeToLightAsync(Request("ivan"));
            // Upgrading the same account a second time is refused with the already-light code.
            var again = await identityApi.PostPatientUpgradeToLightAsync(Request("hana"));

            // Each upgrade creates a different patient, and that patient is linked only to the
            // account that created it.
            Assert.NotEqual(hana.Payload.PatientId, ivan.Payload.PatientId);
            Assert.Equal("hana", Assert.Single((await identityApi.GetAccountCheckPatientLinksAsync(hana.Payload.PatientId.ToString(), null, null)).Payload).Username);
            Assert.Equal(HttpStatusCode.BadRequest, again.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_PATIENT_ALREADY_LIGHT, again.Error.Code);
        }
    }
}
