/*
 * Starts the WebAssembly client. It binds the app settings into AppConfiguration, registers that
 * as a singleton and adds the app's services, localization, authorization policies and OIDC
 * sign-in from the "OIDC" section. It then sets the default culture on the built host before
 * running it.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using BRITEVEX.PC.Blazor;
using BRITEVEX.PC.Blazor.Configuration;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PC.Blazor.Shared.Authorization;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

var appConfiguration = builder.Configuration.Get<AppConfiguration>();
builder.Services.AddSingleton(appConfiguration);
builder.Services.AddBlazorServices(appConfiguration, builder.HostEnvironment.IsDevelopment());

builder.Services.AddLocalization();
builder.Services.AddAuthorizationCore(options => options.AddPolicies());
builder.Services.AddOidcAuthentication(options => builder.Configuration.Bind("OIDC", options.ProviderOptions));

var host = builder.Build();
// This runs after Build and before RunAsync, so its culture setting is in place before the first
// component renders.
await host.SetDefaultCulture();
await host.RunAsync();
