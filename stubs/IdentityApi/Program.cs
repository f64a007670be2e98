// A stand-in for the BRAMELOR SSO Identity API, not the real server. It lets BaseIdentityApiClient run here:
// every route that the client calls does the least that makes its reply follow from the request and from what
// earlier requests stored. State lives in memory for the life of the process; reference data comes from
// appsettings.json; what the real server would mail or text is written to the console.
using IdentityApiModel;
using IdentityApiModel.Accounts;
using IdentityApiModel.ApiResources;
using IdentityApiModel.ApiScopes;
using IdentityApiModel.BRAMELORCards;
using IdentityApiModel.Clients;
using IdentityApiModel.Grants;
using IdentityApiModel.IdentityResources;
using IdentityApiModel.Login;
using IdentityApiModel.Models;
using IdentityApiModel.MojeBRAMELOR;
using IdentityApiModel.OnlineContract;
using IdentityApiModel.Patients;
using IdentityApiModel.Pivotal;
using IdentityApiModel.Registrations;
using IdentityApiModel.Rentador;
using IdentityApiModel.SessionCache;
using IdentityApiModel.TemporaryToken;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;

var app = WebApplication.CreateBuilder(args).Build();
var config = app.Configuration;

List<T> Reference<T>(string section) => config.GetSection(section).Get<List<T>>() ?? new List<T>();
var clients = Reference<ClientModel>("Clients");
var clientSites = Reference<ClientSiteModel>("ClientSites");
var apiResources = Reference<ApiResourceModel>("ApiResources");
var apiScopes = Reference<ApiScopesModel>("ApiScopes");
var identityResources = Reference<IdentityResourceModel>("IdentityResources");
var cards = Reference<OnboardingInfoResponseJsonModel>("Cards");
var rentadorTokens = config.GetSection("Rentador").Get<Dictionary<string, ProcessTokenResponseModel>>() ?? new Dictionary<string, ProcessTokenResponseModel>();

var grants = new ConcurrentDictionary<string, GrantModel>();
var sessionCache = new ConcurrentDictionary<string, byte[]>();
var temporaryTokens = new ConcurrentDictionary<string, CreateModel>();

IResult Error(int statusCode, int code, string message) => Results.Json(new ErrorModel(code, message), statusCode: statusCode);
IResult NotFound(int code, string message) => Error(StatusCodes.Status404NotFound, code, message);
IResult BadRequest(int code, string message) => Error(StatusCodes.Status400BadRequest, code, message);
string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
List<string> Split(string names) => (names ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
List<T> ByNames<T>(List<T> items, string names, Func<T, string> name)
{
    var wanted = Split(names);
    return items.Where(i => wanted.Contains(name(i))).ToList();
}
IResult Reply(object result) => result as IResult ?? Results.Ok(result);

// LOGIN: a JWT signed with a key made at start; every other route needs it as a bearer token

var signingKey = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
var tokenHandler = new JwtSecurityTokenHandler();

app.Use(async (context, next) =>
{
    string header = context.Request.Headers.Authorization;
    if (context.Request.Path != "/Login/SignIn")
    {
        try
        {
            var parameters = new TokenValidationParameters { IssuerSigningKey = signingKey, ValidateIssuer = false, ValidateAudience = false, ClockSkew = TimeSpan.Zero };
            tokenHandler.ValidateToken(header?.StartsWith("Bearer ") == true ? header.Substring(7) : "", parameters, out _);
        }
        catch (Exception)
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }
    }
    await next();
});

app.MapPost("Login/SignIn", (SignInModel model) =>
{
    if (model.Username != config["ServiceAccount:Username"] || model.Password != config["ServiceAccount:Password"])
    {
        return Error(StatusCodes.Status401Unauthorized, IdentityApiConstants.ERROR_LOGIN_INVALID, "Invalid service account");
    }
    var token = new JwtSecurityToken(claims: new[] { new Claim(JwtRegisteredClaimNames.Sub, model.Username) },
        expires: DateTime.UtcNow.AddSeconds(config.GetValue<int>("TokenLifetimeSeconds")),
        signingCredentials: new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256));
    return Results.Ok(new SignInResponseModel { Token = tokenHandler.WriteToken(token) });
});

// CLIENTS

app.MapGet("Client/ByClientId", (string clientId) => clients.FirstOrDefault(c => c.ClientId == clientId) is ClientModel client
    ? Results.Ok(client) : NotFound(IdentityApiConstants.ERROR_CLIENT_NOT_FOUND, "Client not found"));
app.MapGet("Client/Sites", (string language) => clientSites);

// GRANTS

bool IsGrantMatch(GrantModel grant, string subjectId, string sessionId, string clientId, string type, string key = null) =>
    (subjectId == null || grant.SubjectId == subjectId) && (sessionId == null || grant.SessionId == sessionId)
    && (clientId == null || grant.ClientId == clientId) && (type == null || grant.Type == type) && (key == null || grant.Key == key);

