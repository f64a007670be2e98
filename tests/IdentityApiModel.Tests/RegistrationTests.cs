/*
 * Drives the registration endpoints of BaseIdentityApiClient against the shared host and checks
 * what each step leaves on the form and on the account. A form is created first, and its code is
 * the key that every later call passes. One test walks a form from e-mail check through
 * verification, activation and redirect. It then reads the whole form back, and checks that a
 * second form verified with the same subject is told which account that subject already belongs
 * to. The other tests cover unknown codes and accounts, and the check lifecycle, which runs on a
 * host of its own.
 */
using IdentityApiModel.ApiClients;
using IdentityApiModel.Registrations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace IdentityApiModel.Tests
{
    public class RegistrationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh client, but all of
        /// them talk to the one host behind StandIn.Shared, and forms and accounts persist between
        /// tests.
        /// </summary>
        private readonly BaseIdentityApiClient identityApi = StandIn.Shared.CreateApiClient();

        /// <summary>
        /// Posts a form with a fixed password, a mobile platform and BankId as the verification
        /// method. It returns the payload's Code as a string, because the later calls take the code
        /// in that form.
        /// </summary>
        private async Task<string> CreateForm(BaseIdentityApiClient api, string email) =>
            (await api.PostRegistrationCreateFormAsync(new CreateFormModel { Email = email, Password = "Reg1!", Firstname = "Olga", VerificationMethod = "BankId", MobileAppPlatform = "android" })).Payload.Code.ToString();

        [Fact]
        public async Task RegistrationFormIsVerifiedActivatedAndRedirected()
        {
            var code = await CreateForm(identityApi, "reg.anna");
            // The test expects the e-mail the form was created with, IsMobileApp true because a
            // platform was sent, and no active or taken account yet.
            var email = (await identityApi.GetRegistrationCheckEmailAsync(code)).Payload;
            Assert.Equal("reg.anna", email.Email);
            Assert.True(email.IsMobileApp && !email.IsAlreadyActive && !email.IsUsernameTaken);
            Assert.Equal(VerificationMethodEnum.BankId, email.VerificationMethod);

            // The subject passed here becomes bound to this form's account; the second form below
            // reuses it to show that binding.
            var verified = (await identityApi.PostRegistrationBankIdSuccessAsync(code, "sub-anna", new RegistrationInfoModel { Firstname = "Anna" })).Payload;
            Assert.Equal(VerificationResultEnum.Success, verified.Result);
            // Verification, resending the mail, activation and the final redirect run in this
            // order, each keyed by the same code.
            Assert.True((await identityApi.PostRegistrationVerifyAsync(code, new RegistrationInfoModel { PhoneNumber = "777" })).IsSuccess);
            Assert.True((await identityApi.PostRegistrationResendEmailAsync(code)).IsSuccess);
            var activated = (await identityApi.PostRegistrationActivateAccountAsync("token-from-mail", code)).Payload;
            Assert.Equal(ActivationStateEnum.Activated, activated.ActivationState);
            Assert.Equal("reg.anna", activated.Username);
            Assert.True((await identityApi.PostRegistrationFinalRedirectAsync(code, "https://moje.bramelor.test/done")).IsSuccess);

            // Reading the form back shows the steps merged into one record: Finished state, the
            // return URL from the redirect call, the first name from the success call and the
            // phone number from the verify call.
            var form = (await identityApi.GetRegistrationFormAsync(code, "test")).Payload.FormData;
            Assert.Equal(RegistrationStateEnum.Finished, form.State);
            Assert.Equal("https://moje.bramelor.test/done", form.ReturnUrl);
            Assert.Equal("Anna", form.VerifiedInfo.Firstname);
            Assert.Equal("777", form.UserInfo.PhoneNumber);
            Assert.True((await identityApi.GetAccountIsActiveAsync("reg.anna")).Payload.IsActive);

            var other = await CreateForm(identityApi, "reg.ben");
            // A failed verification is accepted and does not stop the same form from being
            // verified again on the next line.
            Assert.True((await identityApi.PostRegistrationBankIdFailAsync(other, "cancelled")).IsSuccess);
            // The same subject as the first form, with null info, yields OtherAccount naming the
            // first username rather than Success.
            var otherAccount = (await identityApi.PostRegistrationBankIdSuccessAsync(other, "sub-anna", null)).Payload;
            Assert.Equal(VerificationResultEnum.OtherAccount, otherAccount.Result);
            Assert.Equal("reg.anna", otherAccount.OtherAccount);
            // Both calls look up the account activated above; elevate hands out a new form code,
            // and upgrade reports the account as not paired.
            Assert.NotEqual(Guid.Empty, (await identityApi.PostRegistrationElevateAsync(new ElevateModel { Email = "reg.anna" })).Payload.FormCode);
            Assert.True((await identityApi.PostRegistrationUpgradeAsync(new UpgradeModel { Username = "reg.anna" })).Payload.AccountNotPaired);
        }

        [Fact]
        public async Task UnknownFormOrAccountIsReported()
        {
            // A random code in the same string form and a plain word both give
            // ERROR_REG_FORM_NOT_FOUND, and the check-email call also gives 404.
            var form = await identityApi.GetRegistrationCheckEmailAsync(Guid.NewGuid().ToString());
            var resend = await identityApi.PostRegistrationResendEmailAsync("not-a-code");

            Assert.Equal(HttpStatusCode.NotFound, form.StatusCode);
            Assert.Equal(IdentityApiConstants.ERROR_REG_FORM_NOT_FOUND, form.Error.Code);
            Assert.Equal(IdentityApiConstants.ERROR_REG_FORM_NOT_FOUND, resend.Error.Code);
            // Unknown accounts are reported through payload flags, not through an error status.
            Assert.True((await identityApi.PostRegistrationElevateAsync(new ElevateModel { Email = "nobody" })).Payload.AccountDoesNotExist);
            Assert.True((await identityApi.PostRegistrationUpgradeAsync(new UpgradeModel { Username = "nobody" })).Payload.AccountDoesNotExist);
        }

        [Fact]
        public async Task OnfidoChecksMoveFromStartToTheirResultOrNameMismatch()
        {
            // A host of its own keeps the queue lists below limited to the checks this test
            // creates, so the exact lists it asserts can hold; the using disposes that host at the
            // end.
            using var standIn = new StandIn();
            var api = standIn.CreateApiClient();
            // The three local helpers reduce a response to the check ids or the check state, so
            // the assertions compare plain lists.
            async Task<List<string>> LongRunning(int maxCount) => (await api.GetRegistrationOnfidoLongRunningChecksAsync(maxCount)).Payload.Select(c => c.CheckId).ToList();
            async Task<List<string>> ReportsReady(int maxCount) => (await api.GetRegistrationOnfidoReportsReadyAsync(maxCount)).Payload.Select(c => c.CheckId).ToList();
            async Task<OnfidoCheckStateEnum?> State(string code, string applicantId) => (await api.GetOnfidoCheckByApplicantIdAsync(code, applicantId)).Payload.CheckState;
            var code = await CreateForm(api, "onfido.olga");

            Assert.Equal(OnfidoInfoStateEnum.NotStarted, (await api.PostRegistrationOnfidoInfoAsync(code, "onfido.olga")).Payload.State);
            foreach (var applicant in new[] { "a1", "a2", "a3" })
            {
                await api.PostRegistrationStartOnfidoAsync(code, applicant, "sdk-token", "Olga", "Nova");
                Assert.Equal(OnfidoProgressStateEnum.InProgress, (await api.PostRegistrationOnfidoCreateCheckAsync(code, applicant, "check-" + applicant)).Payload.State);
            }
            // Three checks are in progress and maxCount is 2, so only the first two come back, in
            // the order they were created.
            Assert.Equal(new[] { "check-a1", "check-a2" }, await LongRunning(2));
            await api.PostRegistrationOnfidoCheckReportReadyAsync("check-a1");
            await api.PostRegistrationOnfidoCheckReportReadyAsync("check-a2");
            // Only a1 and a2 were marked ready; a cap of 1 returns check-a1, and a cap of 5
            // returns both but never check-a3.
            Assert.Equal(new[] { "check-a1" }, await ReportsReady(1));
            Assert.Equal(new[] { "check-a1", "check-a2" }, await ReportsReady(5));

            await api.PostRegistrationOnfidoSuccessAsync(new OnfidoCheckSuccessModel { CheckId = "check-a1", Firstname = "Olga", Lastname = "Nova", Gender = "Female", DateOfBirth = new DateTime(1990, 5, 1) });
            // A failure with the flag set leaves a2 in NameMismatch, not in a plain failed state.
            await api.PostRegistrationOnfidoCheckFailedAsync("check-a2", "consider", true);
            await api.PostRegistrationOnfidoCheckTimeoutAsync("check-a3");
            Assert.Equal(OnfidoCheckStateEnum.Passed, await State(code, "a1"));
            Assert.Equal(OnfidoCheckStateEnum.NameMismatch, await State(code, "a2"));
            // Passed and name-mismatched checks leave both queues, while the timed-out check-a3
            // stays in the long-running list.
            Assert.Equal(new[] { "check-a3" }, await LongRunning(5));
            Assert.Empty(await ReportsReady(5));
            // The gender sent with the success model ends up in the form's verified info.
            Assert.Equal(GenderEnum.Female, (await api.GetRegistrationFormAsync(code, "test")).Payload.FormData.VerifiedInfo.Gender);

            var started = await api.PostRegistrationStartOnfidoAsync(code, "a4", "sdk-token", "Olga", "Nova");
            // Cancelling uses the check id returned by the start call. Afterwards progress reports
            // Failed, and the info call reports the form as Finished.
            Assert.True((await api.PostRegistrationOnfidoFailedAsync(code, started.Payload.OnfidoCheckId, OnfidoFailedReasonEnum.Cancelled)).IsSuccess);
            Assert.Equal(OnfidoProgressStateEnum.Failed, (await api.PostRegistrationOnfidoProgressAsync(code, "onfido.olga", "start")).Payload.State);
            Assert.Equal(OnfidoInfoStateEnum.Finished, (await api.PostRegistrationOnfidoInfoAsync(code, "onfido.olga")).Payload.State);
        }
    }
}
