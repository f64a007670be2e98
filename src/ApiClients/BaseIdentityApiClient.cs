/*
 * Wraps a remote identity HTTP API in typed async methods. Most of them build a relative route
 * and, for writes, a JSON body serialized with Newtonsoft.Json, then hand the request to the
 * inherited CallGetApiAsync or CallPostApiAsync helpers. Most query and path values are escaped
 * with WebUtility.UrlEncode, and list arguments are joined into one string before escaping.
 * Authentication rests on the GetTokenAsync override, which signs in with credentials read from
 * configuration and caches the response. It also reads the JWT expiry, so a new sign-in happens
 * only when there is no cached token or it has failed or expired. That cache and expiry are
 * per-instance state shared by every call on one client; a few methods add logic of their own,
 * such as site URL prefix matching and logging scopes around session cache calls.
 */
using IdentityApiModel.Accounts;
using IdentityApiModel.ApiClients;
using IdentityApiModel.ApiResources;
using IdentityApiModel.ApiScopes;
using IdentityApiModel.Clients;
using IdentityApiModel.BRAMELORCards;
using IdentityApiModel.Rentador;
using IdentityApiModel.IdentityResources;
using IdentityApiModel.Login;
using IdentityApiModel.Models;
using IdentityApiModel.MojeBRAMELOR;
using IdentityApiModel.OnlineContract;
using IdentityApiModel.Patients;
using IdentityApiModel.Pivotal;
using IdentityApiModel.Registrations;
using IdentityApiModel.TemporaryToken;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace IdentityApiModel.ApiClients
{
    /// <summary>
    /// Apart from CheckIsKnownSiteUrlAsync, each public method returns the ApiResponse from the
    /// base helpers directly. Success, status code and error therefore reach callers exactly as
    /// those helpers report them.
    /// </summary>
    public class BaseIdentityApiClient : BaseApiClient
    {
        /// <summary>
        /// Passed to the base constructor together with the HTTP client factory; changing it
        /// changes the name the base class receives.
        /// </summary>
        public const string CLIENT_NAME = "BaseIdentityApiClient";
        /// <summary>
        /// Configuration section bound to BaseIdentityApiSettings in the constructor; the service
        /// sign-in credentials come from it.
        /// </summary>
        public const string CONFIG_SECTION_NAME = "BaseIdentityApi";

        /// <summary>
        /// Kept in this class as well as being handed to the base, so the session cache methods can
        /// open logging scopes on it.
        /// </summary>
        private readonly ILogger<BaseIdentityApiClient> _logger;
        /// <summary>
        /// Holds the credentials LoginAsync sends. ConfigurationBinder.Get returns null when the
        /// section is absent; construction still succeeds, and the first sign-in then throws a
        /// NullReferenceException on reading Username.
        /// </summary>
        private readonly BaseIdentityApiSettings settings;

        /// <summary>
        /// Cached result of the last sign-in, reused by GetTokenAsync until it fails or expires. It
        /// is null until the first authenticated call and is replaced wholesale by every new
        /// sign-in, failed ones included.
        /// </summary>
        private ApiResponse<SignInResponseModel> innerApiResponseToken = null;
        /// <summary>
        /// UTC expiry taken from the JWT after a successful sign-in. A failed sign-in leaves it at
        /// its previous value, which is harmless because a failed cached response already forces a
        /// new sign-in.
        /// </summary>
        private DateTime tokenValidTo;

        /// <summary>
        /// The logger, factory and CLIENT_NAME all go to the base class. This class keeps the
        /// logger and binds its settings, validating nothing, so missing credentials only surface
        /// at the first sign-in.
        /// </summary>
        public BaseIdentityApiClient(ILogger<BaseIdentityApiClient> logger, IConfiguration configuration, IHttpClientFactory clientFactory)
            : base(logger, clientFactory, CLIENT_NAME)
        {
            this._logger = logger;

            // load config settings from settings file
            this.settings = configuration.GetSection(CONFIG_SECTION_NAME).Get<BaseIdentityApiSettings>();
        }

        /// <summary>
        /// Signs in again when there is no cached response, the last one failed, or the current UTC
        /// time is past the expiry. A failed sign-in is therefore retried on the next call rather
        /// than kept. JwtSecurityToken.ValidTo is DateTime.MinValue when the token has no exp
        /// claim, so such a token causes a new sign-in on every call. The expiry is compared with
        /// no margin, so a token one second from expiry is still handed out.
        /// </summary>
        protected override async Task<ApiResponse<string>> GetTokenAsync()
        {
            // Make sure the token _exists and_ is valid.
            if (innerApiResponseToken == null || innerApiResponseToken.IsSuccess == false || DateTime.UtcNow > tokenValidTo)
            {
                // The result, success or not, replaces the cached response, so the checks below
                // always look at the latest attempt.
                innerApiResponseToken = await this.LoginAsync();
            }

            if (innerApiResponseToken.IsSuccess)
            {
                // Only the bearer string is passed on, with the sign-in call's status code carried
                // over unchanged.
                return new ApiResponse<string>(innerApiResponseToken.Payload.Token, innerApiResponseToken.StatusCode);
            }

            // On failure the payload is null and the sign-in Error is copied, so the caller sees
            // why authentication failed rather than just a status.
            return new ApiResponse<string>(innerApiResponseToken.StatusCode, null)
            {
                Error = innerApiResponseToken.Error
            };
        }

        /// <summary>
        /// Signs in with the configured service account and records the token's expiry;
        /// GetTokenAsync is its only caller.
        /// </summary>
        private async Task<ApiResponse<SignInResponseModel>> LoginAsync()
        {
            var model = new SignInModel
            {
                Username = settings.Username,
                Password = settings.Password
            };

            // Passes false as the third argument, whereas the grant store and remove calls pass
            // true; the base helper defines what that flag controls.
            var response = await this.CallPostApiAsync<SignInResponseModel>("Login/SignIn", JsonConvert.SerializeObject(model), false);

            if (response.IsSuccess)
            {
                var handler = new JwtSecurityTokenHandler();
                // ReadJwtToken only parses the token and checks neither signature nor lifetime. If
                // the returned string is not a well-formed JWT it throws, and the exception
                // propagates out of GetTokenAsync.
                var jwtToken = handler.ReadJwtToken(response.Payload.Token);
                // ValidTo is a UTC value, which is what makes the DateTime.UtcNow comparison in
                // GetTokenAsync consistent.
                this.tokenValidTo = jwtToken.ValidTo;
            }

            return response;
        }

        #region CLIENTS

        public async Task<ApiResponse<ClientModel>> GetClientByClientIdAsync(string clientId)
        {
            // clientId is escaped, so characters such as & or = inside it cannot start a second
            // query parameter.
            return await CallGetApiAsync<ClientModel>($"Client/ByClientId?clientId={WebUtility.UrlEncode(clientId)}");
        }

        /// <summary>
        /// Returns the site list for one language; CheckIsKnownSiteUrlAsync builds its URL check on
        /// this result.
        /// </summary>
        public async Task<ApiResponse<List<ClientSiteModel>>> GetClientSitesAsync(string language)
        {
            return await CallGetApiAsync<List<ClientSiteModel>>($"Client/Sites?language={WebUtility.UrlEncode(language)}");
        }

        #endregion

        #region GRANTS

        public async Task<ApiResponse<List<Grants.GrantModel>>> PostGrantsByFilterAsync(Grants.GrantFilterModel model)
        {
            // The filter travels as a JSON body, and the matching grants come back as a list.
            return await CallPostApiAsync<List<Grants.GrantModel>>("Grant/ByFilter", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<Grants.GrantModel>> GetGrantByKeyAsync(string key)
        {
            // The key is escaped, so a key containing + or & reaches the service intact instead of
            // being read as a space or a new parameter.
            return await CallGetApiAsync<Grants.GrantModel>($"Grant/ByKey?key={WebUtility.UrlEncode(key)}");
        }

        public async Task<ApiResponse> PostGrantStoreAsync(Grants.GrantModel model)
        {
            // Passes true explicitly as the third argument, as does PostGrantRemoveAsync; most
            // other POSTs in this class omit it.
            return await CallPostApiAsync("Grant/Store", JsonConvert.SerializeObject(model), true);
        }

        public async Task<ApiResponse> PostGrantRemoveAsync(Grants.RemoveModel model)
        {
            return await CallPostApiAsync("Grant/Remove", JsonConvert.SerializeObject(model), true);
        }

        #endregion

        #region RESOURCES

        public async Task<ApiResponse<List<ApiResourceModel>>> GetApiResourcesAsync()
        {
            // No filter is sent, so the whole API resource list comes back.
            return await CallGetApiAsync<List<ApiResourceModel>>("ApiResource");
        }

        public async Task<ApiResponse<List<ApiResourceModel>>> GetApiResourcesByNamesAsync(List<string> names)
        {
            // Names are joined with commas before escaping, so ["a", "b"] becomes names=a%2Cb, and
            // a name that itself contains a comma cannot be told apart from two names. A null list
            // makes string.Join throw ArgumentNullException before any request is sent, while an
            // empty list sends an empty value.
            return await CallGetApiAsync<List<ApiResourceModel>>($"ApiResource/ByNames?names={WebUtility.UrlEncode(string.Join(",", names))}");
        }

        public async Task<ApiResponse<List<ApiResourceModel>>> GetApiResourcesByScopesNamesAsync(List<string> names)
        {
            // Uses the same comma-joined, escaped names parameter as the lookup above, but the
            // names are scope names and the route selects resources by their scopes.
            return await CallGetApiAsync<List<ApiResourceModel>>($"ApiResource/ByScopeNames?names={WebUtility.UrlEncode(string.Join(",", names))}");
        }

        #endregion

        #region SCOPES

        public async Task<ApiResponse<List<ApiScopesModel>>> GetApiScopesAsync()
        {
            // Unfiltered, like GetApiResourcesAsync, returning every scope.
            return await CallGetApiAsync<List<ApiScopesModel>>("ApiScope");
        }

        public async Task<ApiResponse<List<ApiScopesModel>>> GetApiScopesByNamesAsync(List<string> names)
        {
            // Same comma-joined encoding as the API resource lookups, with the same null and
            // empty-list behaviour.
            return await CallGetApiAsync<List<ApiScopesModel>>($"ApiScope/ByNames?names={WebUtility.UrlEncode(string.Join(",", names))}");
        }

        #endregion

        #region IDENTITY RESOURCES

        public async Task<ApiResponse<List<IdentityResourceModel>>> GetIdentityResourcesAsync()
        {
            return await CallGetApiAsync<List<IdentityResourceModel>>("IdentityResource");
        }

        public async Task<ApiResponse<List<IdentityResourceModel>>> GetIdentityResourcesByNamesAsync(List<string> names)
        {
            // Same comma-joined names parameter again, applied to identity resources.
            return await CallGetApiAsync<List<IdentityResourceModel>>($"IdentityResource/ByNames?names={WebUtility.UrlEncode(string.Join(",", names))}");
        }

        #endregion

        #region ACCOUNTS

        public async Task<ApiResponse<UserAccountModel>> GetAccountByUsernameAsync(string username, string clientId)
        {
            // Each value is escaped on its own. WebUtility.UrlEncode returns null for a null
            // argument, which interpolation writes as an empty parameter value.
            return await CallGetApiAsync<UserAccountModel>($"Account/ByUsername?username={WebUtility.UrlEncode(username)}&clientId={WebUtility.UrlEncode(clientId)}");
        }

        public async Task<ApiResponse<CheckUsernameResponseModel>> GetAccountCheckUsernameAsync(string username, string editorUsername)
        {
            return await CallGetApiAsync<CheckUsernameResponseModel>($"Account/CheckUsername?username={WebUtility.UrlEncode(username)}&editorUsername={WebUtility.UrlEncode(editorUsername)}");
        }

        public async Task<ApiResponse<IsActiveResponseModel>> GetAccountIsActiveAsync(string username)
        {
            // Only the username is sent; the typed response carries the active state back.
            return await CallGetApiAsync<IsActiveResponseModel>($"Account/IsActive?username={WebUtility.UrlEncode(username)}");
        }

        public async Task<ApiResponse<List<ClaimModel>>> GetAccountClaimsAsync(string username, List<string> requestedClaims, string clientId)
        {
            // Requested claim types are joined with spaces rather than commas, and
            // WebUtility.UrlEncode turns each space into +, so ["email", "name"] becomes
            // claims=email+name.
            return await CallGetApiAsync<List<ClaimModel>>($"Account/Claims?username={WebUtility.UrlEncode(username)}&claims={WebUtility.UrlEncode(string.Join(" ", requestedClaims))}&clientId={WebUtility.UrlEncode(clientId)}");
        }

        public async Task<ApiResponse> PostAccountCheckPasswordAsync(string username, string password, string clientId)
        {
            // The password goes in the JSON body, not the query string, so it never appears in the
            // request URL.
            var model = new CheckPasswordModel
            {
                Username = username,
                Password = password,
                ClientId = clientId
            };
            return await CallPostApiAsync("Account/CheckPassword", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountStartPasswordResetAsync(string username, string returnUrl, string clientId, string company, string target)
        {
            // All five values are copied into one body with no checks, so null or empty values
            // reach the service as given.
            var model = new StartPasswordResetModel
            {
                Username = username,
                ReturnUrl = returnUrl,
                ClientId = clientId,
                Company = company,
                Target = target
            };
            return await CallPostApiAsync("Account/StartPasswordReset", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountPasswordResetAsync(string token, string username, string password)
        {
            // The token argument comes first in the signature but is placed in the body alongside
            // the username and new password.
            var model = new ResetPasswordModel
            {
                Username = username,
                Password = password,
                Token = token
            };
            return await CallPostApiAsync("Account/PasswordReset", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountPasswordChangeAsync(string username, string currentPassword, string newPassword, string editorUsername)
        {
            // The current password, the new password and the editor's username go together in one
            // body.
            var model = new ChangePasswordModel
            {
                Username = username,
                CurrentPassword = currentPassword,
                NewPassword = newPassword,
                EditorUsername = editorUsername
            };
            return await CallPostApiAsync("Account/PasswordChange", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<ActivateAccountResponseModel>> PostAccountActivateWithTokenAsync(string username, string password, string token)
        {
            var model = new ActivateWithTokenModel
            {
                Username = username,
                Password=password,
                Token = token
            };
            // Unlike the model-based PostAccountActivateAsync, this call reads a typed
            // ActivateAccountResponseModel back.
            return await CallPostApiAsync<ActivateAccountResponseModel>("Account/ActivateWithToken", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountRegisterInactiveAsync(RegisterInactiveModel model)
        {
            // This and the following account POSTs pass the caller's model through unchanged and
            // return no payload.
            return await CallPostApiAsync("Account/RegisterInactive", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountClaimsAsync(SetClaimsModel model)
        {
            return await CallPostApiAsync("Account/Claims", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountActivateAsync(Accounts.ActivateAccountModel model)
        {
            return await CallPostApiAsync("Account/Activate", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountSendActivationEmailAsync(SendActivationEmailModel model)
        {
            return await CallPostApiAsync("Account/SendActivationEmail", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostCreateGPOnlineAgreementAsync(CreateGPOnlineAgreementModel model)
        {
            return await CallPostApiAsync("Account/CreateGPOnlineAgreement", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<UserAccountModel>> GetAccountByExternalProviderAsync(ExternalProviderEnum provider, string userId, string editorUsername)
        {
            // provider.ToString() sends the enum member's name, so renaming a member of
            // ExternalProviderEnum changes the value the service receives.
            return await CallGetApiAsync<UserAccountModel>($"Account/ByExternalProvider?provider={WebUtility.UrlEncode(provider.ToString())}&userId={WebUtility.UrlEncode(userId)}&editorUsername={WebUtility.UrlEncode(editorUsername)}");
        }

        public async Task<ApiResponse<UserAccountModel>> GetAccountBySSOIdAsync(string ssoId, string clientId)
        {
            return await CallGetApiAsync<UserAccountModel>($"Account/BySSOId?ssoId={WebUtility.UrlEncode(ssoId)}&clientId={WebUtility.UrlEncode(clientId)}");
        }

        public async Task<ApiResponse<List<CheckUsernameResponseModel>>> GetAccountCheckPatientLinksAsync(string patientId, string mrn, string editorUsername)
        {
            // Patient id, record number and editor username are each escaped separately, and the
            // result is a list of CheckUsernameResponseModel.
            return await CallGetApiAsync<List<CheckUsernameResponseModel>>($"Account/CheckPatientLinks?patientId={WebUtility.UrlEncode(patientId)}&mrn={WebUtility.UrlEncode(mrn)}&editorUsername={WebUtility.UrlEncode(editorUsername)}");
        }

        public async Task<ApiResponse<UserAccountModel>> AccountFindByExternalProviderAsync(ExternalProviderEnum externalProvider, string userId)
        {
            // Calls the same Account/ByExternalProvider route as
            // GetAccountByExternalProviderAsync, but without the editorUsername parameter.
            var callUrl = $"Account/ByExternalProvider?provider={WebUtility.UrlEncode(externalProvider.ToString())}&userId={WebUtility.UrlEncode(userId)}";
            return await CallGetApiAsync<UserAccountModel>(callUrl);
        }
        public async Task<ApiResponse> PostAccountDeactivateAsync(DeactivateAccountModel model)
        {
            return await this.CallPostApiAsync("Account/Deactivate", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostAccountLogoutAsync(LogoutAccountModel model)
        {
            // Same pass-through pattern as the deactivate call, with the logout model as the body.
            return await this.CallPostApiAsync("Account/Logout", JsonConvert.SerializeObject(model));
        }
        #endregion

        #region PIVOTAL

        public async Task<ApiResponse> PostPivotalCreateLinkAsync(Pivotal.CreateLinkModel model)
        {
            // In this model overload the caller builds the body and gets only success or failure.
            // The overload below builds the same model from arguments and reads a
            // RegisterResponseModel back from the same route.
            return await this.CallPostApiAsync($"Pivotal/CreateLink", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<RegisterResponseModel>> PostPivotalCreateLinkAsync(string username, string hash, string pin, List<ClaimModel> claimList, string source)
        {
            var model = new Pivotal.CreateLinkModel
            {
                Username = username,
                Hash = hash,
                PIN = pin,
                ClaimList = claimList,
                Source = source
            };
            // The claim list is forwarded as given; a null list serializes as whatever the
            // serializer writes for null.
            return await this.CallPostApiAsync<RegisterResponseModel>("Pivotal/CreateLink", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostPivotalRegisterAsync(Pivotal.RegisterModel model)
        {
            // Untyped twin of the argument overload below; both post to Pivotal/Register.
            return await this.CallPostApiAsync($"Pivotal/Register", JsonConvert.SerializeObject(model));
        }

        /// <summary>
        /// culture is optional and defaults to null; every other field is copied from the arguments
        /// as given.
        /// </summary>
        public async Task<ApiResponse<RegisterResponseModel>> PostPivotalRegisterAsync(string username, string hash, string pin, string password, List<ClaimModel> claimList, string source, string culture = null)
        {
            var model = new Pivotal.RegisterModel()
            {
                Username = username,
                Password = password,
                Hash = hash,
                PIN = pin,
                ClaimList = claimList,
                Source = source,
                Culture = culture
            };
            return await this.CallPostApiAsync<RegisterResponseModel>("Pivotal/Register", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostPivotalNotifyAsync(string hash, string source)
        {
            // Only Hash and Source are set here, while PostSendPinJipAsync reuses NotifyModel with
            // Email filled in as well.
            var model = new NotifyModel()
            {
                Hash = hash,
                Source = source
            };
            return await this.CallPostApiAsync("Pivotal/Notify", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostPivotalRegister2FAsync(string username, string hash, string pin, string password, string source)
        {
            // Reuses Pivotal.RegisterModel but leaves ClaimList and Culture unset, and reads no
            // payload from the two-factor route.
            var model = new Pivotal.RegisterModel()
            {
                Username = username,
                Password = password,
                Hash = hash,
                PIN = pin,
                Source = source
            };
            return await this.CallPostApiAsync("Pivotal/Register2F", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostPivotalCreateLink2FAsync(string username, string hash, string pin, string source)
        {
            // Mirrors the argument overload of PostPivotalCreateLinkAsync without the claim list,
            // and returns no payload.
            var model = new Pivotal.CreateLinkModel()
            {
                Username = username,
                Hash = hash,
                PIN = pin,
                Source = source
            };
            return await this.CallPostApiAsync("Pivotal/CreateLink2F", JsonConvert.SerializeObject(model));
        }

        [Obsolete("Use PostJipCheckOnlineVerificationAsync instead.")]
        public async Task<ApiResponse<OnlineVerificationResponseModel>> PostPivotalCheckOnlineVerificationAsync(CheckOnlineVerificationModel model)
        {
            // The replacement named in the attribute takes the same model and posts it to
            // Jip/CheckOnlineVerification instead.
            return await this.CallPostApiAsync<OnlineVerificationResponseModel>("Pivotal/CheckOnlineVerification", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<CreateAccountResponseModel>> PostPivotalCreateAccountAsync(string username, string password, string source)
        {
            // Builds the request model here, so callers supply only username, password and source.
            var model = new CreateAccountRequestModel
            {
                Username = username,
                Password = password,
                Source = source
            };
            return await this.CallPostApiAsync<CreateAccountResponseModel>("Pivotal/CreateAccount", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<SendPINResponseModel>> PostPivotalSendPINAsync(SendPINRequestModel model)
        {
            // Passes the caller's model straight through and reads a SendPINResponseModel back.
            return await this.CallPostApiAsync<SendPINResponseModel>("Pivotal/SendPIN", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<SendPINResponseModel>> PostPivotalActivateAsync(ActivateRequestModel model)
        {
            // This and PostPivotalActivateWithPINAsync both post to Pivotal/Activate and read a
            // SendPINResponseModel; they differ only in which request model is serialized.
            return await this.CallPostApiAsync<SendPINResponseModel>("Pivotal/Activate", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<SendPINResponseModel>> PostPivotalActivateWithPINAsync(ActivateWithPINRequestModel model)
        {
            return await this.CallPostApiAsync<SendPINResponseModel>("Pivotal/Activate", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnlineVerificationResponseModel>> PostJipCheckOnlineVerificationAsync(CheckOnlineVerificationModel model)
        {
            // Same model and response type as the obsolete method above, sent to the Jip route.
            return await this.CallPostApiAsync<OnlineVerificationResponseModel>("Jip/CheckOnlineVerification", JsonConvert.SerializeObject(model));
        }

        #endregion

        #region JIP
        public async Task<ApiResponse<OnboardingInfoResponseJsonModel>> GetOnboardingTypeByHash(string hash)
        {
            // The hash goes into the path rather than the query, and UrlEncode escapes any / in
            // it, so it stays a single path segment.
            return await this.CallGetApiAsync<OnboardingInfoResponseJsonModel>($"Jip/GetOnboardingByHash/{System.Net.WebUtility.UrlEncode(hash)}");
        }
        public async Task<ApiResponse> PostSendPinJipAsync(string hash, string source, string email)
        {
            // Reuses NotifyModel, this time with Email set, and posts it to the Jip route.
            var model = new NotifyModel()
            {
                Hash = hash,
                Email = email,
                Source = source
            };
            return await this.CallPostApiAsync("Jip/SendPin", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostJipRegister2FAsync(string username, string hash, string pin, string password, string source)
        {
            // The body is identical to the one PostPivotalRegister2FAsync builds; only the route
            // differs.
            var model = new Pivotal.RegisterModel()
            {
                Username = username,
                Password = password,
                Hash = hash,
                PIN = pin,
                Source = source
            };
            return await this.CallPostApiAsync("Jip/Register2F", JsonConvert.SerializeObject(model));
        }
        #endregion

        #region TEMPORARY TOKEN

        public async Task<ApiResponse<CreateResponseModel>> PostTemporaryTokenCreateAsync(CreateModel model)
        {
            // Model in, typed model out; the create call adds nothing beyond serialization.
            return await this.CallPostApiAsync<CreateResponseModel>("TemporaryToken/Create", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<UserInfoModel>> PostTemporaryTokenValidateAsync(ValidateModel model)
        {
            // Sends the caller's validation model and reads the user info back as UserInfoModel.
            return await this.CallPostApiAsync<UserInfoModel>("TemporaryToken/Validate", JsonConvert.SerializeObject(model));
        }

        #endregion

        #region REGISTRATION

        public async Task<ApiResponse> PostRegistrationOnfidoCheckReportReadyAsync(string checkId)
        {
            // The check id is wrapped in a model so it travels as a JSON body; the timeout method
            // below does the same for its route.
            var model = new OnfidoCheckChangeModel()
            {
                CheckId = checkId
            };

            return await this.CallPostApiAsync("Registration/OnfidoCheckReportReady", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostRegistrationOnfidoCheckTimeoutAsync(string checkId)
        {
            var model = new OnfidoCheckChangeModel()
            {
                CheckId = checkId
            };

            return await this.CallPostApiAsync("Registration/OnfidoCheckTimeout", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<List<OnfidoCheckModel>>> GetRegistrationOnfidoLongRunningChecksAsync(int maxCount)
        {
            // maxCount is an int interpolated directly and needs no escaping; the service decides
            // how zero or negative values are treated.
            return await this.CallGetApiAsync<List<OnfidoCheckModel>>($"Registration/OnfidoLongRunningChecks?maxCount={maxCount}");
        }

        public async Task<ApiResponse<List<OnfidoCheckModel>>> GetRegistrationOnfidoReportsReadyAsync(int maxCount)
        {
            // Same maxCount parameter as the long-running lookup, on the reports-ready route.
            return await this.CallGetApiAsync<List<OnfidoCheckModel>>($"Registration/OnfidoReportsReady?maxCount={maxCount}");
        }

        public async Task<ApiResponse> PostRegistrationOnfidoCheckFailedAsync(string checkId, string checkResult, bool isNameMismatch)
        {
            // The name-mismatch flag is sent as a separate value next to the textual check result.
            var model = new OnfidoCheckFailedModel()
            {
                CheckId = checkId,
                CheckResult = checkResult,
                IsNameMismatch = isNameMismatch
            };

            return await this.CallPostApiAsync("Registration/OnfidoCheckFailed", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostRegistrationOnfidoSuccessAsync(OnfidoCheckSuccessModel model)
        {
            return await this.CallPostApiAsync("Registration/OnfidoSuccess", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<CreateFormResponseModel>> PostRegistrationCreateFormAsync(CreateFormModel model)
        {
            // The create, elevate and upgrade calls pass the caller's model through and read their
            // own typed responses.
            return await this.CallPostApiAsync<CreateFormResponseModel>("Registration/CreateForm", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<ElevateResponseModel>> PostRegistrationElevateAsync(ElevateModel model)
        {
            return await this.CallPostApiAsync<ElevateResponseModel>("Registration/Elevate", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<UpgradeResponseModel>> PostRegistrationUpgradeAsync(UpgradeModel model)
        {
            return await this.CallPostApiAsync<UpgradeResponseModel>("Registration/Upgrade", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<CheckEmailResponseModel>> GetRegistrationCheckEmailAsync(string formCode)
        {
            // The query parameter is spelled formcode in lower case, as in the other form lookups
            // of this region.
            return await this.CallGetApiAsync<CheckEmailResponseModel>($"Registration/CheckEmail?formcode={WebUtility.UrlEncode(formCode)}");
        }

        public async Task<ApiResponse<FormResponseModel>> GetRegistrationFormAsync(string formCode, string source)
        {
            return await this.CallGetApiAsync<FormResponseModel>($"Registration/Form?formcode={WebUtility.UrlEncode(formCode)}&source={source}");
        }

        public async Task<ApiResponse<ActivateAccountEmailResponseModel>> PostRegistrationActivateAccountAsync(string token, string formCode)
        {
            // Token and form code travel together in one body, and the typed activation result
            // comes back.
            var model = new ActivateAccountEmailModel()
            {
                Token = token,
                FormCode = formCode
            };
            return await this.CallPostApiAsync<ActivateAccountEmailResponseModel>("Registration/ActivateAccount", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostRegistrationResendEmailAsync(string formCode)
        {
            // Only the form code is sent; the call returns no payload.
            var model = new ResendEmailModel()
            {
                FormCode = formCode
            };
            return await this.CallPostApiAsync("Registration/ResendEmail", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostRegistrationBankIdFailAsync(string formCode, string message)
        {
            // The failure message is forwarded as given alongside the form code.
            var model = new BankIdFailModel()
            {
                FormCode = formCode,
                Message = message
            };
            return await this.CallPostApiAsync("Registration/BankIdFail", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<VerifyResponseModel>> PostRegistrationBankIdSuccessAsync(string formCode, string bankIdSub, RegistrationInfoModel verifiedInfo)
        {
            // Sends the bankIdSub value and the verified details together with the form code, and
            // reads a VerifyResponseModel back.
            var model = new BankIdSuccessModel()
            {
                FormCode = formCode,
                BankIdSub = bankIdSub,
                VerifiedInfo = verifiedInfo
            };
            return await this.CallPostApiAsync<VerifyResponseModel>("Registration/BankIdSuccess", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<VerifyResponseModel>> PostRegistrationVerifyAsync(string formCode, RegistrationInfoModel extraUserInfo)
        {
            // Reads the same VerifyResponseModel as the success call above, but sends extra user
            // details instead of an external subject.
            var model = new VerifyModel()
            {
                FormCode = formCode,
                ExtraUserInfo = extraUserInfo
            };
            return await this.CallPostApiAsync<VerifyResponseModel>("Registration/Verify", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnfidoCheckByApplicantResponseModel>> GetOnfidoCheckByApplicantIdAsync(string formCode, string applicantId)
        {
            return await this.CallGetApiAsync<OnfidoCheckByApplicantResponseModel>($"Registration/OnfidoCheckByApplicantId?formcode={WebUtility.UrlEncode(formCode)}&applicantId={applicantId}");
        }

        public async Task<ApiResponse<OnfidoInfoResponseModel>> PostRegistrationOnfidoInfoAsync(string formCode, string username)
        {
            // Form code and username go in one body; the typed info model comes back.
            var model = new OnfidoInfoModel()
            {
                FormCode = formCode,
                Username = username
            };
            return await this.CallPostApiAsync<OnfidoInfoResponseModel>("Registration/OnfidoInfo", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<StartOnfidoResponseModel>> PostRegistrationStartOnfidoAsync(string formCode, string applicantId, string sdkToken, string firstname, string surname)
        {
            // All five values, including the SDK token, are copied into one body without checks.
            var model = new StartOnfidoModel()
            {
                FormCode = formCode,
                ApplicantId = applicantId,
                SdkToken = sdkToken,
                Firstname = firstname,
                Surname = surname
            };
            return await this.CallPostApiAsync<StartOnfidoResponseModel>("Registration/StartOnfido", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnfidoProgressResponseModel>> PostRegistrationOnfidoProgressAsync(string formCode, string username, string sourcePage)
        {
            // sourcePage is forwarded as given next to the form code and username.
            var model = new OnfidoProgressModel()
            {
                FormCode = formCode,
                Username = username,
                SourcePage = sourcePage
            };
            return await this.CallPostApiAsync<OnfidoProgressResponseModel>("Registration/OnfidoProgress", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnfidoProgressResponseModel>> PostRegistrationOnfidoCreateCheckAsync(string formCode, string applicantId, string checkId)
        {
            // Reads the same progress response model as the progress call above.
            var model = new OnfidoCreateCheckModel()
            {
                FormCode = formCode,
                ApplicantId = applicantId,
                CheckId = checkId
            };
            return await this.CallPostApiAsync<OnfidoProgressResponseModel>("Registration/OnfidoCreateCheck", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnfidoFailedResponseModel>> PostRegistrationOnfidoFailedAsync(string formCode, long checkId, OnfidoFailedReasonEnum reason)
        {
            // checkId is a long here, while the other check methods take it as a string. The
            // reason enum is written by Newtonsoft's default rules, which emit the number unless a
            // converter is configured.
            var model = new OnfidoFailedModel()
            {
                FormCode = formCode,
                CheckId = checkId,
                Reason = reason
            };
            return await this.CallPostApiAsync<OnfidoFailedResponseModel>("Registration/OnfidoFailed", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnfidoFailedResponseModel>> PostRegistrationFinalRedirectAsync(string formCode, string redirectUrl)
        {
            // The redirect URL is sent as a body field, so it needs no URL escaping.
            var model = new FinalRedirectModel()
            {
                FormCode = formCode,
                RedirectUrl = redirectUrl
            };
            return await this.CallPostApiAsync<OnfidoFailedResponseModel>("Registration/FinalRedirect", JsonConvert.SerializeObject(model));
        }

        #endregion

        #region ONLINE CONTRACT

        public async Task<ApiResponse> PostOnlineContractUpgradeAccountAsync(UpgradeAccountModel model)
        {
            // The three contract methods pass caller-built models through unchanged and return no
            // payload.
            return await this.CallPostApiAsync("OnlineContract/UpgradeAccount", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostOnlineContractCreateAccountAsync(CreateAccountModel model)
        {
            return await this.CallPostApiAsync("OnlineContract/CreateAccount", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostOnlineContractActivateAccountAsync(OnlineContract.ActivateAccountModel model)
        {
            return await this.CallPostApiAsync("OnlineContract/ActivateAccount", JsonConvert.SerializeObject(model));
        }
        #endregion

        #region ONFIDO

        /// <summary>
        /// Checks if given URL is from one of client sites.
        /// Matching is done naively by seeing if given URL starts with URL from client sites JSON.
        /// So please be careful while setting it up that configuration can't fool system to trust any URL.
        /// </summary>
        /// <param name="url">URL to check</param>
        /// <returns>True if URL is from one of client sites, false otherwise</returns>
        public async Task<bool> CheckIsKnownSiteUrlAsync(string url)
        {
            // The current thread's UI culture name picks the language of the site list, so a
            // culture change between calls may yield a different list.
            var language = Thread.CurrentThread.CurrentUICulture.Name;
            var gettingClientSites = await this.GetClientSitesAsync(language);
            // A failed lookup returns false, so when the service call fails every URL counts as
            // unknown instead of an exception being thrown.
            if (gettingClientSites.IsSuccess)
            {
                // Ordinal StartsWith is case-sensitive and culture-independent: with a site Url of
                // abc/, both abc/ and abc/page match but ABC/page does not. An empty list yields
                // false, a null url throws NullReferenceException, and a site with a null Url
                // makes StartsWith throw ArgumentNullException.
                return gettingClientSites.Payload.Any(item => url.StartsWith(item.Url, StringComparison.Ordinal));
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Moje BRAMELOR

        public async Task<ApiResponse<EmailModel>> GetMojeBRAMELOREmailAsync(string hash)
        {
            // Reads the email linked to a hash, with the hash escaped as a query value.
            return await this.CallGetApiAsync<EmailModel>($"MojeBRAMELOR/Email?hash={WebUtility.UrlEncode(hash)}");
        }

        public async Task<ApiResponse> PostMojeBRAMELORSendPinAsync(string hash, string email, string source)
        {
            // Hash, email and source go together in one body; no payload is read back.
            var model = new SendPinModel()
            {
                Hash = hash,
                Email = email,
                Source = source
            };
            return await this.CallPostApiAsync("MojeBRAMELOR/SendPIN", JsonConvert.SerializeObject(model));
        }
        public async Task<ApiResponse> PostMojeBRAMELORRegister2FAsync(
            string username, string hash, string pin, 
            string password , bool consentGeneral,
            bool consentMarketing, bool consentIdentity, string source)
        {
            // The three consent flags are copied as given, and because a bool always has a value,
            // false is sent rather than left out.
            var model = new MojeBRAMELOR.RegisterModel()
            {
                Username = username,
                Password = password,
                Hash = hash,
                PIN = pin,
                ConsentGeneral = consentGeneral,
                ConsentMarketing = consentMarketing,
                ConsentIdentity = consentIdentity,
                Source = source
            };
            return await this.CallPostApiAsync("MojeBRAMELOR/Register2F", JsonConvert.SerializeObject(model));
        }
        public async Task<ApiResponse> PostMojeBRAMELORCreateLink2FAsync(
            string username, string hash, string pin,
            bool consentGeneral,bool consentMarketing,
            bool consentIdentity, string source)
        {
            // Carries the same consent fields as the register call but links an existing username,
            // so no password is sent.
            var model = new MojeBRAMELOR.CreateLinkModel()
            {
                Username = username,
                Hash = hash,
                PIN = pin,
                ConsentGeneral = consentGeneral,
                ConsentMarketing = consentMarketing,
                ConsentIdentity = consentIdentity,
                Source = source
            };
            return await this.CallPostApiAsync("MojeBRAMELOR/CreateLink2F", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<OnboardingResponseModel>> PostMojeBRAMELOROnboardingAsync(string hash, string currentUser, bool isFormPost)
        {
            // Sends the hash with the current user name and the isFormPost flag, and reads an
            // OnboardingResponseModel back.
            var model = new OnboardingRequestModel()
            {
                Hash = hash,
                CurrentUser = currentUser,
                IsFormPost = isFormPost
            };
            return await this.CallPostApiAsync<OnboardingResponseModel>("MojeBRAMELOR/Onboarding",JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostMojeBRAMELORRegistrationAsync(string hash, string pin, string password, bool consentGeneral, bool consentMarketing, bool consentIdentity)
        {
            // Unlike PostMojeBRAMELORRegister2FAsync, no username or source is sent here; only
            // hash, PIN, password and consents.
            var model = new RegistrationRequestModel()
            {
                Hash =hash,
                PIN = pin,
                Password = password,
                ConsentGeneral = consentGeneral,
                ConsentMarketing = consentMarketing,
                ConsentIdentity = consentIdentity
            };
            return await this.CallPostApiAsync("MojeBRAMELOR/Registration",JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostActivateCardByHashOnlyAsync(string hash)
        {
            // The body holds nothing but the hash.
            var model = new ActivateCardModel()
            {
                Hash =hash
            };
            return await this.CallPostApiAsync("MojeBRAMELOR/ActivateCardByHashOnly",JsonConvert.SerializeObject(model));
        }

        #endregion

        #region RENTADOR

        public async Task<ApiResponse<ProcessTokenResponseModel>> PostRentadorProcessTokenAsync(string token, string source)
        {
            // Token and source are sent in the body, and the result is read as
            // ProcessTokenResponseModel, the same type the agreement call returns.
            var model = new ProcessTokenModel
            {
                Token = token,
                Source = source
            };
            return await this.CallPostApiAsync<ProcessTokenResponseModel>("Rentador/ProcessToken", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse<ProcessTokenResponseModel>> PostRentadorAgreementAsync(string username,bool isAgreementGeneral, bool isAgreementMarketing, string source)
        {
            // The isAgreement arguments map onto AgreementGeneral and AgreementMarketing, dropping
            // the prefix.
            var model = new AgreementModel
            {
                Username = username,
                AgreementGeneral = isAgreementGeneral,
                AgreementMarketing = isAgreementMarketing,
                Source = source
            };
            return await this.CallPostApiAsync<ProcessTokenResponseModel>("Rentador/Agreement", JsonConvert.SerializeObject(model));
        }

        public async Task<ApiResponse> PostRentadorMonitoringAsync(string token, string source)
        {
            // Same token and source pair as the process call, but no payload is read back.
            var model = new MonitoringModel
            {
                Token = token,
                Source = source
            };
            return await this.CallPostApiAsync("Rentador/Monitoring", JsonConvert.SerializeObject(model));
        }

        #endregion

        #region SESSION CACHE

        public async Task<ApiResponse<byte[]>> GetSessionCacheForKeyAsync(string key)
        {
            // The scope adds an NLog.ExcludeFromLogging property with the string value true to
            // every log entry written while the request runs, including entries from the base
            // helpers. What happens to those entries is up to the logging configuration.
            using (this._logger.BeginScope(new KeyValuePair<string, object>[]{
                new KeyValuePair<string,object>("NLog.ExcludeFromLogging","true")
            }))
            {
                // Awaited inside the using block so the scope stays open until the request
                // completes; returning the task without awaiting would dispose the scope while the
                // request was still running.
                return await CallGetApiAsync<byte[]>($"SessionCache?key={WebUtility.UrlEncode(key)}");
            }
        }

        public async Task<ApiResponse> PostSessionCacheRefreshAsync(string key)
        {
            // The model is built before the scope opens, since only the request itself has to run
            // inside it.
            var model = new SessionCache.RefreshKeyModel
            {
                Key = key
            };

            using (this._logger.BeginScope(new KeyValuePair<string, object>[]{
                new KeyValuePair<string,object>("NLog.ExcludeFromLogging","true")
            }))
            {
                // Awaited inside the scope for the same reason as in GetSessionCacheForKeyAsync.
                return await CallPostApiAsync("SessionCache/Refresh", JsonConvert.SerializeObject(model));
            }
        }

        public async Task<ApiResponse> PostSessionCacheRemoveAsync(string key)
        {
            var model = new SessionCache.RemoveKeyModel
            {
                Key = key
            };

            // Same scope again, wrapping the removal request.
            using (this._logger.BeginScope(new KeyValuePair<string, object>[]{
                new KeyValuePair<string,object>("NLog.ExcludeFromLogging","true")
            }))
            {
                return await CallPostApiAsync("SessionCache/Remove", JsonConvert.SerializeObject(model));
            }
        }

        public async Task<ApiResponse> PostSessionCacheSetAsync(string key,byte[] value,DateTimeOffset? absoluteExpiration,TimeSpan? absoluteExpirationRelativeToNow, TimeSpan? slidingExpiration)
        {
            // All three expiry values are nullable and forwarded unchanged, so any combination,
            // including none, reaches the service, and the cached bytes travel inside the JSON
            // body.
            var model = new SessionCache.SetKeyModel
            {
                Key = key,
                Value = value,
                AbsoluteExpiration = absoluteExpiration,
                AbsoluteExpirationRelativeToNow = absoluteExpirationRelativeToNow,
                SlidingExpiration = slidingExpiration
            };

            // The request carrying the cached bytes runs inside the same logging scope as the
            // other session cache calls.
            using (this._logger.BeginScope(new KeyValuePair<string, object>[]{
                new KeyValuePair<string,object>("NLog.ExcludeFromLogging","true")
            }))
            {
                return await CallPostApiAsync("SessionCache/Set", JsonConvert.SerializeObject(model));
            }
        }

        #endregion

        #region Patient

        public async Task<ApiResponse<UpgradeToLightResponseModel>> PostPatientUpgradeToLightAsync(UpgradeToLightRequestModel model)
        {
            // Forwards the caller's model unchanged and reads an UpgradeToLightResponseModel back.
            return await this.CallPostApiAsync<UpgradeToLightResponseModel>("Patient/UpgradeToLight", JsonConvert.SerializeObject(model));
        }

        #endregion
    }
}
