/*
 * Hosts the Identity API app in memory and builds BaseIdentityApiClient instances that reach it
 * through TestServer. Each client gets its own service container, with logging, its own
 * configuration and a named HttpClient. Its credentials come from the host's ServiceAccount
 * section, so sign-in works unless a test overrides the password. Options let a test add a handler
 * to the pipeline or point the client at an address that cannot be reached.
 */
using IdentityApiModel.ApiClients;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace IdentityApiModel.Tests
{
    /// <summary>
    /// Hosts the stand-in Identity API in the test process and creates BaseIdentityApiClient as a caller joins it:
    /// configuration section, named HttpClient, logging.
    /// </summary>
    public class StandIn : WebApplicationFactory<Program>
    {
        /// <summary>
        /// One host serves every test class that uses Shared; tests that need isolated state create
        /// their own instance.
        /// </summary>
        public static StandIn Shared { get; } = new StandIn();

        /// <summary>
        /// ConfigureWebHost copies this value into the app's configuration when the host is built
        /// on the first access to Server or Services, so a change made after that has no effect.
        /// </summary>
        public int TokenLifetimeSeconds { get; set; } = 300;

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.ConfigureAppConfiguration((context, configuration) => configuration.AddInMemoryCollection(new Dictionary<string, string>
            {
                ["TokenLifetimeSeconds"] = this.TokenLifetimeSeconds.ToString()
            }));
        }

        /// <param name="unreachableAddress">Where given, the client calls it instead of the stand-in.</param>
        public BaseIdentityApiClient CreateApiClient(DelegatingHandler handler = null, string password = null, Uri unreachableAddress = null)
        {
            // Accessing Services builds and starts the host if it hasn't started yet.
            var account = this.Services.GetRequiredService<IConfiguration>().GetSection("ServiceAccount");
            var services = new ServiceCollection();
            services.AddLogging();
            // Each client reads only this in-memory configuration. A password given here replaces
            // the service account's, so a test can force a failed sign-in.
            services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                [$"{BaseIdentityApiClient.CONFIG_SECTION_NAME}:Username"] = account["Username"],
                [$"{BaseIdentityApiClient.CONFIG_SECTION_NAME}:Password"] = password ?? account["Password"]
            }).Build());
            // The client's base address is the test server's, unless a test passes an address to
            // make the calls fail.
            var httpClient = services.AddHttpClient(BaseIdentityApiClient.CLIENT_NAME, client => client.BaseAddress = unreachableAddress ?? this.Server.BaseAddress);
            if (unreachableAddress == null)
            {
                // This in-memory handler is what routes requests into the test server; with an
                // address given it is left out, so the calls go over the network.
                httpClient.ConfigurePrimaryHttpMessageHandler(() => this.Server.CreateHandler());
            }
            if (handler != null)
            {
                // The factory lambda hands back the caller's handler instance, so a test can
                // inspect it, for example the recorded paths of RecordingHandler.
                httpClient.AddHttpMessageHandler(() => handler);
            }
            services.AddTransient<BaseIdentityApiClient>();
            // A new provider is built on each call, so clients share nothing but the host.
            return services.BuildServiceProvider().GetRequiredService<BaseIdentityApiClient>();
        }
    }
}
