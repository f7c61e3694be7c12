/*
 * Runs the admin screen for recommendation reasons and tenant settings. On first render it loads
 * the reasons with two allow flags, the security type search values and the tenant editable
 * settings, then wraps each setting in an EditableSettingModel and picks out the
 * compliance-checks-mandatory one. The click handlers edit a reason's text, open its security
 * panel, toggle reason-to-security-type mappings, or create and delete reasons. Create and delete
 * then call RefreshData, which reloads the reasons and empties EditedRecommendationReasons.
 * ComplianceChecksMandatoryChanged writes every wrapper's values back into its setting and saves
 * the whole list. The Processing flag drives the cascaded ProcessingModal during the first load.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PC.Blazor.Shared.Authorization;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

public class RecommendationReasonsAdminBase : ErrorBoundaryBaseComponent
{
    [Inject] private ILogger<RecommendationReasonsAdminBase> Logger { get; set; } = default!;
    [Inject] public IRecommendationReasonsService RecommendationReasonsService { get; set; } = default!;
    [Inject] public ISearchValuesService SearchValuesService { get; set; } = default!;
    [Inject] public ITenantSettingsService TenantSettingsService { get; set; } = default!;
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

    public bool AllowRecommendations { get; set; }
    public bool AllowDisclosures { get; set; }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Processing = true;
            try
            {
                (AllowRecommendations, AllowDisclosures, RecommendationReasons) = await RecommendationReasonsService.GetRecommendationReasons();
                EditedRecommendationReasons = [];

                SecurityTypeSearchValues = await SearchValuesService.Get(SearchType.SecurityType, null, null, 0, false);

                var editableSettings = await TenantSettingsService.Get();
                // The effective value is EditedValue when present, else DefaultValue, and
                // useDefault records which one applied. boolValue is set only for Boolean settings
                // and compares the text without regard to case, so a default of "True" gives true.
                // intValue is parsed only for Int32 settings and falls back to 0 when parsing
                // fails, so "abc" gives 0. For an edited setting marked HideSettingValue, strValue
                // starts empty, so the stored value is not put on screen.
                EditableSettings = [.. editableSettings.Select(es => new EditableSettingModel
                {
                    editableSetting = es,
                    useDefault = es.EditedValue == null,
                    boolValue = es.SettingValueType == nameof(Boolean) && (es.EditedValue == null ? es.DefaultValue : es.EditedValue).ToLower() == true.ToString().ToLower(),
                    intValue = es.SettingValueType == nameof(Int32) && Int32.TryParse(es.EditedValue == null ? es.DefaultValue : es.EditedValue, out var testInt) ? testInt : default,
                    strValue = es.EditedValue == null ? es.DefaultValue : es.HideSettingValue ? string.Empty : es.EditedValue
                })];

                // First throws when no setting matches; the catch below logs that, and
                // SettingComplianceChecksMandatory keeps the empty instance it was created with.
                SettingComplianceChecksMandatory = EditableSettings.Where(es => es.editableSetting.SettingCategory == nameof(EditableSettingCategory.PeerCompareSettings) &&
                                                     es.editableSetting.SettingName == nameof(EditableSettingName.ComplianceChecksMandatory)).First();
            }
            catch (Exception e)
            {
                Logger.LogWarning(e, "RecommendationReasonsAdminBase.OnInitializedAsync failed to initialize RecommendationReasons Admin Component.");
            }
            // Runs after a failure as well, so the page shows whatever had loaded before the
            // exception.
            StateHasChanged();
            Processing = false;
        }
    }

    /// <summary>
    /// Neither sets Processing nor renders; its callers call StateHasChanged afterwards.
    /// </summary>
    public async Task RefreshData()
    {
        try
        {
            (AllowRecommendations, AllowDisclosures, RecommendationReasons) = await RecommendationReasonsService.GetRecommendationReasons();
            EditedRecommendationReasons = [];
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "RecommendationReasonsAdminBase.RefreshData failed to fetch latest Recommendation Reasons from DB.");
        }
    }

    /// <summary>
    /// Works as a two-step toggle. While a reason is not being edited, a click switches the
    /// matching entry in EditedRecommendationReasons to the Update button text key and marks it as
    /// being edited. The next click copies its text onto the RecommendationReason with the same Id,
    /// saves that reason, and empties the edit list.
    /// </summary>
    public async void RecommendationReasonEditClicked(RecommendationReasonAdminViewModel editedRecommnedationReason)
    {
        try
        {
            if (editedRecommnedationReason.IsNotBeingEdited)
            {
                EditedRecommendationReasons.Where(x => x.Id == editedRecommnedationReason.Id).First().EditButtonText = "REASONS_BTN_Update";
                EditedRecommendationReasons.Where(x => x.Id == editedRecommnedationReason.Id).First().IsNotBeingEdited = false;
            }
            else
            {
                var dbRecommnedationReason = RecommendationReasons.Where(x => x.Id == editedRecommnedationReason.Id).First();
                dbRecommnedationReason.ReasonText = editedRecommnedationReason.ReasonText;
                await RecommendationReasonsService.UpdateRecommendationReason(dbRecommnedationReason);
                EditedRecommendationReasons = [];
                StateHasChanged();
            }
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "RecommendationReasonsAdminBase.RecommendationReasonEditClicked failed to update Recommendation Reason Text.");
        }
    }

    /// <summary>
    /// Fetches the mappings from the service on every click. It renders only when the panel was
    /// hidden, and shows it at that point.
    /// </summary>
    public async void RecommendationReasonEditSecuritiesClicked(RecommendationReasonAdminViewModel editedRecommnedationReason)
    {
        try
        {
            var editedRecommendationReason = EditedRecommendationReasons.Where(x => x.Id == editedRecommnedationReason.Id).First();
            var recommendationReasonSecurityMappings = await RecommendationReasonsService.GetRecommendationReasonSecurityMappings(editedRecommnedationReason.Id);
            editedRecommendationReason.SecurityMappings = recommendationReasonSecurityMappings;
            if (editedRecommnedationReason.hideSecuritiesPanel == true)
            {
                EditedRecommendationReasons.Where(x => x.Id == editedRecommnedationReason.Id).First().hideSecuritiesPanel = false;
                StateHasChanged();
            }
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "RecommendationReasonsAdminBase.RecommendationReasonEditSecuritiesClicked failed to fetch Recommendation Reason security mappings.");
        }
    }

    /// <summary>
    /// wasChecked is the box's state before the click. False creates the mapping in the service and
    /// adds it to the local list. True removes it in the service and deletes every local entry with
    /// that security type.
    /// </summary>
    public async void RecommendationReasonSecurityMappingChanged(bool wasChecked, int recommendationReasonId, int securityTypeId)
    {
        try
        {
            var securityMappings = EditedRecommendationReasons.Where(x => x.Id == recommendationReasonId).First().SecurityMappings;
            if (wasChecked == false)
            {
                await RecommendationReasonsService.CreateRecommendationReasonSecurityMapping(recommendationReasonId, securityTypeId);
                securityMappings.Add(new RecommendationReasonSecurityMapping { RecommendationReasonId = recommendationReasonId, SecurityTypeId = securityTypeId });
            }
            else
            {
                await RecommendationReasonsService.RemoveRecommendationReasonSecurityMapping(recommendationReasonId, securityTypeId);
                securityMappings.RemoveAll(x => x.SecurityTypeId == securityTypeId);
            }
            // The local list follows the change, so the next click on the same box does the
            // opposite.
            StateHasChanged();
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "RecommendationReasonsAdminBase.RecommendationReasonSecurityMappingChanged failed to update a Recommendation Reason Security Mapping.");
        }
    }

    /// <summary>
    /// Only hides the panel. The loaded mappings stay on the entry.
    /// </summary>
    public void RecommendationReasonEditSecuritiesClose(RecommendationReasonAdminViewModel editedRecommnedationReason)
    {
        EditedRecommendationReasons.Where(x => x.Id == editedRecommnedationReason.Id).First().hideSecuritiesPanel = true;
        StateHasChanged();
    }

    /// <summary>
    /// The new reason's text is the string that Loc returns for the REASONS_SENTENCE_Update key.
    /// </summary>
    public async void CreateNewRecommendationReason()
    {
        try
        {
            await RecommendationReasonsService.CreateRecommendationReason(Loc["REASONS_SENTENCE_Update"]);
            await RefreshData();
            StateHasChanged();
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "RecommendationReasonsAdminBase.CreateNewRecommendationReason failed to create a new Recommendation Reason record.");
        }
    }

    /// <summary>
    /// Deletes by Id and then reloads, so the list comes back from the service instead of being
    /// trimmed locally.
    /// </summary>
    public async void DeleteRecommendationReason(RecommendationReasonAdminViewModel removedRecommnedationReason)
    {
        try
        {
            await RecommendationReasonsService.DeleteRecommendationReason(removedRecommnedationReason.Id);
            await RefreshData();
            StateHasChanged();
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "RecommendationReasonsAdminBase.DeleteRecommendationReason failed to delete a Recommendation Reason record.");
        }
    }

    public List<RecommendationReason> RecommendationReasons { get; set; } = [];
    public List<RecommendationReasonAdminViewModel> EditedRecommendationReasons { get; set; } = [];
    public List<SearchValues> SecurityTypeSearchValues { get; set; } = [];

    public EditableSettingModel SettingComplianceChecksMandatory { get; set; } = new EditableSettingModel();
    public List<EditableSettingModel> EditableSettings { get; set; } = [];

    /// <summary>
    /// useDefault is cleared first, so the loop below stores the compliance setting's own value
    /// rather than resetting it to null.
    /// </summary>
    public async void ComplianceChecksMandatoryChanged()
    {
        SettingComplianceChecksMandatory.useDefault = false;
        try
        {
            // Every wrapper is written back, not just the one that changed. A wrapper still on its
            // default gets null, a Boolean gets "True" or "False", and an Int32 gets its decimal
            // text.
            foreach (var es in EditableSettings)
            {
                if (es.useDefault)
                {
                    es.editableSetting.EditedValue = null;
                }
                else if (es.editableSetting.SettingValueType == nameof(Boolean))
                {
                    es.editableSetting.EditedValue = es.boolValue.ToString();
                }
                else if (es.editableSetting.SettingValueType == nameof(Int32))
                {
                    es.editableSetting.EditedValue = es.intValue.ToString();
                }
                else if (!es.editableSetting.HideSettingValue || !string.IsNullOrWhiteSpace(es.strValue))
                {
                    es.editableSetting.EditedValue = es.strValue;
                }
            }
            await TenantSettingsService.Save(EditableSettings.Select(es => es.editableSetting).ToList());
        }
        catch (Exception e)
        {
            Logger.LogWarning(e, "TenantSettingsAdminBase.SaveTenantSettings failed to save.");
        }
    }
}

/// <summary>
/// Holds the editing and panel state for one reason. EditButtonText holds a text key, starting at
/// the Edit key and switching to the Update key while the reason is being edited.
/// hideSecuritiesPanel starts true, so the panel stays closed until the first open.
/// </summary>
public class RecommendationReasonAdminViewModel
{
    public int Id { get; set; }
    public string ReasonText { get; set; } = string.Empty;
    public bool IsNotBeingEdited { get; set; }
    public string EditButtonText { get; set; } = "REASONS_BTN_Edit";
    public bool hideEventsPanel { get; set; } = true;
    public bool hideSecuritiesPanel { get; set; } = true;
    public List<RecommendationReasonSecurityMapping> SecurityMappings { get; set; } = [];
}
