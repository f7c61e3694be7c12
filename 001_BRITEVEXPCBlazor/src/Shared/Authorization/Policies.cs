using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using BRITEVEX.PC.Blazor.Extensions;

namespace BRITEVEX.PC.Blazor.Shared.Authorization
{
    /// <summary>
    /// The policies the pages and admin tabs ask for, read from the act_as_* and auth_as_* claims
    /// that CurrentUser reads too.
    /// </summary>
    public static class Policies
    {
        public static void AddPolicies(this AuthorizationOptions options)
        {
            options.AddPolicy("AuthenticatedUser", policy => policy.RequireClaim("auth_as_sub"));
            options.AddPolicy("PeerComparePolicy", policy => policy.RequireAssertion(context => HasProduct(context.User, "pc")));
            options.AddPolicy("ShelfAnalyzerPolicy", policy => policy.RequireAssertion(context => HasProduct(context.User, "sa")));
            options.AddPolicy("ShelfMonitorPolicy", policy => policy.RequireAssertion(context => HasProduct(context.User, "sm")));
            options.AddPolicy("CustomerAdminPolicy", policy => policy.RequireAssertion(context => IsAdministrator(context.User, "act_as")));
            // Vendor administrators: administrators with the vendor's email domain, as in
            // IdentityUser.IsDalbezaAdministrator. The uber administrator is one in their own
            // sign-in, not only in the customer they act as.
            options.AddPolicy("DalbezaAdminPolicy", policy => policy.RequireAssertion(context => IsDalbezaAdministrator(context.User, "act_as")));
            options.AddPolicy("DalbezaUberAdminPolicy", policy => policy.RequireAssertion(context => IsDalbezaAdministrator(context.User, "auth_as")));
        }

        private static bool HasProduct(ClaimsPrincipal user, string productCode)
        {
            return (user.FindFirst("act_as_allowed_product_codes")?.Value).ToCleanList(",").Contains(productCode);
        }

        private static bool IsAdministrator(ClaimsPrincipal user, string claimPrefix)
        {
            return string.Equals(user.FindFirst(claimPrefix + "_administrator")?.Value, "true", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsDalbezaAdministrator(ClaimsPrincipal user, string claimPrefix)
        {
            return IsAdministrator(user, claimPrefix)
                && (user.FindFirst(claimPrefix + "_email")?.Value ?? string.Empty).ToLower().Contains("@calrerix.example");
        }
    }
}
