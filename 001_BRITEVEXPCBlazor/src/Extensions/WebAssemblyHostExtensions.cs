using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Components;

namespace BRITEVEX.PC.Blazor.Extensions
{
    public static class WebAssemblyHostExtensions
    {
        /// <summary>
        /// Assuming the user hasn't already defaulted to culture, ensures that
        /// the user's language is set, otherwise to English. It sets a persisted
        /// to defaultToEnglish, but the forceLoad is set to false to prevent a
        /// redundant page refresh call as redirect will have handled this.
        /// </summary>
        public static async Task<WebAssemblyHost> SetDefaultCulture(this WebAssemblyHost host)
        {
            // Depends on the built host's services, so this has to run after Build and before Run.
            await LanguageSelectorBase.CheckLanguage(host.Services.GetRequiredService<IJSRuntime>(), host.Services.GetRequiredService<NavigationManager>());

            return host;
        }
    }
}