app.MapPost("Grant/Store", (GrantModel model) => grants[model.Key] = model);
app.MapGet("Grant/ByKey", (string key) => grants.TryGetValue(key, out var grant)
    ? Results.Ok(grant) : NotFound(IdentityApiConstants.ERROR_GRANT_NOT_FOUND, "Grant not found"));
app.MapPost("Grant/ByFilter", (GrantFilterModel filter) =>
    grants.Values.Where(g => IsGrantMatch(g, filter.SubjectId, filter.SessionId, filter.ClientId, filter.Type)).ToList());
app.MapPost("Grant/Remove", (RemoveModel filter) =>
{
    foreach (var grant in grants.Values.Where(g => IsGrantMatch(g, filter.SubjectId, filter.SessionId, filter.ClientId, filter.Type, filter.Key)).ToList())
    {
        grants.TryRemove(grant.Key, out _);
    }
});

// API RESOURCES, API SCOPES, IDENTITY RESOURCES

app.MapGet("ApiResource", () => apiResources);
app.MapGet("ApiResource/ByNames", (string names) => ByNames(apiResources, names, r => r.Name));
app.MapGet("ApiResource/ByScopeNames", (string names) =>
{
    var scopeNames = Split(names);
    return apiResources.Where(r => r.ApiScopeList.Intersect(scopeNames).Any()).ToList();
});
app.MapGet("ApiScope", () => apiScopes);
app.MapGet("ApiScope/ByNames", (string names) => ByNames(apiScopes, names, s => s.Name));
app.MapGet("IdentityResource", () => identityResources);
app.MapGet("IdentityResource/ByNames", (string names) => ByNames(identityResources, names, r => r.Name));

// SESSION CACHE

IResult SessionKeyNotFound() => NotFound(IdentityApiConstants.ERROR_TOKEN_NOT_FOUND, "Session key not found");
app.MapPost("SessionCache/Set", (SetKeyModel model) => sessionCache[model.Key] = model.Value);
app.MapGet("SessionCache", (string key) => sessionCache.TryGetValue(key, out var value) ? Results.Ok(value) : SessionKeyNotFound());
app.MapPost("SessionCache/Refresh", (RefreshKeyModel model) => sessionCache.ContainsKey(model.Key) ? Results.Ok() : SessionKeyNotFound());
app.MapPost("SessionCache/Remove", (RemoveKeyModel model) => sessionCache.TryRemove(model.Key, out _) ? Results.Ok() : SessionKeyNotFound());

// TEMPORARY TOKEN

app.MapPost("TemporaryToken/Create", (CreateModel model) =>
{
    var token = NewToken();
    temporaryTokens[token] = model;
    return new CreateResponseModel { Token = token };
});
app.MapPost("TemporaryToken/Validate", (ValidateModel model) =>
{
    if (!temporaryTokens.TryGetValue(model.Token, out var created))
    {
        return NotFound(IdentityApiConstants.ERROR_TOKEN_NOT_FOUND, "Token not found");
    }
    if (created.IPAddress != model.IpAddress)
    {
        return BadRequest(IdentityApiConstants.ERROR_TOKEN_INVALID_IP, "Token made for another IP address");
    }
    return Results.Ok(new UserInfoModel { Username = created.Username, Language = created.Language, Target = created.Target, RedirectUrl = created.RedirectUrl });
});

// ACCOUNTS: kept by username (case-insensitive)

var accounts = new ConcurrentDictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
long lastPatientId = 900000;

Account Create(string username, string password, bool isActive, List<ClaimModel> claims = null, long? patientId = null) =>
    accounts[username] = new Account { Username = username, Password = password, IsActive = isActive, Claims = claims ?? new List<ClaimModel>(), PatientId = patientId };
IResult WithAccount(string username, Func<Account, object> action, int notFoundCode = IdentityApiConstants.ERROR_ACCOUNT_USER_NOT_FOUND)
{
    if (username == null || !accounts.TryGetValue(username, out var account))
    {
        return NotFound(notFoundCode, "Account not found");
    }
    return Reply(action(account));
}
IResult Done() => Results.Ok();
void Mail(string what, string username, string value) => Console.WriteLine($"[stand-in mail] {what} for {username}: {value}");

app.MapGet("Account/ByUsername", (string username, string clientId) => WithAccount(username, a => a.ToModel()));
app.MapGet("Account/CheckUsername", (string username, string editorUsername) =>
    new CheckUsernameResponseModel { Username = username, IsExisting = accounts.ContainsKey(username ?? "") });
app.MapGet("Account/IsActive", (string username) => WithAccount(username, a => new IsActiveResponseModel { IsActive = a.IsActive }));
app.MapGet("Account/Claims", (string username, string claims, string clientId) =>
    WithAccount(username, a => a.Claims.Where(c => (claims ?? "").Split(' ').Contains(c.Type)).ToList()));
