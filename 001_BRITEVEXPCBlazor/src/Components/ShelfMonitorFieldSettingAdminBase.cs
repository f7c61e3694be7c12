using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// Admin screen that picks a security type and edits its shelf monitor column settings, which
/// apply to all customers.
/// </summary>
public class ShelfMonitorFieldSettingAdminBase : ErrorBoundaryBaseComponent
{
    [Inject] private ILogger<ShelfMonitorFieldSettingAdminBase> Logger { get; set; } = default!;
    [Inject] public IShelfMonitorFieldSettingService ShelfMonitorFieldSettingService { get; set; } = default!;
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

    /// <summary>
    /// The languages a column setting can be for: Item1 is the stored value, Item2 the text shown.
    /// </summary>
    public IEnumerable<(string, string)> Languages { get; } = [("en-CA", "en-CA"), ("en-US", "en-US"), ("fr-CA", "fr-CA")];

    public List<ShelfMonitorFieldSetting> ShelfMonitorFieldSettings { get; set; } = [];
    protected IEnumerable<SearchValues> SearchValuesSecurityTypes { get; set; } = [];

    private SearchValues? _selectedSecurityType;
    public SearchValues? SelectedSecurityType
    {
        get => _selectedSecurityType;
        set
        {
            // Choosing a type reloads its rows; unsaved edits of the previous type are dropped.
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
                SearchValuesSecurityTypes = await SearchValuesService.Get(SearchType.SecurityType, null, null, 0, false);
            }
            catch (Exception e)
            {
                Logger.LogWarning(e, "ShelfMonitorFieldSettingAdminBase.OnAfterRenderAsync failed to load the security types.");
            }
            Processing = false;
            StateHasChanged();
        }
    }

    public async Task RefreshData()
    {
        if (SelectedSecurityType == null) { return; }
        Processing = true;
        ShelfMonitorFieldSettings = await ShelfMonitorFieldSettingService.GetMany(SelectedSecurityType.IdMatch) ?? [];
        Processing = false;
        StateHasChanged();
    }

    /// <summary>
    /// Only changes the local list; nothing is stored until SaveShelfMonitorFieldSettings.
    /// </summary>
    public void DeleteShelfMonitorFieldSetting(ShelfMonitorFieldSetting shelfMonitorFieldSetting)
    {
        _ = ShelfMonitorFieldSettings.Remove(shelfMonitorFieldSetting);
    }

    /// <summary>
    /// A new row starts with the values its selects show, so saving it untouched stores those.
    /// </summary>
    public void AddShelfMonitorFieldSetting()
    {
        ShelfMonitorFieldSettings.Add(new ShelfMonitorFieldSetting
        {
            SecurityTypeId = SelectedSecurityType?.IdMatch ?? 0,
            Language = Languages.First().Item1,
            ShelfMonitorFieldType = ShelfMonitorFieldType.Identifier,
            ColumnAlignment = ShelfMonitorColumnAlignment.left
        });
    }

    public async Task SaveShelfMonitorFieldSettings()
    {
        if (SelectedSecurityType == null) { return; }
        Processing = true;
        await ShelfMonitorFieldSettingService.Save(SelectedSecurityType.IdMatch, ShelfMonitorFieldSettings);
        await RefreshData();
    }
}
