/*
 * Supports a configuration admin page in two ways. When the page initializes, it starts a request
 * for the admin options and opens the Manage Shelf tab. When the options arrive, they fill in the
 * configuration name and the shelf-monitor flag, and the page re-renders. Each OnToggle handler
 * sets VisiblePanelAdmin to one panel. It also rewrites every tab CSS class, so the chosen tab
 * gets "tab-selected" and every other tab gets "tab-available". The options request and the
 * toggles write separate properties, so neither depends on the other finishing first.
 */
using Microsoft.AspNetCore.Components;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Pages;

public class ConfigAdminBase : PageBase
{
    /// <summary>
    /// Injected properties are filled in by the component framework before OnInitialized runs,
    /// which is why they carry default! instead of null checks.
    /// </summary>
    [Inject]
    private ILogger<ConfigAdminBase> Logger { get; set; } = default!;

    [Inject]
    private ICustomerConfigurationService CustomerConfigurationService { get; set; } = default!;

    /// <summary>
    /// Stays empty until the admin options response arrives, and may then become null because the
    /// response value is assigned as is.
    /// </summary>
    public string? ConfigurationName { get; set; } = string.Empty;
    public string Progress { get; set; } = string.Empty;
    /// <summary>
    /// DateTime.Today is midnight in local time and converts implicitly to a DateTimeOffset
    /// carrying the local offset.
    /// </summary>
    public DateTimeOffset? InputShelfDate { get; set; } = DateTime.Today;
    public string InputShelfName { get; set; } = string.Empty;
    /// <summary>
    /// The property has the same name as its enum type, and inside this class expressions like
    /// VisiblePanelAdmin.ManageShelf still resolve to enum members. It holds the enum's default
    /// value only until OnInitialized calls OnToggleManageShelf.
    /// </summary>
    public VisiblePanelAdmin VisiblePanelAdmin { get; set; }
    public string ManageShelfTabClass { get; set; } = string.Empty;
    public string RecommendationReasonsTabClass { get; set; } = string.Empty;
    public string TenantSettingsTabClass { get; set; } = string.Empty;
    public string ContactTabClass { get; set; } = string.Empty;
    public string PeerCompareFieldSettingTabClass { get; set; } = string.Empty;
    public string ShelfMonitorFieldSettingTabClass { get; set; } = string.Empty;
    public string AdvisorNoteTabClass { get; set; } = string.Empty;
    public string UberAdminTabClass { get; set; } = string.Empty;
    public string UploadLogoTabClass { get; set; } = string.Empty;
    public string SmfaConfigurationDataPointAdminClass { get; set; } = string.Empty;

    /// <summary>
    /// Copied from the admin options response, so it reads false until that response has been
    /// applied.
    /// </summary>
    public bool ShelfMonitorForAdvisors { get; set; }

    /// <summary>
    /// The returned Task is not awaited, so OnToggleManageShelf runs and the first render can
    /// happen before the configuration name is known.
    /// </summary>
    protected override void OnInitialized()
    {
        GetConfigurationName();
        OnToggleManageShelf();
    }

    /// <summary>
    /// Get this configuration's name
    /// </summary>
    /// <returns></returns>
    private async Task GetConfigurationName()
    {
        // The awaited call is where OnInitialized regains control and carries on; everything after
        // it runs once the response arrives.
        var response = await CustomerConfigurationService.GetAdminOptions();
        this.ConfigurationName = response.ConfigurationName;
        this.ShelfMonitorForAdvisors = response.ShelfMonitorForAdvisors;
        // This code runs after OnInitialized has already returned, so the framework does not
        // re-render on its own. Without this call the name and flag would show only after some
        // other event caused a render.
        StateHasChanged();
    }

    /// <summary>
    /// All ten toggle handlers share this pattern: one panel value, one class set to
    /// "tab-selected", and every other class set to "tab-available". A new tab needs a line in
    /// every handler, or a previously selected tab can stay highlighted.
    /// </summary>
    public void OnToggleManageShelf()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.ManageShelf;
        ManageShelfTabClass = "tab-selected";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleRecommendationReasons()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.RecommendationReasons;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-selected";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleTenantSettings()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.TenantSettings;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-selected";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleUploadLogo()
    {
        // The panel value for this handler is UploadConfigurationLogo.
        VisiblePanelAdmin = VisiblePanelAdmin.UploadConfigurationLogo;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-selected";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleContact()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.Contact;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-selected";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }
    public void OnTogglePeerCompareFieldSetting()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.PeerCompareFieldSetting;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-selected";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleShelfMonitorFieldSetting()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.ShelfMonitorFieldSetting;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-selected";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleAdvisorNote()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.AdvisorNote;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-selected";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    public void OnToggleUberAdmin()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.UberAdmin;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-selected";
        SmfaConfigurationDataPointAdminClass = "tab-available";
    }

    /// <summary>
    /// SmfaConfigurationDataPointAdminClass has no TabClass suffix but is handled exactly like the
    /// other tab classes.
    /// </summary>
    public void OnToggleSmfaConfigurationDataPointAdmin()
    {
        VisiblePanelAdmin = VisiblePanelAdmin.SmfaConfigurationDataPointAdmin;
        ManageShelfTabClass = "tab-available";
        RecommendationReasonsTabClass = "tab-available";
        TenantSettingsTabClass = "tab-available";
        UploadLogoTabClass = "tab-available";
        ContactTabClass = "tab-available";
        PeerCompareFieldSettingTabClass = "tab-available";
        ShelfMonitorFieldSettingTabClass = "tab-available";
        AdvisorNoteTabClass = "tab-available";
        UberAdminTabClass = "tab-available";
        SmfaConfigurationDataPointAdminClass = "tab-selected";
    }
}