app.MapGet("Account/ByExternalProvider", (ExternalProviderEnum provider, string userId, string editorUsername) =>
    WithAccount(accounts.Values.FirstOrDefault(a => a.ExternalProvider == provider && a.ExternalUserId == userId)?.Username, a => a.ToModel()));
app.MapGet("Account/BySSOId", (string ssoId, string clientId) => WithAccount(accounts.Values.FirstOrDefault(a => a.SSOId == ssoId)?.Username, a => a.ToModel()));
app.MapGet("Account/CheckPatientLinks", (string patientId, string mrn, string editorUsername) => accounts.Values
    .Where(a => a.PatientId?.ToString() == patientId).Select(a => new CheckUsernameResponseModel { Username = a.Username, IsExisting = true }).ToList());

app.MapPost("Account/CheckPassword", (CheckPasswordModel model) => accounts.TryGetValue(model.Username ?? "", out var account) && account.Password == model.Password
    ? Done() : BadRequest(IdentityApiConstants.ERROR_ACCOUNT_OR_PASSWORD_INVALID, "Account or password invalid"));
app.MapPost("Account/PasswordChange", (ChangePasswordModel model) => WithAccount(model.Username, a =>
{
    if (a.Password != model.CurrentPassword)
    {
        return BadRequest(IdentityApiConstants.ERROR_ACCOUNT_INVALID_PASSWORD, "Invalid password");
    }
    a.Password = model.NewPassword;
    return Done();
}));
app.MapPost("Account/StartPasswordReset", (StartPasswordResetModel model) => WithAccount(model.Username, a => { Mail("Password reset token", a.Username, NewToken()); return Done(); }));
app.MapPost("Account/PasswordReset", (ResetPasswordModel model) => WithAccount(model.Username, a => { a.Password = model.Password; return Done(); }));
app.MapPost("Account/SendActivationEmail", (SendActivationEmailModel model) => WithAccount(model.Username, a => { Mail("Activation token", a.Username, NewToken()); return Done(); }));
app.MapPost("Account/ActivateWithToken", (ActivateWithTokenModel model) => WithAccount(model.Username, a =>
{
    a.Password = model.Password;
    a.IsActive = true;
    return new ActivateAccountResponseModel { Username = a.Username, SSOId = a.SSOId };
}));
app.MapPost("Account/RegisterInactive", (RegisterInactiveModel model) => { Create(model.Username, null, false, model.ClaimList); });
app.MapPost("Account/Claims", (SetClaimsModel model) => WithAccount(model.Username, a => a.Claims = model.ClaimList ?? new List<ClaimModel>()));
app.MapPost("Account/Activate", (IdentityApiModel.Accounts.ActivateAccountModel model) => WithAccount(model.Username, a => a.IsActive = true));
app.MapPost("Account/Deactivate", (DeactivateAccountModel model) => WithAccount(model.Username, a => a.IsActive = false));
app.MapPost("Account/CreateGPOnlineAgreement", (CreateGPOnlineAgreementModel model) => WithAccount(model.Username, a => Done()));
app.MapPost("Account/Logout", (LogoutAccountModel model) => WithAccount(model.Username, a => Done()));

// ONLINE CONTRACT

app.MapPost("OnlineContract/CreateAccount", (CreateAccountModel model) => { Create(model.Username, model.Password, false, patientId: model.PatientId); });
app.MapPost("OnlineContract/ActivateAccount", (IdentityApiModel.OnlineContract.ActivateAccountModel model) =>
    WithAccount(model.Username, a => a.IsActive = true, IdentityApiConstants.ERROR_OC_ACCOUNT_NOT_FOUND));
app.MapPost("OnlineContract/UpgradeAccount", (UpgradeAccountModel model) =>
    WithAccount(model.Username, a => a.PatientId = model.PatientId, IdentityApiConstants.ERROR_OC_ACCOUNT_NOT_FOUND));

// PATIENT

app.MapPost("Patient/UpgradeToLight", (UpgradeToLightRequestModel model) => WithAccount(model.Username, a =>
{
    if (a.PatientId != null)
    {
        return BadRequest(IdentityApiConstants.ERROR_PATIENT_ALREADY_LIGHT, "Account already has a patient");
    }
    a.PatientId = Interlocked.Increment(ref lastPatientId);
    return new UpgradeToLightResponseModel { PatientId = a.PatientId.Value };
}));

// PIVOTAL, JIP, MOJE BRAMELOR: a hash names a card; PINs are issued per card

var pins = new ConcurrentDictionary<string, string>();
var activatedCards = new ConcurrentDictionary<string, bool>();

