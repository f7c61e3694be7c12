/*
 * Registers the app's client services in the dependency injection container and sets up two HTTP
 * clients for the API. Most domain services are scoped, so each user circuit or app instance gets
 * its own copy, while AuthRedirect is a singleton. Both HTTP clients take their base address from
 * APIUrl. Both attach the WebAssembly AuthorizationMessageHandler, limited to that URL and the
 * configured OIDC scopes, so their requests carry an access token. The client lambdas run when a
 * client is created, not at registration, so a missing APIUrl is only detected on first use.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Abstractions.User;
using BRITEVEX.PC.Blazor.Implementations;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Services.PeerGroupHelpers;
using BRITEVEX.PC.Blazor.Services.ShelfIngestion;

namespace BRITEVEX.PC.Blazor.Configuration
{
    public static class ServiceExtensions
    {
        public static IServiceCollection AddBlazorServices(this IServiceCollection services, AppConfiguration configuration, bool isDevelopment)
        {
            services.AddScoped<ICurrentUser, CurrentUser>();
            services.AddSingleton<IAuthRedirect, AuthRedirect>();
            services.AddSingleton<IApiService, ApiService>();

            services.AddScoped<IPeerCompareAnalysisService, PeerCompareAnalysisService>();

            services.AddScoped<ICustomerConfigurationService, CustomerConfigurationService>();
            services.AddScoped<IClientRequiredNoteService, ClientRequiredNoteService>();
            services.AddScoped<IComplianceEventService, ComplianceEventService>();
            services.AddScoped<IContactService, ContactService>();
            services.AddScoped<IGeneratePeerGroupComparisonsService, GeneratePeerGroupComparisonsService>();
            services.AddScoped<IPeerCompareClientSecurityGroupService, PeerCompareClientSecurityGroupService>();
            services.AddScoped<IPeerCompareFieldSettingService, PeerCompareFieldSettingService>();
            services.AddScoped<IPeerCompareSetService, PeerCompareSetService>();
            services.AddScoped<IPeerCompareSliderService, PeerCompareSliderService>();
            services.AddScoped<IPeerGroupHelpersService, PeerGroupHelpersService>();
            services.AddScoped<IRecommendationReasonsService, RecommendationReasonsService>();
            services.AddScoped<ISearchValuesService, SearchValuesService>();
            services.AddScoped<IShelfAnalyzerSearchSetService, ShelfAnalyzerSearchSetService>();
            services.AddScoped<IShelfAnalyzerSetService, ShelfAnalyzerSetService>();
            services.AddScoped<IShelfMonitorSearchSetService, ShelfMonitorSearchSetService>();
            services.AddScoped<IShelfMonitorSetService, ShelfMonitorSetService>();
            services.AddScoped<IShelfMonitorFieldSettingService, ShelfMonitorFieldSettingService>();
            services.AddScoped<ISmfaAdvisorDataPointService, SmfaAdvisorDataPointService>();
            services.AddScoped<ISmfaConfigurationDataPointService, SmfaConfigurationDataPointService>();
            services.AddScoped<ITenantSettingsService, TenantSettingsService>();
            services.AddScoped<IShelfIngestionProvider, ShelfIngestionProvider>();

            // Typed client: ApiService instances built through this registration get an HttpClient
            // configured by this lambda. The factory runs the lambda each time it creates a
            // client, so the APIUrl check happens on first resolution rather than at startup.
            services.AddHttpClient<IApiService, ApiService>(client =>
            {
                // Do not remove this.
                // AppSettings has to be loaded in Blazor Program.cs
                if (string.IsNullOrEmpty(configuration?.APIUrl))
                {
                    // A missing or empty APIUrl throws here with a readable message instead of
                    // reaching new Uri with an empty string.
                    throw new ApplicationException("APIUrl is not found in the configuration");
                }
                client.BaseAddress = new Uri(configuration?.APIUrl ?? "");
            })
                .AddHttpMessageHandler(sp => sp.GetRequiredService<Microsoft.AspNetCore.Components.WebAssembly.Authentication.AuthorizationMessageHandler>()
                .ConfigureHandler(
                    [configuration?.APIUrl ?? ""],
                    configuration?.OIDC?.DefaultScopes)
                );


            // Named client with the same base address and token handler; consumers get it through
            // IHttpClientFactory.CreateClient("ApiLongRunning").
            services.AddHttpClient("ApiLongRunning", client =>
            {
                // Do not remove this.
                // AppSettings has to be loaded in Blazor Program.cs
                if (string.IsNullOrEmpty(configuration?.APIUrl))
                {
                    throw new ApplicationException("APIUrl is not found in the configuration");
                }
                client.BaseAddress = new Uri(configuration?.APIUrl ?? "");
                // HttpClient's default timeout is 100 seconds, so this client is the one to use
                // for calls that can run up to 15 minutes.
                client.Timeout = TimeSpan.FromMinutes(15);
            })
                .AddHttpMessageHandler(sp => sp.GetRequiredService<Microsoft.AspNetCore.Components.WebAssembly.Authentication.AuthorizationMessageHandler>()
                .ConfigureHandler(
                    [configuration?.APIUrl ?? ""],
                    configuration?.OIDC?.DefaultScopes)
                );

            // Returns the same collection so registration calls can be chained.
            return services;
        }
    }
}
