using System.Globalization;
using Bunit;
using BRITEVEX.PC.Blazor;
using BRITEVEX.PC.Blazor.Configuration;
using Microsoft.Extensions.DependencyInjection;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRITEVEX.PC.Blazor.Tests;

/// <summary>
/// A bUnit context with the client's services registered as Program.cs does, in English, with
/// loose JS interop and a signed-in user whose claims a test may set.
/// </summary>
public abstract class ClientTestContext : BunitContext
{
    protected ClientTestContext()
    {
        SetCulture("en-US");
        Services.AddLocalization();
        Services.AddSingleton(AppConfiguration);
        Services.AddBlazorServices(AppConfiguration, false);
        Services.AddCascadingAuthenticationState();
        JSInterop.Mode = JSRuntimeMode.Loose;
        Authorization = AddAuthorization();
        Authorization.SetAuthorized("Alex Admin");
    }

    protected AppConfiguration AppConfiguration { get; } = new() { APIUrl = "http://localhost/api/" };

    protected Bunit.TestDoubles.BunitAuthorizationContext Authorization { get; }

    protected static void SetCulture(string name)
    {
        var culture = new CultureInfo(name);
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
    }
}
