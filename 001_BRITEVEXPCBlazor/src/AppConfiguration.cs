using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace BRITEVEX.PC.Blazor
{
    /// <summary>
    /// Settings read from wwwroot/appsettings.json in Program.cs.
    /// </summary>
    public class AppConfiguration
    {
        /// <summary>
        /// Base address of the API; routes are relative to it, so it ends with '/'.
        /// </summary>
        public string APIUrl { get; set; }

        /// <summary>
        /// Base address of the shared styles and scripts, with no trailing '/'.
        /// </summary>
        public string MCBUrl { get; set; }

        public OidcProviderOptions OIDC { get; set; } = new();
    }
}
