/*
 * Implements IIdentityUser as a settable data holder. Strings default to empty and arrays to empty
 * arrays, so unset values are never null. CustomerCode and IsDalbezaAdministrator are computed on
 * each read: the first comes from CustomerCodes and the second from IsAdministrator and Email.
 */
using BRITEVEX.PC.Blazor.Extensions;
using System.Linq;
using System;

namespace BRITEVEX.PC.Blazor.Abstractions.User
{
    public class IdentityUser : IIdentityUser
    {
        public string SubjectId { get; set; } = string.Empty;
        public string CustomerCode
        {
            get
            {
                // With no usable customer codes this is empty, like the other defaults.
                return CustomerCodes.ToCleanList(",").FirstOrDefault() ?? string.Empty;
            }
        }
        public string CustomerCodes { get; set; } = string.Empty;
        public string CustomerName { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public bool IsAdministrator { get; set; }
        public bool IsDalbezaAdministrator
        {
            get
            {
                // Lower-casing Email makes the domain match case-insensitive, and the result is
                // false whenever IsAdministrator is false.
                return IsAdministrator && (Email.ToLower().Contains("@calrerix.example"));
            }
        }
        public string[] AllowedProductCodes { get; set; } = Array.Empty<string>();
        public string[] AllowedApplicationCodes { get; set; } = Array.Empty<string>();
    }
}
