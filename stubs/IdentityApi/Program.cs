// A stand-in for the BRAMELOR SSO Identity API, not the real server. It lets BaseIdentityApiClient run here:
// every route that the client calls does the least that makes its reply follow from the request and from what
// earlier requests stored. State lives in memory for the life of the process; reference data comes from
// appsettings.json; what the real server would mail or text is written to the console.
using IdentityApiModel;
using IdentityApiModel.ApiResources;
using IdentityApiModel.ApiScopes;
using IdentityApiModel.Clients;
using IdentityApiModel.Grants;
using IdentityApiModel.IdentityResources;
using IdentityApiModel.Login;
using IdentityApiModel.Models;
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

var app = WebApplication.CreateBuilder(args).Build();
var config = app.Configuration;

List<T> Reference<T>(string section) => config.GetSection(section).Get<List<T>>() ?? new List<T>();
var clients = Reference<ClientModel>("Clients");
var clientSites = Reference<ClientSiteModel>("ClientSites");
var apiResources = Reference<ApiResourceModel>("ApiResources");
var apiScopes = Reference<ApiScopesModel>("ApiScopes");
var identityResources = Reference<IdentityResourceModel>("IdentityResources");

var grants = new ConcurrentDictionary<string, GrantModel>();
var sessionCache = new ConcurrentDictionary<string, byte[]>();
var temporaryTokens = new ConcurrentDictionary<string, CreateModel>();

IResult Error(int statusCode, int code, string message) => Results.Json(new ErrorModel(code, message), statusCode: statusCode);
IResult NotFound(int code, string message) => Error(StatusCodes.Status404NotFound, code, message);
IResult BadRequest(int code, string message) => Error(StatusCodes.Status400BadRequest, code, message);
string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
List<string> Split(string names) => (names ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();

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
app.MapGet("ApiResource/ByNames", (string names) => apiResources.Where(r => Split(names).Contains(r.Name)).ToList());
app.MapGet("ApiResource/ByScopeNames", (string names) => apiResources.Where(r => r.ApiScopeList.Intersect(Split(names)).Any()).ToList());
app.MapGet("ApiScope", () => apiScopes);
app.MapGet("ApiScope/ByNames", (string names) => apiScopes.Where(s => Split(names).Contains(s.Name)).ToList());
app.MapGet("IdentityResource", () => identityResources);
app.MapGet("IdentityResource/ByNames", (string names) => identityResources.Where(r => Split(names).Contains(r.Name)).ToList());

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

app.Run();
