/*
 * Reads the user's identity details from the claims of the current authentication state. Two claim
 * families, prefixed "auth_as" and "act_as", fill the same IdentityUser shape: the signed-in user
 * and the user being acted as. Each claim read fetches the authentication state again. A missing
 * claim becomes an empty string, false, or an empty array instead of null. IsAuthedAsync counts
 * the user as signed in when the auth_as_sub claim is present.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Logging;
using BRITEVEX.PC.Blazor.Abstractions.User;
using BRITEVEX.PC.Blazor.Extensions;

namespace BRITEVEX.PC.Blazor.Implementations
{
    public class CurrentUser : ICurrentUser
    {
        private readonly AuthenticationStateProvider _authenticationStateProvider;
        private readonly ILogger<CurrentUser> _logger;

        public CurrentUser(AuthenticationStateProvider authenticationStateProvider, ILogger<CurrentUser> logger)
        {
            _authenticationStateProvider = authenticationStateProvider;
            _logger = logger;
        }


        /// <summary>
        /// Claim names are the prefix plus a suffix, for example "act_as_email". The two code lists
        /// are comma-separated and reduced to trimmed, non-empty entries.
        /// </summary>
        private async Task<IdentityUser> GetUserInfoFromClaim(string claimPrefix)
        {
            var identityUser = new IdentityUser
            {
                CustomerCodes = await GetClaimValue(claimPrefix + "_customer_codes"),
                CustomerName = await GetClaimValue(claimPrefix + "_customer_name"),
                DisplayName = await GetClaimValue(claimPrefix + "_name"),
                Email = await GetClaimValue(claimPrefix + "_email"),
                IsAdministrator = await GetBoolClaimAsync(claimPrefix + "_administrator"),
                SubjectId = await GetClaimValue(claimPrefix + "_sub"),
                AllowedApplicationCodes = (await GetClaimValue(claimPrefix + "_allowed_application_codes")).ToCleanList(",").ToArray(),
                AllowedProductCodes = (await GetClaimValue(claimPrefix + "_allowed_product_codes")).ToCleanList(",").ToArray(),
            };

            return identityUser;
        }

        /// <summary>
        /// Get the claim value from current identity.
        /// If not found, return string.empty.
        /// </summary>
        private async Task<string> GetClaimValue(string claimName)
        {
            try
            {
                var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
                // Only the first claim of that type is used; any duplicates are ignored.
                var claim = authState.User?.Claims?.FirstOrDefault(c => c.Type == claimName);
                return claim?.Value ?? string.Empty;
            }
            catch (Exception ex)
            {
                // Logs the claim name and rethrows, so callers still receive the original
                // exception.
                _logger.LogWarning(ex, "Error: Failure to get claim value: {ClaimName}", claimName);
                throw;
            }
        }

        private async Task<bool> GetBoolClaimAsync(string claimName)
        {
            var boolString = await GetClaimValue(claimName);

            // An empty claim means false; any other text must parse as true or false,
            // case-insensitively, or bool.Parse throws FormatException.
            return !string.IsNullOrWhiteSpace(boolString) && bool.Parse(boolString);
        }

        /// <summary>
        /// Get the authenticated user from the claims of the current identity.
        /// </summary>
        public async Task<IIdentityUser> AuthenticatedAs()
        {
            return await GetUserInfoFromClaim("auth_as");
        }

        /// <summary>
        /// Get the acting user from the claims of the current identity.
        /// </summary>
        public async Task<IIdentityUser> ActingAs()
        {
            return await GetUserInfoFromClaim("act_as");
        }

        public async Task<bool> IsAuthedAsync()
        {
            var authState = await _authenticationStateProvider.GetAuthenticationStateAsync();
            // Only the presence of the subject claim is checked; its value is not read.
            return authState.User.HasClaim(e => e.Type == "auth_as_sub");
        }

    }
}
