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
        public static StandIn Shared { get; } = new StandIn();

        public int TokenLifetimeSeconds { get; set; } = 300;

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.ConfigureAppConfiguration((context, configuration) => configuration.AddInMemoryCollection(new Dictionary<string, string>
            {
                ["TokenLifetimeSeconds"] = this.TokenLifetimeSeconds.ToString()
            }));
        }

        public BaseIdentityApiClient CreateApiClient(DelegatingHandler handler = null, string password = null)
        {
            var server = this.Server;
            var account = this.Services.GetRequiredService<IConfiguration>().GetSection("ServiceAccount");
            return CreateApiClient(server.BaseAddress, () => server.CreateHandler(), account["Username"], password ?? account["Password"], handler);
        }

        public static BaseIdentityApiClient CreateApiClient(Uri baseAddress, Func<HttpMessageHandler> primaryHandler, string username, string password, DelegatingHandler handler = null)
        {
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddSingleton<IConfiguration>(new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string>
            {
                [$"{BaseIdentityApiClient.CONFIG_SECTION_NAME}:Username"] = username,
                [$"{BaseIdentityApiClient.CONFIG_SECTION_NAME}:Password"] = password
            }).Build());
            var httpClient = services.AddHttpClient(BaseIdentityApiClient.CLIENT_NAME, client => client.BaseAddress = baseAddress);
            if (primaryHandler != null)
            {
                httpClient.ConfigurePrimaryHttpMessageHandler(primaryHandler);
            }
            if (handler != null)
            {
                httpClient.AddHttpMessageHandler(() => handler);
            }
            services.AddTransient<BaseIdentityApiClient>();
            return services.BuildServiceProvider().GetRequiredService<BaseIdentityApiClient>();
        }
    }
}
