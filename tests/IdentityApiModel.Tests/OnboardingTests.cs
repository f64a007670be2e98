/*
 * Exercises card onboarding. A card is identified by a hash, a PIN is issued for it, and the hash
 * plus PIN then either registers a new account or links an existing one to the card's patient.
 * Three groups of routes do this, and each test checks the outcome through username checks, claims
 * and patient-link lists. Pin is called right before each register, link or activate call, so each
 * of them gets a freshly issued PIN.
 */
using IdentityApiModel.Accounts;
using IdentityApiModel.ApiClients;
using IdentityApiModel.BRAMELORCards;
using IdentityApiModel.MojeBRAMELOR;
using IdentityApiModel.Pivotal;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class OnboardingTests
    {
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        // MojeBRAMELOR/Onboarding issues a new PIN for the card and answers it.
        private async Task<string> Pin(string hash) => (await identityApi.PostMojeBRAMELOROnboardingAsync(hash, null, false)).Payload.PIN;

        /// <summary>
        /// Lists the usernames linked to a patient; the id is sent in string form and the two other
        /// filters are left null.
        /// </summary>
        private async Task<List<string>> Links(long patientId) => (await identityApi.GetAccountCheckPatientLinksAsync(patientId.ToString(), null, null)).Payload.Select(l => l.Username).ToList();

        [Fact]
        public async Task PivotalRegistersAndLinksAccountsToTheCardsPatient()
        {
            // The card hash is notified before a new account registers with it.
            Assert.True((await identityApi.PostPivotalNotifyAsync("hash-jana", "test")).IsSuccess);
            // Registers a new account with the card hash and a fresh PIN. The response lists the
            // services the account gets, which must include the main client id.
            var registered = await identityApi.PostPivotalRegisterAsync("piv.jana", "hash-jana", await Pin("hash-jana"), "Jana1!", new List<ClaimModel> { new ClaimModel { Type = "given_name", Value = "Jana" } }, "test", "cs");
            Assert.Contains(IdentityApiConstants.CLIENT_MOJE_BRAMELOR, registered.Payload.Services);
            // The same card registers a second account here, through the overload that takes a
            // model instead of separate arguments.
            Assert.True((await identityApi.PostPivotalRegisterAsync(new Pivotal.RegisterModel { Username = "piv.jana2", Password = "Jana2!", Hash = "hash-jana", PIN = await Pin("hash-jana") })).IsSuccess);
            Assert.True((await identityApi.PostPivotalRegister2FAsync("piv.petr", "hash-petr", await Pin("hash-petr"), "Petr1!", "test")).IsSuccess);

            // This account is created without a card and is linked afterwards with a hash and PIN.
            Assert.NotNull((await identityApi.PostPivotalCreateAccountAsync("piv.eva", "Eva1!", "test")).Payload.AccountId);
            Assert.Equal(NotificationMethodEnum.Sms, (await identityApi.PostPivotalSendPINAsync(new SendPINRequestModel { PatientId = 1003, NotificationMethod = NotificationMethodEnum.Sms })).Payload.NotificationMethod);
            Assert.NotNull((await identityApi.PostPivotalCreateLinkAsync("piv.eva", "hash-eva", await Pin("hash-eva"), null, "test")).Payload);
            // Both accounts link to the same card; the check on patient 1004 below expects exactly
            // these two there.
            Assert.True((await identityApi.PostPivotalCreateLinkAsync(new Pivotal.CreateLinkModel { Username = "piv.jana2", Hash = "hash+karel", PIN = await Pin("hash+karel") })).IsSuccess);
            Assert.True((await identityApi.PostPivotalCreateLink2FAsync("piv.petr", "hash+karel", await Pin("hash+karel"), "test")).IsSuccess);

            Assert.Equal("Jana", Assert.Single((await identityApi.GetAccountByUsernameAsync("piv.jana", null)).Payload.ClaimList).Value);
            Assert.Contains("piv.jana", await Links(1001));
            Assert.Contains("piv.eva", await Links(1003));
            Assert.Equal(new[] { "piv.jana2", "piv.petr" }, (await Links(1004)).OrderBy(u => u));
            Assert.True((await identityApi.PostJipCheckOnlineVerificationAsync(new CheckOnlineVerificationModel { PatientId = 1003 })).Payload.HasAccess);
#pragma warning disable CS0618
            Assert.False((await identityApi.PostPivotalCheckOnlineVerificationAsync(new CheckOnlineVerificationModel { PatientId = 999 })).Payload.HasAccess);
#pragma warning restore CS0618
        }

        [Fact]
        public async Task JipRegistersAccountsFromTheCardFoundByHash()
        {
            // The card's onboarding type and registration kind are read by hash. Its email and
            // patient id are then used to send the PIN and to find the new link.
            var card = await identityApi.GetOnboardingTypeByHash("hash-petr");
            Assert.Equal(OnboardingTypeJsonEnum.Mobile, card.Payload.OnboardingType);
            Assert.Equal(RegistrationTypeEnum.Full, card.Payload.PatientRegistrationType);

            Assert.True((await identityApi.PostSendPinJipAsync("hash-petr", "test", card.Payload.Email)).IsSuccess);
            Assert.True((await identityApi.PostJipRegister2FAsync("jip.petr", "hash-petr", await Pin("hash-petr"), "Petr1!", "test")).IsSuccess);
            Assert.True((await identityApi.PostJipRegister2FAsync("jip.eva", "hash-eva", await Pin("hash-eva"), "Eva1!", "test")).IsSuccess);

            Assert.True((await identityApi.GetAccountIsActiveAsync("jip.petr")).Payload.IsActive);
            // PatientId is nullable, and .Value expects the card lookup to have filled it.
            Assert.Contains("jip.petr", await Links(card.Payload.PatientId.Value));
            Assert.Contains("jip.eva", await Links(1003));
        }

        [Fact]
        public async Task MojeBramelorOnboardingRegistersThenLinksWithConsents()
        {
            // The card with this hash holds this email. Registration below takes no username, and
            // the account is later found by this email, so the card's email becomes the username.
            const string karel = "karel.novy@bramelor.test";
            Assert.Equal(karel, (await identityApi.GetMojeBRAMELOREmailAsync("hash+karel")).Payload.Email);
            Assert.True((await identityApi.PostMojeBRAMELORSendPinAsync("hash+karel", karel, "test")).IsSuccess);
            // With no account yet for the card, onboarding answers Register by email; after
            // registration the same call answers Link.
            var onboarding = (await identityApi.PostMojeBRAMELOROnboardingAsync("hash+karel", null, true)).Payload;
            Assert.Equal(OnboardingActionEnum.Register, onboarding.OnboardingAction);
            Assert.Equal(OnboardingTypeEnum.Email, onboarding.OnboardingType);

            // The three flags after the password feed the consent claims. The two values read back
            // below match the first two flags of the most recent call for each account.
            Assert.True((await identityApi.PostMojeBRAMELORRegistrationAsync("hash+karel", onboarding.PIN, "Karel1!", true, false, true)).IsSuccess);
            Assert.Equal(OnboardingActionEnum.Link, (await identityApi.PostMojeBRAMELOROnboardingAsync("hash+karel", null, false)).Payload.OnboardingAction);
            Assert.True((await identityApi.PostMojeBRAMELORRegister2FAsync("moje.petr", "hash-petr", await Pin("hash-petr"), "Petr1!", true, true, true, "test")).IsSuccess);
            Assert.True((await identityApi.PostMojeBRAMELORCreateLink2FAsync("moje.petr", "hash-jana", await Pin("hash-jana"), false, true, false, "test")).IsSuccess);
            Assert.True((await identityApi.PostActivateCardByHashOnlyAsync("hash+karel")).IsSuccess);

            var consents = new List<string> { IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_GENERAL, IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_MARKETING };
            Assert.Equal(new[] { "true", "false" }, (await identityApi.GetAccountClaimsAsync(karel, consents, null)).Payload.Select(c => c.Value));
            // The link call's flags replaced those given at registration, so the first consent now
            // reads false and the second true.
            Assert.Equal(new[] { "false", "true" }, (await identityApi.GetAccountClaimsAsync("moje.petr", consents, null)).Payload.Select(c => c.Value));
            Assert.Contains(karel, await Links(1004));
            Assert.Contains("moje.petr", await Links(1001));
        }

        [Fact]
        public async Task WrongPinOrUnknownHashIsRefused()
        {
            // An existing account and an already issued PIN for the card give each wrong-PIN call
            // a real PIN to differ from.
            await identityApi.PostPivotalCreateAccountAsync("pin.user", "Pin1!", "test");
            await Pin("hash-eva");

            // Each route group reports a wrong PIN with its own code. The checks below show that
            // none of these calls created an account or a link.
            var pivotal = await identityApi.PostPivotalRegister2FAsync("pin.new", "hash-eva", "wrong", "New1!", "test");
            var moje = await identityApi.PostMojeBRAMELORCreateLink2FAsync("pin.user", "hash-eva", "wrong", true, true, true, "test");
            var activate = await identityApi.PostPivotalActivateWithPINAsync(new ActivateWithPINRequestModel { Username = "pin.user", PatientId = 1003, PIN = "wrong" });
            Assert.Equal(IdentityApiConstants.ERROR_PIV_HASH_OR_PIN_INVALID, pivotal.Error.Code);
            Assert.Equal(IdentityApiConstants.ERROR_MOJE_BRAMELOR_PIN_INVALID, moje.Error.Code);
            Assert.Equal(HttpStatusCode.BadRequest, activate.StatusCode);
            Assert.False((await identityApi.GetAccountCheckUsernameAsync("pin.new", null)).Payload.IsExisting);
            Assert.DoesNotContain("pin.user", await Links(1003));
            // With a freshly issued PIN for the same card, activation succeeds and links the
            // account to that card's patient.
            Assert.True((await identityApi.PostPivotalActivateWithPINAsync(new ActivateWithPINRequestModel { Username = "pin.user", PatientId = 1003, PIN = await Pin("hash-eva") })).IsSuccess);
            Assert.Contains("pin.user", await Links(1003));

            // An unknown hash is refused with a hash-specific code, again different for each route
            // group.
            Assert.Equal(IdentityApiConstants.ERROR_PIV_HASH_INVALID, (await identityApi.PostPivotalNotifyAsync("no-such-hash", "test")).Error.Code);
            Assert.Equal(IdentityApiConstants.ERROR_MOJE_BRAMELOR_INVALID_HASH, (await identityApi.GetMojeBRAMELOREmailAsync("no-such-hash")).Error.Code);
        }
    }
}