void SetConsent(Account account, string type, bool value)
{
    account.Claims.RemoveAll(c => c.Type == type);
    account.Claims.Add(new ClaimModel { Type = type, Value = value ? IdentityApiConstants.VALUE_TRUE : IdentityApiConstants.VALUE_FALSE });
}
OnboardingInfoResponseJsonModel Card(string hash) => cards.FirstOrDefault(c => c.AuthenticationHash == hash);
bool IsIssuedPin(OnboardingInfoResponseJsonModel card, string pin) => card != null && pins.TryGetValue(card.AuthenticationHash, out var issued) && issued == pin;
IResult IssuePin(OnboardingInfoResponseJsonModel card, int notFoundCode, Func<string, object> reply = null)
{
    if (card == null)
    {
        return NotFound(notFoundCode, "Card not found");
    }
    var pin = pins[card.AuthenticationHash] = RandomNumberGenerator.GetInt32(1000000).ToString("D6");
    Mail("PIN", card.Email, pin);
    return Results.Ok(reply?.Invoke(pin));
}
// Checks the hash and the PIN, then creates (when a password is given) or links the account to the card's patient.
IResult Onboard(string hash, string pin, string username, string password, List<ClaimModel> claims, int hashCode, int pinCode, object reply, params (string Type, bool Value)[] consents)
{
    var card = Card(hash);
    if (card == null)
    {
        return NotFound(hashCode, "Card not found");
    }
    if (!IsIssuedPin(card, pin))
    {
        return BadRequest(pinCode, "Invalid PIN");
    }
    var account = password != null ? Create(username, password, true) : accounts.GetValueOrDefault(username ?? "");
    if (account == null)
    {
        return NotFound(IdentityApiConstants.ERROR_ACCOUNT_USER_NOT_FOUND, "Account not found");
    }
    account.PatientId = card.PatientId;
    account.Claims.AddRange(claims ?? new List<ClaimModel>());
    foreach (var consent in consents)
    {
        SetConsent(account, consent.Type, consent.Value);
    }
    return Results.Ok(reply);
}
RegisterResponseModel Services() => new RegisterResponseModel { Services = clients.Where(c => c.AllowedScopeList?.Contains("patient_api") == true).Select(c => c.ClientId).ToList() };
IResult PivotalOnboard(string hash, string pin, string username, string password, List<ClaimModel> claims = null) => Onboard(hash, pin, username, password, claims,
    IdentityApiConstants.ERROR_PIV_HASH_INVALID, IdentityApiConstants.ERROR_PIV_HASH_OR_PIN_INVALID, Services());
IResult MojeOnboard(string hash, string pin, string username, string password, bool general, bool marketing, bool identity) => Onboard(hash, pin, username, password, null,
    IdentityApiConstants.ERROR_MOJE_BRAMELOR_INVALID_HASH, IdentityApiConstants.ERROR_MOJE_BRAMELOR_PIN_INVALID, null,
    (IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_GENERAL, general), (IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_MARKETING, marketing), (IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_IDENTITY, identity));
OnlineVerificationResponseModel OnlineVerification(CheckOnlineVerificationModel model) => new OnlineVerificationResponseModel { HasAccess = accounts.Values.Any(a => a.PatientId == model.PatientId) };

app.MapPost("Pivotal/Notify", (NotifyModel model) => IssuePin(Card(model.Hash), IdentityApiConstants.ERROR_PIV_HASH_INVALID));
app.MapPost("Pivotal/SendPIN", (SendPINRequestModel model) => IssuePin(cards.FirstOrDefault(c => c.PatientId == model.PatientId),
    IdentityApiConstants.ERROR_PIV_USER_NOT_FOUND, pin => new SendPINResponseModel { NotificationMethod = model.NotificationMethod }));
app.MapPost("Pivotal/Register", (IdentityApiModel.Pivotal.RegisterModel model) => PivotalOnboard(model.Hash, model.PIN, model.Username, model.Password, model.ClaimList));
app.MapPost("Pivotal/Register2F", (IdentityApiModel.Pivotal.RegisterModel model) => PivotalOnboard(model.Hash, model.PIN, model.Username, model.Password));
app.MapPost("Pivotal/CreateLink", (IdentityApiModel.Pivotal.CreateLinkModel model) => PivotalOnboard(model.Hash, model.PIN, model.Username, null, model.ClaimList));
app.MapPost("Pivotal/CreateLink2F", (IdentityApiModel.Pivotal.CreateLinkModel model) => PivotalOnboard(model.Hash, model.PIN, model.Username, null));
app.MapPost("Pivotal/CreateAccount", (CreateAccountRequestModel model) => new CreateAccountResponseModel { AccountId = Create(model.Username, model.Password, true).SSOId });
app.MapPost("Pivotal/Activate", (ActivateWithPINRequestModel model) => WithAccount(model.Username, a =>
{
    if (model.PIN != null && !IsIssuedPin(cards.FirstOrDefault(c => c.PatientId == model.PatientId), model.PIN))
    {
        return BadRequest(IdentityApiConstants.ERROR_PIV_HASH_OR_PIN_INVALID, "Invalid PIN");
    }
    a.PatientId = model.PatientId;
    a.IsActive = true;
    if (model.ExternalProvider != null)
    {
        a.ExternalProvider = model.ExternalProvider;
        a.ExternalUserId = model.ExternalSid;
    }
    return new SendPINResponseModel();
}));
app.MapPost("Pivotal/CheckOnlineVerification", (CheckOnlineVerificationModel model) => OnlineVerification(model));
app.MapPost("Jip/CheckOnlineVerification", (CheckOnlineVerificationModel model) => OnlineVerification(model));
app.MapGet("Jip/GetOnboardingByHash/{hash}", (string hash) => Card(hash) is OnboardingInfoResponseJsonModel card
    ? Results.Ok(card) : NotFound(IdentityApiConstants.ERROR_PIV_HASH_INVALID, "Card not found"));
