/*
 * Base for pages that injects the current user and the analysis service. CheckDalbezaAdmin asks
 * the current user for its authenticated identity on every call and returns that identity's
 * administrator flag.
 */
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Abstractions.User;
using BRITEVEX.PC.Blazor.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace BRITEVEX.PC.Blazor.Pages
{
    public class PageBase : ErrorBoundaryBaseComponent
    {
        [Inject]
        protected ICurrentUser? _currentUser { get; set; }

        [Inject]
        protected IPeerCompareAnalysisService PeerCompareAnalysisService { get; set; }

        protected async Task<bool> CheckDalbezaAdmin()
        {
            var user = await _currentUser.AuthenticatedAs();
            return user.IsDalbezaAdministrator;
        }
    }
}
