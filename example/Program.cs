// Calls a few jobs of BaseIdentityApiClient as another service of the SSO would, against the API named in
// appsettings.json (the stand-in in stubs/IdentityApi by default). Usage: dotnet run --project example [url]
using IdentityApiModel.ApiClients;
using IdentityApiModel.Grants;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Collections.Generic;

// Content root is the build output folder, so appsettings.json is read from beside the binaries
// whatever the working directory.
var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings { ContentRootPath = AppContext.BaseDirectory });
// The lambda runs when a client of this name is created, so a missing BaseIdentityApi:Url fails
// then, not at registration.
builder.Services.AddHttpClient(BaseIdentityApiClient.CLIENT_NAME, client => client.BaseAddress = new Uri(builder.Configuration["BaseIdentityApi:Url"]));
builder.Services.AddTransient<BaseIdentityApiClient>();
// The host is built only for its services and never started.
var identityApi = builder.Build().Services.GetRequiredService<BaseIdentityApiClient>();

// A fresh GUID key lets each run store a new grant without colliding with earlier runs.
var grant = new GrantModel { Key = Guid.NewGuid().ToString(), Type = "reference_token", SubjectId = "example-user", ClientId = "moje_bramelor", CreationTime = DateTime.UtcNow, Data = "{}" };
var storing = await identityApi.PostGrantStoreAsync(grant);
// Reads back by the same key, showing the stored grant round-trips.
var reading = await identityApi.GetGrantByKeyAsync(grant.Key);
// Both errors are printed because a failed store usually also makes the read fail.
Console.WriteLine(storing.IsSuccess && reading.IsSuccess
    ? $"Grant {reading.Payload.Key} of {reading.Payload.SubjectId} for {reading.Payload.ClientId}, created {reading.Payload.CreationTime:u}"
    : $"Grant failed: {storing.ToErrorString()} / {reading.ToErrorString()}");

var resources = await identityApi.GetApiResourcesByNamesAsync(new List<string> { "identity_api", "patient_api" });
Console.WriteLine(resources.IsSuccess
    ? $"API resources: {string.Join(", ", resources.Payload.ConvertAll(r => $"{r.Name} ({string.Join(" ", r.ApiScopeList)})"))}"
    : $"API resources failed: {resources.ToErrorString()}");

// The first command-line argument replaces the default URL.
var url = args.Length > 0 ? args[0] : "https://moje.bramelor.test/dashboard";
Console.WriteLine($"{url} is a known site: {await identityApi.CheckIsKnownSiteUrlAsync(url)}");
