using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using BRITEVEX.PC.Blazor;
using BRITEVEX.PC.Blazor.Configuration;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Services.PeerGroupHelpers;
using BRITEVEX.PC.Blazor.Services.ShelfIngestion;
using BRITEVEX.PC.Blazor.Shared.Authorization;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

var appConfiguration = builder.Configuration.Get<AppConfiguration>();
builder.Services.AddSingleton(appConfiguration);
builder.Services.AddBlazorServices(appConfiguration, builder.HostEnvironment.IsDevelopment());

builder.Services.AddScoped<ICustomerConfigurationService, CustomerConfigurationService>();
builder.Services.AddScoped<IClientRequiredNoteService, ClientRequiredNoteService>();
builder.Services.AddScoped<IComplianceEventService, ComplianceEventService>();
builder.Services.AddScoped<IContactService, ContactService>();
builder.Services.AddScoped<IGeneratePeerGroupComparisonsService, GeneratePeerGroupComparisonsService>();
builder.Services.AddScoped<IPeerCompareClientSecurityGroupService, PeerCompareClientSecurityGroupService>();
builder.Services.AddScoped<IPeerCompareFieldSettingService, PeerCompareFieldSettingService>();
builder.Services.AddScoped<IPeerCompareSetService, PeerCompareSetService>();
builder.Services.AddScoped<IPeerCompareSliderService, PeerCompareSliderService>();
builder.Services.AddScoped<IPeerGroupHelpersService, PeerGroupHelpersService>();
builder.Services.AddScoped<IRecommendationReasonsService, RecommendationReasonsService>();
builder.Services.AddScoped<ISearchValuesService, SearchValuesService>();
builder.Services.AddScoped<IShelfAnalyzerSearchSetService, ShelfAnalyzerSearchSetService>();
builder.Services.AddScoped<IShelfAnalyzerSetService, ShelfAnalyzerSetService>();
builder.Services.AddScoped<IShelfMonitorSearchSetService, ShelfMonitorSearchSetService>();
builder.Services.AddScoped<IShelfMonitorSetService, ShelfMonitorSetService>();
builder.Services.AddScoped<IShelfMonitorFieldSettingService, ShelfMonitorFieldSettingService>();
builder.Services.AddScoped<ISmfaAdvisorDataPointService, SmfaAdvisorDataPointService>();
builder.Services.AddScoped<ISmfaConfigurationDataPointService, SmfaConfigurationDataPointService>();
builder.Services.AddScoped<ITenantSettingsService, TenantSettingsService>();
builder.Services.AddScoped<IShelfIngestionProvider, ShelfIngestionProvider>();

builder.Services.AddLocalization();
builder.Services.AddAuthorizationCore(options => options.AddPolicies());
builder.Services.AddOidcAuthentication(options => builder.Configuration.Bind("OIDC", options.ProviderOptions));

var host = builder.Build();
await host.SetDefaultCulture();
await host.RunAsync();
