using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.Rendering;

namespace BRITEVEX.PC.Blazor.Pages
{
    // This maps the Component page to the following URL Path with no parameters
    [Route("/logout")]
    public class Logout : ComponentBase
    {
        // The following is injected from the services setup in Program.cs
        [Inject]
        public NavigationManager? NavManager { get; set; }

        protected override void OnInitialized()
        {
            // The .NET Blazor standard for a federated login
            NavigationManager? nav = NavManager;

            // Sends the user through the authentication logout route; the empty history state
            // carries no return target.
            Microsoft.AspNetCore.Components.WebAssembly.Authentication.NavigationManagerExtensions.NavigateToLogout(nav , "authentication/logout", "");
        }

        /// <summary>
        /// Renders nothing, since the page only redirects.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
    }
}
