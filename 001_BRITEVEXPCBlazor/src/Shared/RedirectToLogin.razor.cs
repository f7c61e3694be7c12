/*
 * Sends the user to the login page as soon as the component initializes. It first asks the auth
 * redirect service to save its context, then navigates to the login path of the default-named
 * remote authentication options.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Options;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;

namespace BRITEVEX.PC.Blazor.Shared;

public class RedirectToLogin : ComponentBase
{
    [Inject] private IAuthRedirect AuthRedirect { get; set; }
    [Inject] private IOptionsSnapshot<RemoteAuthenticationOptions<ApiAuthorizationProviderOptions>> Options { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }
    protected override void OnInitialized()
    {
        AuthRedirect.SaveContext();
        Navigation.NavigateToLogin(Options.Get(Microsoft.Extensions.Options.Options.DefaultName).AuthenticationPaths.LogInPath);
    }
}
