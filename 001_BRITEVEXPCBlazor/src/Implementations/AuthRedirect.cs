/*
 * Stores the current page URL in browser local storage before sign-in and navigates back to it
 * afterwards. SaveContext must run before leaving for authentication. Redirect reads the URL,
 * deletes it so it is used only once, and then navigates.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Extensions;

namespace BRITEVEX.PC.Blazor.Implementations
{
    public class AuthRedirect : IAuthRedirect
    {
        private static readonly string storageKeyPostAuthReturnUrl = "postAuthReturnUrl";

        private readonly IJSRuntime JSRuntime;
        private readonly NavigationManager NavigationManager;

        public AuthRedirect(IJSRuntime jSRuntime, NavigationManager navigationManager)
        {
            JSRuntime = jSRuntime;
            NavigationManager = navigationManager;
        }

        public async Task SaveContext()
        {
            await JSRuntime.LocalStorageSetItemAsync(storageKeyPostAuthReturnUrl, NavigationManager.Uri);
        }

        public async Task Redirect()
        {
            // Retrieve the page to redirect to and remove it from local storage
            string returnUrl = await JSRuntime.LocalStorageGetItemAsync(storageKeyPostAuthReturnUrl);
            // With no stored URL, Redirect does nothing and the user stays on the current page.
            if (!string.IsNullOrEmpty(returnUrl))
            {
                await JSRuntime.LocalStorageRemoveItemAsync(storageKeyPostAuthReturnUrl);
                NavigationManager.NavigateTo(returnUrl);
            }
        }
    }
}