app.MapPost("Jip/SendPin", (NotifyModel model) => IssuePin(Card(model.Hash), IdentityApiConstants.ERROR_PIV_HASH_INVALID));
app.MapPost("Jip/Register2F", (IdentityApiModel.Pivotal.RegisterModel model) => PivotalOnboard(model.Hash, model.PIN, model.Username, model.Password));

app.MapGet("MojeBRAMELOR/Email", (string hash) => Card(hash) is OnboardingInfoResponseJsonModel card
    ? Results.Ok(new EmailModel { Email = card.Email }) : NotFound(IdentityApiConstants.ERROR_MOJE_BRAMELOR_INVALID_HASH, "Card not found"));
app.MapPost("MojeBRAMELOR/SendPIN", (SendPinModel model) => IssuePin(Card(model.Hash), IdentityApiConstants.ERROR_MOJE_BRAMELOR_INVALID_HASH));
app.MapPost("MojeBRAMELOR/Onboarding", (OnboardingRequestModel model) =>
{
    var card = Card(model.Hash);
    return IssuePin(card, IdentityApiConstants.ERROR_MOJE_BRAMELOR_INVALID_HASH, pin => new OnboardingResponseModel
    {
        Email = card.Email,
        OnboardingType = Enum.Parse<OnboardingTypeEnum>(card.OnboardingType.ToString()),
        OnboardingAction = accounts.ContainsKey(model.CurrentUser ?? card.Email) ? OnboardingActionEnum.Link : OnboardingActionEnum.Register,
        PIN = pin
    });
});
app.MapPost("MojeBRAMELOR/Register2F", (IdentityApiModel.MojeBRAMELOR.RegisterModel model) =>
    MojeOnboard(model.Hash, model.PIN, model.Username, model.Password, model.ConsentGeneral, model.ConsentMarketing, model.ConsentIdentity));
app.MapPost("MojeBRAMELOR/Registration", (RegistrationRequestModel model) =>
    MojeOnboard(model.Hash, model.PIN, Card(model.Hash)?.Email, model.Password, model.ConsentGeneral, model.ConsentMarketing, model.ConsentIdentity));
app.MapPost("MojeBRAMELOR/CreateLink2F", (IdentityApiModel.MojeBRAMELOR.CreateLinkModel model) =>
    MojeOnboard(model.Hash, model.PIN, model.Username, null, model.ConsentGeneral, model.ConsentMarketing, model.ConsentIdentity));
app.MapPost("MojeBRAMELOR/ActivateCardByHashOnly", (ActivateCardModel model) => Card(model.Hash) != null
    ? Results.Ok(activatedCards[model.Hash] = true) : NotFound(IdentityApiConstants.ERROR_MOJE_BRAMELOR_INVALID_HASH, "Card not found"));

// RENTADOR: tokens from appsettings.json; the agreement flags are the consent claims of the token's account

bool HasConsent(string username, string type) => accounts.TryGetValue(username ?? "", out var account)
    && account.Claims.Any(c => c.Type == type && c.Value == IdentityApiConstants.VALUE_TRUE);
ProcessTokenResponseModel RentadorReply(string username, bool isMultiplePatients) => new ProcessTokenResponseModel
{
    UserName = username,
    IsMultiplePatients = isMultiplePatients,
    IsAgreementGeneral = HasConsent(username, IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_GENERAL),
    IsAgreementMarketing = HasConsent(username, IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_MARKETING)
};
IResult RentadorTokenNotFound() => NotFound(IdentityApiConstants.ERROR_RENTADOR_TOKEN, "Rentador token not found");

app.MapPost("Rentador/ProcessToken", (ProcessTokenModel model) => rentadorTokens.TryGetValue(model.Token, out var entry)
    ? Results.Ok(RentadorReply(entry.UserName, entry.IsMultiplePatients)) : RentadorTokenNotFound());
