using System;
using Microsoft.Extensions.DependencyInjection;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Abstractions.User;
using BRITEVEX.PC.Blazor.Implementations;
using BRITEVEX.PC.Blazor.Services;

namespace BRITEVEX.PC.Blazor.Configuration
{
    public static class ServiceExtensions
    {
        public static IServiceCollection AddBlazorServices(this IServiceCollection services, AppConfiguration configuration, bool isDevelopment)
        {
            services.AddScoped<ICurrentUser, CurrentUser>();
            // Registered as singletons, so these hold the root NavigationManager and IJSRuntime
            // for the lifetime of the app.
            services.AddSingleton<IAuthRedirect, AuthRedirect>();
            services.AddSingleton<IApiService, ApiService>();

            services.AddScoped<IPeerCompareAnalysisService, PeerCompareAnalysisService>();

            // The typed client registration replaces the singleton IApiService above with a
            // transient one that has the authorized HttpClient.
            services.AddHttpClient<IApiService, ApiService>(client =>
            {
                // Do not remove this.
                // AppSettings has to be loaded in Blazor Program.cs
                if (string.IsNullOrEmpty(configuration?.APIUrl))
                {
                    throw new ApplicationException("APIUrl is not found in the configuration");
                }
                client.BaseAddress = new Uri(configuration?.APIUrl ?? "");
            })
                .AddHttpMessageHandler(sp => sp.GetRequiredService<Microsoft.AspNetCore.Components.WebAssembly.Authentication.AuthorizationMessageHandler>()
                .ConfigureHandler(
                    [configuration?.APIUrl ?? ""],
                    configuration?.OIDC?.DefaultScopes)
                );


            services.AddHttpClient("ApiLongRunning", client =>
            {
                // Do not remove this.
                // AppSettings has to be loaded in Blazor Program.cs
                if (string.IsNullOrEmpty(configuration?.APIUrl))
                {
                    throw new ApplicationException("APIUrl is not found in the configuration");
                }
                client.BaseAddress = new Uri(configuration?.APIUrl ?? "");
                // The long timeout applies only to this named client; the typed client keeps the
                // 100-second HttpClient default.
                client.Timeout = TimeSpan.FromMinutes(15);
            })
                .AddHttpMessageHandler(sp => sp.GetRequiredService<Microsoft.AspNetCore.Components.WebAssembly.Authentication.AuthorizationMessageHandler>()
                .ConfigureHandler(
                    [configuration?.APIUrl ?? ""],
                    configuration?.OIDC?.DefaultScopes)
                );

            return services;
        }
    }
}
