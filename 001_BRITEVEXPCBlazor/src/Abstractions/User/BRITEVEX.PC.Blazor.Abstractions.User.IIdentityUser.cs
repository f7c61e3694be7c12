/*
 * Declares a read-only view of a user: a subject id, customer code and name fields, email and
 * display name, two administrator flags, and arrays of allowed product and application codes. Only
 * getters are declared, so callers cannot change a user through this interface.
 */
namespace BRITEVEX.PC.Blazor.Abstractions.User
{
    public interface IIdentityUser
    {
        string SubjectId { get; }
        string CustomerCode { get; }
        string CustomerCodes { get; }
        string CustomerName { get; }
        string Email { get; }
        string DisplayName { get; }
        bool IsAdministrator { get; }
        bool IsDalbezaAdministrator { get; }
        string[] AllowedProductCodes { get; }
        string[] AllowedApplicationCodes { get; }
    }
}