app.MapPost("Rentador/Agreement", (AgreementModel model) => WithAccount(model.Username, a =>
{
    SetConsent(a, IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_GENERAL, model.AgreementGeneral);
    SetConsent(a, IdentityApiConstants.CLAIM_BRAMELOR_CONSENT_MARKETING, model.AgreementMarketing);
    return RentadorReply(a.Username, rentadorTokens.Values.Any(t => t.UserName == a.Username && t.IsMultiplePatients));
}));
app.MapPost("Rentador/Monitoring", (MonitoringModel model) => rentadorTokens.ContainsKey(model.Token) ? Done() : RentadorTokenNotFound());

// REGISTRATION: forms by a new Guid code, Onfido checks by a new long id

var forms = new ConcurrentDictionary<Guid, FormDataModel>();
var onfidoChecks = new ConcurrentDictionary<long, OnfidoCheckModel>();
long lastFormId = 0, lastOnfidoCheckId = 0;

FormDataModel NewForm(string email, string remoteIpAddress, string target, string sourceUrl, string returnUrl, string verificationMethod, string platform, string platformVersion, int? versionCode)
{
    var form = new FormDataModel
    {
        Id = Interlocked.Increment(ref lastFormId), Code = Guid.NewGuid(), Email = email, State = RegistrationStateEnum.Created, SysCreated = DateTime.UtcNow,
        RemoteIPAddress = remoteIpAddress, Target = target, SourceUrl = sourceUrl, ReturnUrl = returnUrl,
        VerificationMethod = Enum.TryParse<VerificationMethodEnum>(verificationMethod, out var method) ? method : null,
        MobileAppPlatform = platform, MobileAppPlatformVer = platformVersion, MobileAppVersionCode = versionCode
    };
    return forms[form.Code] = form;
}
IResult WithForm(string formCode, Func<FormDataModel, object> action)
{
    if (!Guid.TryParse(formCode, out var code) || !forms.TryGetValue(code, out var form))
    {
        return NotFound(IdentityApiConstants.ERROR_REG_FORM_NOT_FOUND, "Registration form not found");
    }
    return Reply(action(form));
}
IResult WithCheck(Func<OnfidoCheckModel, bool> match, Func<OnfidoCheckModel, object> action) => onfidoChecks.Values.FirstOrDefault(match) is OnfidoCheckModel check
    ? Reply(action(check)) : NotFound(IdentityApiConstants.ERROR_REG_FORM_NOT_FOUND, "Onfido check not found");
void SetCheckState(OnfidoCheckModel check, OnfidoCheckStateEnum state)
{
    check.CheckState = state;
    check.CheckDoneTime = check.IsFinished() ? DateTime.UtcNow : null;
}
IResult MoveCheck(string checkId, OnfidoCheckStateEnum state) => WithCheck(c => c.CheckId == checkId, c =>
{
    SetCheckState(c, state);
    return null;
});
VerifyResponseModel Verified(FormDataModel form)
{
    form.State = RegistrationStateEnum.Verified;
    var other = forms.Values.FirstOrDefault(f => f.BankIdSub != null && f.BankIdSub == form.BankIdSub && f.Email != form.Email);
    return new VerifyResponseModel
    {
        Result = other == null ? VerificationResultEnum.Success : VerificationResultEnum.OtherAccount, OtherAccount = other?.Email,
        Target = form.Target, SourceUrl = form.SourceUrl, ReturnUrl = form.ReturnUrl, Email = form.Email
    };
}
OnfidoCheckModel LastCheck(FormDataModel form) => onfidoChecks.Where(c => c.Value.FormCode == form.Code).OrderBy(c => c.Key).LastOrDefault().Value;

