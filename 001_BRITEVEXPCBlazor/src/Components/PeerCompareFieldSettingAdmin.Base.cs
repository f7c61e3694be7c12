using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PC.Blazor.Shared.Authorization;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// Admin screen that picks a security type, loads its comparison field settings and edits which
/// client security groups apply to it.
/// </summary>
public class PeerCompareFieldSettingAdminBase : ErrorBoundaryBaseComponent
{
    [CascadingParameter] public Task<AuthenticationState> AuthenticationStateTask { get; set; } = null!;
    [Inject] private IAuthorizationService AuthorizationService { get; set; } = default!;
    [Inject] private ILogger<PeerCompareFieldSettingAdminBase> Logger { get; set; } = default!;
    [Inject] public IPeerCompareFieldSettingService PeerCompareFieldSettingService { get; set; } = default!;
    [Inject] public ISearchValuesService SearchValuesService { get; set; } = default!;
    [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }
    [CascadingParameter] public UserNotificationComponent? UserNotification { get; set; }

    /// <summary>
    /// Each instance of this component keeps its own flag; the setter skips the modal
    /// update when the value is unchanged.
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

    public List<PeerCompareFieldSetting> PeerCompareFieldSettings { get; set; } = [];
    private SearchValues? _selectedSecurityType;
    protected IEnumerable<SearchValues> SearchValuesSecurityTypes { get; set; } = [];
    public SearchValues? SelectedSecurityType
    {
        get => _selectedSecurityType;
        set
        {
            // Setting the type starts a reload without awaiting it, so the settings list fills in
            // after the setter returns.
            _selectedSecurityType = value;
            RefreshSecurityType();
        }
    }

    [Inject] public IPeerCompareClientSecurityGroupService PeerCompareClientSecurityGroupService { get; set; } = default!;

    public async Task<IEnumerable<SearchValues>> SearchSecurityTypes(string searchText)
    {
        // Completes synchronously; the filter runs over the list loaded in Initialize, and an
        // empty search text matches every entry.
        await Task.Delay(0);
        return SearchValuesSecurityTypes.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

    public List<PeerCompareClientSecurityGroup>? AllClientSecurityGroups { get; set; }
    public SecurityCheckList? SecurityCheckList { get; set; }

    [Inject] public IJSRuntime JSRuntime { get; set; } = default!;

    /// <summary>
    /// Loading waits for the first render so the cascaded processing modal already exists when
    /// Processing is set.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Processing = true;
            await Initialize();
        }
    }

    private async Task Initialize()
    {
        SearchValuesSecurityTypes = await SearchValuesService.Get(SearchType.SecurityType, null, null, 0, true);
        AllClientSecurityGroups = await PeerCompareClientSecurityGroupService.GetMany();
        Processing = false;
        StateHasChanged();
    }

    public async Task RefreshData()
    {
        Processing = true;
        var securityType = SelectedSecurityType;
        try
        {
            if (securityType != null)
            {
                var peerCompareFieldSettings = await PeerCompareFieldSettingService.GetMany(securityType.IdMatch);
                // A type chosen since has started its own load, which fills the list and closes
                // the modal, so this earlier answer is dropped.
                if (securityType != SelectedSecurityType)
                {
                    return;
                }
                PeerCompareFieldSettings = peerCompareFieldSettings;
                // The checklist is rebuilt from the groups and types loaded at initialization, not
                // fetched again here.
                SecurityCheckList = new SecurityCheckList(securityType, AllClientSecurityGroups, SearchValuesSecurityTypes);
                StateHasChanged();
            }
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "PeerCompareFieldSettingAdminBase.RefreshData failed to refresh PeerCompareFieldSettings.");
        }
        // Reached on both success and failure of the latest load, so the modal closes; a null
        // security type only toggles it.
        Processing = false;
    }

    public void RefreshSecurityType()
    {
        // Fire-and-forget: RefreshData logs its own errors, so nothing is lost by discarding the
        // task.
        _ = RefreshData();
    }


    /// <summary>
    /// Only changes the local list; nothing is persisted until SavePeerCompareFieldSettings.
    /// </summary>
    public void DeletePeerCompareFieldSetting(PeerCompareFieldSetting peerCompareFieldSetting)
    {
        _ = PeerCompareFieldSettings.Remove(peerCompareFieldSetting);
    }

    public void AddPeerCompareFieldSetting()
    {
        // The field type starts at Match, the first type the select offers; the enum has no 0.
        PeerCompareFieldSettings.Add(new PeerCompareFieldSetting { PeerCompareFieldType = PeerCompareFieldType.Match });
    }

    private static readonly string _ModuleName = "Components/PeerCompareFieldSettingAdminComponent.razor.js";

    public async Task SavePeerCompareFieldSettings(MouseEventArgs eventArgs)
    {
        // Without a selected type there is no id to save under, so the call does nothing.
        if (SelectedSecurityType == null) { return; }
        Processing = true;
        var saved = false;
        try
        {
            saved = await PeerCompareFieldSettingService.Save(SelectedSecurityType.IdMatch, PeerCompareFieldSettings);
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "PeerCompareFieldSettingAdminBase.SavePeerCompareFieldSettings failed to save.");
        }
        // A failed save keeps the user's edits on screen and says so. A saved list is reloaded
        // from the service, which also clears Processing.
        if (!saved)
        {
            UserNotification?.Notify(UserNotificationType.Error);
            Processing = false;
            return;
        }
        await RefreshData();
    }

    /// <summary>
    /// Returns its task, so the caller observes exceptions from Initialize; a failed save keeps
    /// the changes on screen and says so.
    /// </summary>
    public async Task SaveCheckList()
    {
        var selectedPeerCompareClientSecurityGroup = AllClientSecurityGroups?.FirstOrDefault(acsg => acsg.PrimarySecurityTypeId == _selectedSecurityType!.Id);
        // When no group has this type as primary, a new group is created and saved instead.
        selectedPeerCompareClientSecurityGroup ??= new PeerCompareClientSecurityGroup();
        _ = JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "CollapseById", "searchCriteria");

        if (SecurityCheckList!.UpdatePeerCompareSecurityGroup(_selectedSecurityType!, selectedPeerCompareClientSecurityGroup))
        {
            if (!await PeerCompareClientSecurityGroupService.Save(selectedPeerCompareClientSecurityGroup))
            {
                UserNotification?.Notify(UserNotificationType.Error);
                return;
            }
            // The selection and lists are cleared once the group is saved so the form resets;
            // Initialize then reloads all groups.
            SelectedSecurityType = null;
            PeerCompareFieldSettings = [];
            SecurityCheckList.Clear();
            StateHasChanged();
            await Initialize();
            StateHasChanged();
        }
    }
}
