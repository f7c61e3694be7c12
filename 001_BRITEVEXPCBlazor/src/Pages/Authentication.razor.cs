/*
 * Sends every /authentication/{action} URL to the library's RemoteAuthenticatorView, which carries
 * out the sign-in or sign-out step named by the action segment.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace BRITEVEX.PC.Blazor.Pages
{
    [Route("/authentication/{action}")]
    public class Authentication : ComponentBase
    {
        /// <summary>
        /// This is filled from the {action} route segment. For example,
        /// /authentication/login-callback yields "login-callback", which is passed unchanged to
        /// RemoteAuthenticatorView to choose the step it runs.
        /// </summary>
        [Parameter]
        public string Action { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<RemoteAuthenticatorView>(0);
            __builder.AddComponentParameter(1, "Action", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Action));
            // These four empty fragments replace the view's default status messages, so the page
            // shows nothing while logging in, while completing login, while logging out and after
            // a successful logout.
            __builder.AddAttribute(2, "LoggingIn", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            }
            ));
            __builder.AddAttribute(3, "CompletingLoggingIn", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            }
            ));
            __builder.AddAttribute(4, "LogOut", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            }
            ));
            __builder.AddAttribute(5, "LogOutSucceeded", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
            }
            ));
            __builder.CloseComponent();
        }
    }
}