app.MapPost("Registration/CreateForm", (CreateFormModel model) =>
{
    var form = NewForm(model.Email, model.RemoteIpAddress, model.Target, model.SourceUrl, model.ReturnUrl, model.VerificationMethod, model.MobileAppPlatform, model.MobileAppPlatformVer, model.MobileVersionCode);
    form.IsAgreementGeneral = model.IsAgreementGeneral;
    form.IsAgreementMarketing = model.IsAgreementMarketing;
    form.UserInfo = new RegistrationInfoModel { Firstname = model.Firstname, Lastname = model.Lastname, PhoneCode = model.PhoneCode, PhoneNumber = model.PhoneNumber, PromoCode = model.PromoCode };
    var account = accounts.GetValueOrDefault(model.Email);
    if (account == null)
    {
        account = Create(model.Email, model.Password, false);
        form.IsAccountCreated = true;
        Mail("Activation token", model.Email, NewToken());
    }
    return new CreateFormResponseModel { Code = form.Code, IsAccountConfirmed = account.IsActive, AccountName = account.Username };
});
app.MapPost("Registration/Elevate", (ElevateModel model) =>
{
    if (!accounts.TryGetValue(model.Email ?? "", out var account))
    {
        return new ElevateResponseModel { AccountDoesNotExist = true };
    }
    var form = NewForm(model.Email, model.RemoteIpAddress, model.Target, model.SourceUrl, model.ReturnUrl, model.VerificationMethod, model.MobileAppPlatform, model.MobileAppPlatformVer, model.MobileVersionCode);
    form.IsElevate = true;
    form.IsAgreementGeneral = model.IsAgreementGeneral;
    form.IsAgreementMarketing = model.IsAgreementMarketing;
    form.UserInfo = new RegistrationInfoModel { Firstname = model.Firstname, Lastname = model.Lastname, PhoneCode = model.PhoneCode, PhoneNumber = model.PhoneNumber, PromoCode = model.PromoCode };
    return new ElevateResponseModel { FormCode = form.Code, IsAlreadyRegistered = account.PatientId != null };
});
app.MapPost("Registration/Upgrade", (UpgradeModel model) =>
{
    if (!accounts.TryGetValue(model.Username ?? "", out var account))
    {
        return new UpgradeResponseModel { AccountDoesNotExist = true };
    }
    var form = NewForm(account.Username, model.RemoteIpAddress, model.Target, model.SourceUrl, model.ReturnUrl, model.VerificationMethod, model.MobileAppPlatform, model.MobileAppPlatformVer, model.MobileVersionCode);
    form.IsUpgrade = true;
    form.PatientId = account.PatientId;
    return new UpgradeResponseModel
    {
        Code = form.Code, AccountNotPaired = account.PatientId == null,
        AccountAlreadyVerified = account.Claims.Any(c => c.Type == IdentityApiConstants.CLAIM_BRAMELOR_IS_REGISTRATION_VERIFIED && c.Value == IdentityApiConstants.VALUE_TRUE)
    };
});
app.MapGet("Registration/CheckEmail", (string formcode) => WithForm(formcode, f => new CheckEmailResponseModel
{
    FormCode = f.Code, Email = f.Email, IsMobileApp = f.MobileAppPlatform != null, IsAlreadyActive = accounts.GetValueOrDefault(f.Email)?.IsActive == true,
    IsUsernameTaken = !f.IsAccountCreated && accounts.ContainsKey(f.Email), Target = f.Target, ReturnUrl = f.ReturnUrl, SourceUrl = f.SourceUrl, VerificationMethod = f.VerificationMethod
}));
app.MapGet("Registration/Form", (string formcode, string source) => WithForm(formcode, f => new FormResponseModel { FormData = f }));
app.MapPost("Registration/ActivateAccount", (ActivateAccountEmailModel model) => WithForm(model.FormCode, f => WithAccount(f.Email, a =>
{
    var state = a.IsActive ? ActivationStateEnum.AlreadyActive : ActivationStateEnum.Activated;
    a.IsActive = true;
    f.State = RegistrationStateEnum.Activated;
    return new ActivateAccountEmailResponseModel(f.Code, f.MobileAppPlatform != null)
    {
        ActivationState = state, Target = f.Target, ReturnUrl = f.ReturnUrl, SourceUrl = f.SourceUrl, VerificationMethod = f.VerificationMethod, Username = a.Username
    };
})));
app.MapPost("Registration/ResendEmail", (ResendEmailModel model) => WithForm(model.FormCode, f => { Mail("Activation token", f.Email, NewToken()); return Done(); }));
app.MapPost("Registration/BankIdFail", (BankIdFailModel model) => WithForm(model.FormCode, f => f.State = RegistrationStateEnum.Failed));
app.MapPost("Registration/BankIdSuccess", (BankIdSuccessModel model) => WithForm(model.FormCode, f =>
{
    f.BankIdSub = model.BankIdSub;
    f.VerifiedInfo = model.VerifiedInfo;
    return Verified(f);
}));
app.MapPost("Registration/Verify", (VerifyModel model) => WithForm(model.FormCode, f =>
{
    f.UserInfo = model.ExtraUserInfo;
    return Verified(f);
}));
app.MapPost("Registration/FinalRedirect", (FinalRedirectModel model) => WithForm(model.FormCode, f =>
{
    f.ReturnUrl = model.RedirectUrl;
    f.State = RegistrationStateEnum.Finished;
    return new OnfidoFailedResponseModel();
}));

// ONFIDO

