/*
 * Declares async lookups of two IIdentityUser values, AuthenticatedAs and ActingAs, plus a boolean
 * IsAuthedAsync check.
 */
namespace BRITEVEX.PC.Blazor.Abstractions.User
{
    public interface ICurrentUser
    {
        Task<IIdentityUser> AuthenticatedAs();
        Task<IIdentityUser> ActingAs();
        Task<bool> IsAuthedAsync();
    }
}
