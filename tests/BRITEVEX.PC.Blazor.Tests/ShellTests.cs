/*
 * Tests the client shell through bUnit: sign-in and sign-out navigation, the authorization
 * policies built from act-as claims, culture selection, per-page processing modals and the
 * notification banner. Each test renders a component or resolves a service from the test context
 * and drives it through the navigation manager or the mocked JS runtime. It then checks the
 * markup, the current URI or the recorded JS calls.
 */
using System.Globalization;
using System.Security.Claims;
using Bunit;
using Bunit.TestDoubles;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Pages;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PC.Blazor.Shared.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BRITEVEX.PC.Blazor.Tests;

public class ShellTests : ClientTestContext
{
    [Fact]
    public void SignIn_SavesThePageThenComesBackToIt()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("peercompare?x=1");
        Render<RedirectToLogin>();

        // Argument 1 of setItem is the stored value; the key is not checked here.
        JSInterop.VerifyInvoke("localStorage.setItem").Arguments.Should(a => a[1] as string == "http://localhost/peercompare?x=1");
        Assert.EndsWith("authentication/login", navigation.Uri);

        // Primes getItem for the key the redirect reads, so Redirect receives the saved address.
        JSInterop.Setup<string>("localStorage.getItem", "postAuthReturnUrl").SetResult("http://localhost/peercompare?x=1");
        // Blocks on the task because this test method is synchronous.
        Services.GetRequiredService<IAuthRedirect>().Redirect().GetAwaiter().GetResult();