app.MapPost("Registration/StartOnfido", (StartOnfidoModel model) => WithForm(model.FormCode, f =>
{
    var id = Interlocked.Increment(ref lastOnfidoCheckId);
    onfidoChecks[id] = new OnfidoCheckModel
    {
        FormCode = f.Code, SdkToken = model.SdkToken, ApplicantId = model.ApplicantId, CheckState = OnfidoCheckStateEnum.Created, SysCreated = DateTime.UtcNow, Name = model.Firstname, Surname = model.Surname
    };
    f.VerificationMethod = VerificationMethodEnum.Onfido;
    return new StartOnfidoResponseModel { OnfidoCheckId = id };
}));
app.MapPost("Registration/OnfidoCreateCheck", (OnfidoCreateCheckModel model) => WithForm(model.FormCode, f => WithCheck(c => c.FormCode == f.Code && c.ApplicantId == model.ApplicantId, c =>
{
    c.CheckId = model.CheckId;
    c.CheckStartTime = DateTime.UtcNow;
    c.CheckState = OnfidoCheckStateEnum.Started;
    return new OnfidoProgressResponseModel { State = OnfidoProgressStateEnum.InProgress, SourceUrl = f.SourceUrl, ApplicantId = c.ApplicantId, FormCode = f.Code.ToString() };
})));
app.MapPost("Registration/OnfidoCheckReportReady", (OnfidoCheckChangeModel model) => MoveCheck(model.CheckId, OnfidoCheckStateEnum.ReportReady));
app.MapPost("Registration/OnfidoCheckTimeout", (OnfidoCheckChangeModel model) => MoveCheck(model.CheckId, OnfidoCheckStateEnum.Timeout));
app.MapPost("Registration/OnfidoCheckFailed", (OnfidoCheckFailedModel model) =>
    MoveCheck(model.CheckId, model.IsNameMismatch ? OnfidoCheckStateEnum.NameMismatch : OnfidoCheckStateEnum.Failed));
app.MapPost("Registration/OnfidoSuccess", (OnfidoCheckSuccessModel model) => WithCheck(c => c.CheckId == model.CheckId, c =>
{
    SetCheckState(c, OnfidoCheckStateEnum.Passed);
    var form = forms[c.FormCode];
    form.VerifiedInfo = new RegistrationInfoModel
    {
        Firstname = model.Firstname, Lastname = model.Lastname, DateOfBirth = model.DateOfBirth, PersonalNumber = model.PersonalNumber,
        Gender = GenderEnumParser.TryParse(model.Gender, out var gender) ? gender : null
    };
    return Verified(form);
}));
app.MapPost("Registration/OnfidoFailed", (OnfidoFailedModel model) => WithForm(model.FormCode, f => WithCheck(c => c == onfidoChecks.GetValueOrDefault(model.CheckId), c =>
{
    SetCheckState(c, OnfidoCheckStateEnum.Failed);
    f.State = RegistrationStateEnum.Failed;
    return new OnfidoFailedResponseModel();
})));
app.MapPost("Registration/OnfidoInfo", (OnfidoInfoModel model) => WithForm(model.FormCode, f => new OnfidoInfoResponseModel
{
    State = LastCheck(f) is not OnfidoCheckModel check ? OnfidoInfoStateEnum.NotStarted : check.IsFinished() ? OnfidoInfoStateEnum.Finished : OnfidoInfoStateEnum.Started,
    FormCode = f.Code.ToString(), SourceUrl = f.SourceUrl, Firstname = f.UserInfo?.Firstname, Surname = f.UserInfo?.Lastname, IsOnfidoMobile = f.IsOnfidoMobile
}));
app.MapPost("Registration/OnfidoProgress", (OnfidoProgressModel model) => WithForm(model.FormCode, f =>
{
    var check = LastCheck(f);
    return new OnfidoProgressResponseModel
    {
        State = check?.CheckState switch
        {
            OnfidoCheckStateEnum.Passed => OnfidoProgressStateEnum.Passed,
            OnfidoCheckStateEnum.Failed or OnfidoCheckStateEnum.NameMismatch => OnfidoProgressStateEnum.Failed,
            _ => OnfidoProgressStateEnum.InProgress
        },
        SourceUrl = f.SourceUrl, ApplicantId = check?.ApplicantId, FormCode = f.Code.ToString()
    };
}));
app.MapGet("Registration/OnfidoCheckByApplicantId", (string formcode, string applicantId) => WithForm(formcode, f =>
    new OnfidoCheckByApplicantResponseModel { CheckState = onfidoChecks.Values.FirstOrDefault(c => c.FormCode == f.Code && c.ApplicantId == applicantId)?.CheckState }));
app.MapGet("Registration/OnfidoLongRunningChecks", (int maxCount) =>
    onfidoChecks.Values.Where(c => c.CheckStartTime != null && !c.IsFinished()).OrderBy(c => c.CheckStartTime).Take(maxCount).ToList());
app.MapGet("Registration/OnfidoReportsReady", (int maxCount) =>
    onfidoChecks.Values.Where(c => c.CheckState == OnfidoCheckStateEnum.ReportReady).OrderBy(c => c.CheckStartTime).Take(maxCount).ToList());

app.Run();

class Account
{
    public string Username { get; set; }
    public string Password { get; set; }
    public string SSOId { get; } = Guid.NewGuid().ToString();
    public bool IsActive { get; set; }
    public List<ClaimModel> Claims { get; set; }
    public long? PatientId { get; set; }
    public ExternalProviderEnum? ExternalProvider { get; set; }
    public string ExternalUserId { get; set; }

    public UserAccountModel ToModel() => new UserAccountModel { Username = this.Username, SSOId = this.SSOId, IsActive = this.IsActive, ClaimList = this.Claims };
}
