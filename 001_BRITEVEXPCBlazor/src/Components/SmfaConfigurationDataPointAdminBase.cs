using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// A data point together with its row in the list, so a pick in a row's search box lands in that
/// row.
/// </summary>
public class AvailableDataPointIndexed
{
    public AvailableDataPoint AvailableDataPoint { get; set; } = new();
    public int Index { get; set; }
}

/// <summary>
/// Admin screen that picks a security type and chooses the data points shelf monitor offers the
/// advisors of this configuration for it.
/// </summary>
public class SmfaConfigurationDataPointAdminBase : ErrorBoundaryBaseComponent
{
    [Inject] private ILogger<SmfaConfigurationDataPointAdminBase> Logger { get; set; } = default!;
    [Inject] public ISmfaConfigurationDataPointService SmfaConfigurationDataPointService { get; set; } = default!;
    [Inject] public ISearchValuesService SearchValuesService { get; set; } = default!;
    [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }

    /// <summary>
    /// Each instance of this component keeps its own flag.
    /// </summary>
    private bool _Processing;
    public bool Processing
    {
        get => _Processing;
        set
        {
            if (_Processing == value) { return; }
            _Processing = value;
            ProcessingModal?.UpdateState(value);
        }
    }

    protected IEnumerable<SearchValues> SearchValuesSecurityTypes { get; set; } = [];

    /// <summary>
    /// The chosen data points, ending with one blank row whose search box adds another. Null
    /// until a security type is chosen.
    /// </summary>
    public List<AvailableDataPoint>? SmfaConfigurationDataPoints { get; set; }

    private List<AvailableDataPoint> AvailableDataPoints { get; set; } = [];

    private SearchValues? _selectedSecurityType;
    public SearchValues? SelectedSecurityType
    {
        get => _selectedSecurityType;
        set
        {
            // Choosing a type reloads its data points; unsaved changes of the previous type are
            // dropped.
            _selectedSecurityType = value;
            _ = RefreshData();
        }
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Processing = true;
            try
            {
                SearchValuesSecurityTypes = await SearchValuesService.Get(SearchType.SecurityType, null, null, 0, true);
            }
            catch (Exception e)
            {
                Logger.LogWarning(e, "SmfaConfigurationDataPointAdminBase.OnAfterRenderAsync failed to load the security types.");
            }
            Processing = false;
            StateHasChanged();
        }
    }

    public async Task RefreshData()
    {
        if (SelectedSecurityType == null) { return; }
        Processing = true;
        var response = await SmfaConfigurationDataPointService.ReadMany(SelectedSecurityType.IdMatch);
        AvailableDataPoints = response.AvailableDataPoints ?? [];
        // Selected names are shown through their available data point; a name no longer available
        // is still listed, under its own name, so it can be deleted.
        SmfaConfigurationDataPoints = (response.SelectedDataPoints ?? [])
            .Select(name => AvailableDataPoints.FirstOrDefault(adp => adp.DataPointName == name) ?? new AvailableDataPoint { DataPointName = name, DisplayName = name })
            .ToList();
        SmfaConfigurationDataPoints.Add(new AvailableDataPoint());
        Processing = false;
        StateHasChanged();
    }

    /// <summary>
    /// Searches the available data points not chosen yet by display name or data point name.
    /// </summary>
    public Task<IEnumerable<AvailableDataPoint>> SearchAvailableDataPoints(string searchText)
    {
        var chosen = (SmfaConfigurationDataPoints ?? []).Select(adp => adp.DataPointName).ToHashSet();
        return Task.FromResult(AvailableDataPoints
            .Where(adp => !chosen.Contains(adp.DataPointName))
            .Where(adp => (adp.DisplayName ?? string.Empty).Contains(searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)
                       || (adp.DataPointName ?? string.Empty).Contains(searchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase)));
    }

    /// <summary>
    /// Puts the pick in its row and keeps one blank row at the end for the next pick.
    /// </summary>
    public Task SelectedResultChanged(AvailableDataPointIndexed availableDataPointIndexed)
    {
        if (SmfaConfigurationDataPoints == null || availableDataPointIndexed?.AvailableDataPoint == null
            || availableDataPointIndexed.Index < 0 || availableDataPointIndexed.Index >= SmfaConfigurationDataPoints.Count)
        {
            return Task.CompletedTask;
        }
        SmfaConfigurationDataPoints[availableDataPointIndexed.Index] = availableDataPointIndexed.AvailableDataPoint;
        if (!SmfaConfigurationDataPoints.Any(adp => string.IsNullOrWhiteSpace(adp.DataPointName)))
        {
            SmfaConfigurationDataPoints.Add(new AvailableDataPoint());
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Only changes the local list; nothing is stored until SaveSmfaConfigurationDataPoints.
    /// </summary>
    public void DeleteSmfaConfigurationDataPoint(AvailableDataPoint availableDataPoint)
    {
        SmfaConfigurationDataPoints?.Remove(availableDataPoint);
    }

    public async Task SaveSmfaConfigurationDataPoints(MouseEventArgs eventArgs)
    {
        if (SelectedSecurityType == null || SmfaConfigurationDataPoints == null) { return; }
        Processing = true;
        var dataPointNames = SmfaConfigurationDataPoints
            .Where(adp => !string.IsNullOrWhiteSpace(adp.DataPointName))
            .Select(adp => adp.DataPointName)
            .ToList();
        await SmfaConfigurationDataPointService.UpdateMany(SelectedSecurityType.IdMatch, dataPointNames);
        await RefreshData();
    }
}
