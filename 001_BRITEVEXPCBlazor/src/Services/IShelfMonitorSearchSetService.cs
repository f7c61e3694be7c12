/*
 * Declares fetching a shelf monitor search set by security type, alert level and an optional
 * advisor email.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IShelfMonitorSearchSetService
{
    Task<ShelfMonitorSearchSetReadResponse> Get(int securityTypeId, ShelfMonitorAlertLevel shelfMonitorAlertLevel, string? advisorEmail);
}