        Assert.Equal("http://localhost/peercompare?x=1", navigation.Uri);
        // The saved address must be removed once used, so a later sign-in does not return to it.
        JSInterop.VerifyInvoke("localStorage.removeItem");
    }

    /// <summary>
    /// Each row gives the product codes, the administrator flag, the acting email, the policy and
    /// the expected outcome. The peer compare policy fails with only cp and sa. The upper-case
    /// domain row passes, so the email check is expected to ignore case. The last row shows that
    /// policy also needs the administrator flag.
    /// </summary>
    [Theory]
    [InlineData("cp,pc,sa,sm", "false", "someone@firm.example", "PeerComparePolicy", true)]
    [InlineData("cp,sa", "false", "someone@firm.example", "PeerComparePolicy", false)]
    [InlineData("cp", "true", "someone@firm.example", "CustomerAdminPolicy", true)]
    [InlineData("cp", "true", "someone@firm.example", "DalbezaAdminPolicy", false)]
    [InlineData("cp", "true", "alex@CALRERIX.example", "DalbezaAdminPolicy", true)]
    [InlineData("cp", "false", "alex@calrerix.example", "DalbezaAdminPolicy", false)]
    public async Task Policies_FollowTheActingUsersClaims(string products, string administrator, string email, string policy, bool allowed)
    {
        // A bare provider with only logging and the app's policies tests the policies apart from
        // any component.
        var services = new ServiceCollection().AddLogging().AddAuthorizationCore(options => options.AddPolicies()).BuildServiceProvider();
        // Giving the identity an authentication type makes it count as authenticated; without one
        // every policy would see an anonymous user.
        var user = new ClaimsPrincipal(new ClaimsIdentity(new[]
        {
            new Claim("auth_as_sub", "1"),
            new Claim("act_as_allowed_product_codes", products),
            new Claim("act_as_administrator", administrator),
            new Claim("act_as_email", email),
        }, "oidc"));

        var result = await services.GetRequiredService<IAuthorizationService>().AuthorizeAsync(user, policy);

        Assert.Equal(allowed, result.Succeeded);
    }

    [Fact]
    public void Home_ShowsTitleAndWelcomeInTheCurrentLanguage()
    {
        // The culture is set before rendering so the page loads its French text.
        SetCulture("fr-CA");
        var home = Render<Pages.Index>();

        Assert.Equal("Bienvenue", home.Find("h2").TextContent);
        Assert.Contains("Comparez les titres", home.Markup);
        // Index also tells the page script the current product, passing cp as the first argument.
        Assert.Equal("cp", JSInterop.VerifyInvoke("SetCurrentAppProduct").Arguments[0]);
    }

    [Fact]
    public async Task Processing_IsKeptPerPageSoEachPageShowsItsOwnModal()
    {
        // Each page gets its own modal as a cascading value. Turning off the first page's
        // processing must leave the second modal shown and the second page still processing.
        var firstModal = Render<ProcessingModalComponent>();
        var secondModal = Render<ProcessingModalComponent>();
        var first = Render<Pages.Index>(parameters => parameters.AddCascadingValue(firstModal.Instance));
        var second = Render<Pages.Index>(parameters => parameters.AddCascadingValue(secondModal.Instance));

        // The flag is set inside InvokeAsync so the change runs on the renderer's dispatcher.
        await first.InvokeAsync(() => first.Instance.Processing = true);
        await second.InvokeAsync(() => second.Instance.Processing = true);

        Assert.Contains("display: flex", secondModal.Markup);
        await first.InvokeAsync(() => first.Instance.Processing = false);
        Assert.Contains("display: flex", secondModal.Markup);
        Assert.True(second.Instance.Processing);
    }

    [Fact]
    public async Task CultureQuery_SwitchesTheLanguageAndIsRemembered()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("peercompare?culture=fr");
        JSInterop.Setup<string[]>("GetBrowserLanguages").SetResult(new[] { "fr-CA", "en-US" });

        await LanguageSelectorBase.CheckLanguage(JSInterop.JSRuntime, navigation);

        // The culture query must set the default UI culture to fr-CA from the browser list and
        // store the short code fr under SelectedLanguage.
        Assert.Equal("fr-CA", CultureInfo.DefaultThreadCurrentUICulture!.Name);
        JSInterop.VerifyInvoke("localStorage.setItem").Arguments.Should(a => (string)a[0]! == "SelectedLanguage" && (string)a[1]! == "fr");
    }

    [Fact]
    public void Logout_GoesThroughTheSignOutRoute()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();
        Render<Logout>();

        Assert.Equal("http://localhost/authentication/logout", navigation.Uri);
    }

    [Fact]
    public void DonePage_ShowsTheEventTextAndGoesHome()
    {
        // Done reads Homeurl from configuration for its button, so it is registered before
        // rendering.
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Homeurl"] = "http://localhost/home" }).Build());
        var navigation = Services.GetRequiredService<NavigationManager>();
        navigation.NavigateTo("done?eventtype=Disclosure");
        var done = Render<Done>();

        Assert.Equal("Your disclosure has been recorded.", done.Find("p").TextContent);
        done.FindAll("button")[0].Click();
        Assert.Equal("http://localhost/home", navigation.Uri);
    }

    [Fact]
    public void Notification_ShowsAnErrorUntilClosed()
    {
        var notification = Render<UserNotificationComponent>();

        notification.InvokeAsync(() => notification.Instance.Notify(UserNotificationType.Error, "It failed"));

        Assert.Contains("alert-danger", notification.Find("div.alert").ClassName);
        Assert.Contains("It failed", notification.Markup);
        // Closing must remove the alert element, not just hide it.
        notification.Find("button.btn-close").Click();
        Assert.Empty(notification.FindAll("div.alert"));
    }

    [Fact]
    public async Task Notification_ATimedNoticeReplacedByAnotherLeavesTheSecondVisible()
    {
        var notification = Render<UserNotificationComponent>();

        // Two notices are shown back to back, then a six-second wait lets the first notice's timer
        // run; that timer must not clear the second notice.
        await notification.InvokeAsync(() => notification.Instance.Notify(UserNotificationType.Info, "Uploading"));
        await notification.InvokeAsync(() => notification.Instance.Notify(UserNotificationType.Success, "Uploaded"));
        await Task.Delay(TimeSpan.FromSeconds(6));

        Assert.Contains("Uploaded", notification.Find("div.alert").TextContent);
    }
}

/// <summary>
/// Should runs a predicate over a recorded JS call's arguments and fails the test when it returns
/// false.
/// </summary>
internal static class InvocationAssertions
{
    public static void Should(this IReadOnlyList<object?> arguments, Func<IReadOnlyList<object?>, bool> check) => Assert.True(check(arguments));
}
