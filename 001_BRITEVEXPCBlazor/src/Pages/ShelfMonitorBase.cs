using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Pages;

/// <summary>
/// Base used for Shelf Monitor
/// </summary>
public class ShelfMonitorBase: PageBase
{
    #region properties
    
	[CascadingParameter]
	public Task<AuthenticationState>? AuthenticationStateTask { get; set; }
    [Inject]
    public NavigationManager? NavManager { get; set; }
    [Inject]
    public ILogger<ShelfMonitorBase>? Logger { get; set; }
    [Inject]
    public IShelfMonitorSearchSetService? ShelfMonitorSearchSetService { get; set; }
    [Inject]
    public ISearchValuesService? SearchValuesService { get; set; }
    [Inject]
    public IShelfMonitorSetService? ShelfMonitorSetService { get; set; }
    [Inject]
    public IJSRuntime? JSRuntime { get; set; }

    /// <summary>
    /// UI is set up on YTD data for this date, which is required by date picker anyway
    /// This is cutover date when the data is available
    /// </summary>
    private static readonly DateTime CutoffDate = DateTime.Parse("2020-06-01");
    
    /// <summary>
    /// Min date for date picker
    /// </summary>
    public DateTimeOffset? MinDate { get; set; } = CutoffDate;

    /// <summary>
    /// Max date for date picker
    /// </summary>
    public DateTimeOffset? MaxDate { get; set; } = DateTime.Today;

    /// <summary>
    /// Start date for Shelf Monitor
    /// </summary>
    public DateTimeOffset? StartDate
    {
        get => _StartDate;
        set
        {
            // A null from the picker is ignored and the last date is kept. Because the backing is
            // non-nullable, the getter never returns null. It starts on January 1 of this year.
            if (value.HasValue)
            {
                _StartDate = value.Value;
            }
        }
    }

    /// <summary>
    /// Backing for StartDate
    /// </summary>
    private DateTimeOffset _StartDate = new DateTime(DateTime.Today.Year, 1, 1);
    
    /// <summary>
    /// End date for Shelf Monitor
    /// </summary>
    public DateTimeOffset? EndDate
    {
        get => _EndDate;
        set
        {
            // A null is ignored, as for StartDate, so EndDate.Value cannot throw.
            if (value.HasValue)
            {
                _EndDate = value.Value;
            }
        }
    }

    /// <summary>
    /// Backing for EndDate
    /// </summary>
    private DateTimeOffset _EndDate = DateTime.Today;

    /// <summary>
    /// Set to toggle when results are refreshed
    /// </summary>
    public bool RefreshTrigger { get; set; }

    /// <summary>
    /// We want to inform user about background processing, mostly API calls.
    /// This is set by layout and it displays 'busy' bar on top
    /// </summary>
	[CascadingParameter]
    public ProcessingModalComponent? ProcessingModal { get; set; }

    /// <summary>
    /// User notifications piped from nested from DownloadComponent perhaps
    /// </summary>
    [CascadingParameter]
    public UserNotificationComponent? UserNotification { get; set; }

    /// <summary>
    /// Processing state
    /// </summary>
    public bool Processing
    {
        get => _Processing;
        set
        {
            // Repeated assignments of the same value do not re-notify the busy modal.
            if (_Processing == value)
            {
                return;
            }

            _Processing = value;
            ProcessingModal?.UpdateState(value);
        }
    }

    /// <summary>
    /// Backing for Processing
    /// </summary>
    private bool _Processing;

    /// <summary>
    /// Counts the search set lookups, so that only the latest one's answer is used
    /// </summary>
    private int _shelfMonitorSearchSetRequest;

    /// <summary>
    /// User should not be able to click on download if disabled
    /// </summary>
    public bool DownloadDisabled { get; set; } = true;

    /// <summary>
    /// Tooltip for download
    /// </summary>
	public string DownloadTitle { get; set; }

    /// <summary>
    /// Notes if the download currently in progress
    /// </summary>
	protected bool DownloadInProgress { get; set; }

	/// <summary>
	/// Need to cancel if the use bails out
	/// </summary>
	private CancellationTokenSource GenerateExcelReportTokenSource;

    /// <summary>
    /// Facilitates downloading reports
    /// </summary>
    protected DownloadComponent? DownloadComponent { get; set; }

    /// <summary>
    /// Which panel to display
    /// </summary>
    public VisiblePanel VisiblePanel { get; set; } = VisiblePanel.None;

    /// <summary>
    /// Highlight when this tab is current
    /// </summary>
    public string SummaryTabClass { get; set; }

    /// <summary>
    /// Highlight when this tab is current
    /// </summary>
	public string ChangesTabClass { get; set; }

	/// <summary>
	/// Highlight when this tab is current
	/// </summary>
	public string AdditionsTabClass { get; set; }

	/// <summary>
	/// Highlight when this tab is current
	/// </summary>
	public string DeletionsTabClass { get; set; }


	#region materiality

	/// <summary>
	/// Not really useful; but there in case we need to reset materiality to something
	/// </summary>
	private const int _materialityMin = 1;

	/// <summary>
	/// Not really useful; but there in case we need to reset materiality to something
	/// </summary>
	private const int _materialityMax = 100;

	/// <summary>
	/// Materiality
	/// </summary>
	public int MaterialityFrom
	{
		get => _materialityFrom;
		set
		{
			// A value is accepted only if it differs from the current one, is not above
			// MaterialityTo and lies in 1..100; anything else is silently dropped. The range
			// starts at 1..100.
			if ((_materialityFrom != value) && (value <= _materialityTo) && (value >= _materialityMin) && (value <= _materialityMax))
			{
				_materialityFrom = value;
				NoteChangeLoc("SM_LBL_Materiality");
			}
		}
	}

	/// <summary>
	/// Backing for MaterialityFrom
	/// </summary>
	private int _materialityFrom = _materialityMin;

	/// <summary>
	/// Materiality
	/// </summary>
	public int MaterialityTo
	{
		get => _materialityTo;
		set
		{
			// A value is accepted only if it differs, is not below MaterialityFrom and lies in
			// 1..100. To narrow the range from 1..100 to 80..90, set To before From. Setting
			// From=80 first works too, but From=95 followed by To=90 drops the To value.
			if ((_materialityTo != value) && (value >= _materialityFrom) && (value >= _materialityMin) && (value <= _materialityMax))
			{
				_materialityTo = value;
				NoteChangeLoc("SM_LBL_Materiality");
			}
		}
	}

	/// <summary>
	/// Backing for MaterialityTo
	/// </summary>
	private int _materialityTo = _materialityMax;
	#endregion materiality

	#region SecurityType

	/// <summary>
	/// Used for autocomplete Security Type values
	/// </summary>
	protected IEnumerable<SearchValues>? SearchValuesSecurityTypes { get; set; }

	/// <summary>
	/// Security type set when autocomplete is selected
	/// </summary>
	public SearchValues? SelectedSecurityType
	{
		get => _selectedSecurityType;
		set
		{
			_selectedSecurityType = value;
			NoteChangeLoc("CP_LBL_SecurityType");
			RefreshShelfMonitorSearchSet();
		}
	}

	/// <summary>
	/// Backing for SelectedSecurityType
	/// </summary>
	private SearchValues? _selectedSecurityType;

	/// <summary>
	/// Used with SelectedSecurityType
	/// </summary>
	public ShelfMonitorSearchSet? ShelfMonitorSearchSet { get; set; }

    /// <summary>
    /// Used for autocomplete Security values
    /// </summary>
	public SearchValues? SelectedSecurity
	{
		get => _selectedSecurity;
		set
		{
			_selectedSecurity = value;
			NoteChangeLoc("CP_LBL_Security");
		}
	}

	/// <summary>
	/// Backing for SelectedSecurity
	/// </summary>
	private SearchValues? _selectedSecurity;
    #endregion securitytype

    #region fieldproperties

    /// <summary>
    /// Used for autocomplete Field values
    /// </summary>
	public SearchValues? SelectedField
    {
        get => _selectedField;
        set
        {
            _selectedField = value;
            NoteChangeLoc("SM_LBL_Field");
        }
    }

    /// <summary>
    /// Backing for SelectedField
    /// </summary>
    private SearchValues? _selectedField;
    #endregion market

    #region advisor

    /// <summary>
    /// Used for retrieving advical for email for SMFA reports. This is only used for super users 
    /// </summary>
	public string? AdvisorEmail { get; set; }

	#endregion advisoremail field

	#region alertlevels

	/// <summary>
	/// Used for autocomplete AlertLevel values
	/// </summary>
	public IEnumerable<SearchValues>? SearchValuesAlertLevels { get; set; }

	/// <summary>
	/// Used for autocomplete AlertLevel values
	/// </summary>
	public SearchValues? SelectedAlertLevel
	{
		get => _selectedAlertLevel;
		set
		{
			_selectedAlertLevel = value;
			NoteChangeLoc("SM_LBL_Experience");
			RefreshShelfMonitorSearchSet();
        }
	}

	/// <summary>
	/// Backing for SelectedAlertLevel
	/// </summary>
	private SearchValues? _selectedAlertLevel;

	/// <summary>
	/// Used to manage smfa alert properties
	/// </summary>
	protected SmfaAdvisorDataPointComponent? SmfaAdvisorDataPointComponent;


    /// <summary>
    /// True if smfa /preferences are applicable to the advisor
    /// </summary>
    protected bool ShowSmfaPreferences => SelectedAlertLevel?.IdMatch == ( (int)ShelfMonitorAlertLevel.SmfaAlert) && ShelfMonitorSearchSet?.SmfaUserPreferences == true;


    /// <summary>
    /// True if smma/alerting is applicable to the fund
    /// </summary>
    protected bool ShowAlertLevel => ShelfMonitorSearchSet?.SearchValuesAlertLevels?.Count > 1;
	#endregion alertlevels


	#region manufacturers

	/// <summary>
	/// Used for autocomplete Manufacturer values
	/// </summary>
	public SearchValues? SelectedManufacturer
    {
        get => _selectedManufacturer;
        set
        {
            if (value != _selectedManufacturer)
            {
                _selectedManufacturer = value;
                // A new company clears the chosen security when the security's SecondaryFilterText
                // differs from the company's SearchText. Clearing the company (null) keeps the
                // security.
                if ((value != null) && (SelectedSecurity?.SecondaryFilterText != value.SearchText))
                {
                    // This goes through the SelectedSecurity setter, so a second "what changed"
                    // notice is raised for the security.
                    SelectedSecurity = null;
                }

                NoteChangeLoc("CP_LBL_Company");
            }
        }
    }

    /// <summary>
    /// Backing for SelectedManufacturer
    /// </summary>
    private SearchValues? _selectedManufacturer;
    #endregion manufacturers
    public ShelfMonitorSet? ShelfMonitorSet { get; set; }
    #endregion properties

    #region actions

    /// <summary>
    /// Allow user to enter SM for Advisors preferences
    /// </summary>
    public async Task ShowSMaaPreferences()
    {
        if (_selectedSecurityType == null)
        {
            return;
        }
        // Only reached with a selected type, which is passed to the data point editor.
        await SmfaAdvisorDataPointComponent.EditDataPoints(_selectedSecurityType);
    }

    protected void SmfaDataPointsChanged()
    {
		NoteChangeLoc("SM_SENTENCE_SmfaDataPoint");
		// Data point preferences affect the search set, so it is reloaded along with the change
		// notice.
		RefreshShelfMonitorSearchSet();
	}

    /// <summary>
    /// Called when the range is selected
    /// </summary>
    public void OnRangeSelect()
    {
        // A negative span only warns. The dates are kept, and the change notice is not raised.
        var days = EndDate.Value - StartDate.Value;
        if (days.Days < 0)
        {
	        UserNotification.Notify(UserNotificationType.Warning, Loc["SM_SENTENCE_CorrectDateRange"], Loc["SM_TITLE_CorrectDateRange"]);
	        return;
        }

        var sStartDate = StartDate.Value.Date.ToShortDateString();
        var sEndDate = EndDate.Value.Date.ToShortDateString();
        NoteChange(Loc["SM_SENTENCE_DisplayDateRange", sStartDate, sEndDate]);
    }

    /// <summary>
    /// Keeps UI in sync
    /// </summary>
    public async Task RefreshResultsShowSummary()
    {
        // On success the summary tab is shown. On failure all panels are hidden.
        if (await RefreshResults())
        {
            OnToggleSummary();
        }
        else
        {
            VisiblePanel = VisiblePanel.None;
        }
    }

	/// <summary>
	/// Keeps UI in sync
	/// </summary>
	public async Task RefreshResultsShowChanges()
	{
		if (await RefreshResults())
		{
            OnToggleChanges();
		}
        else
        {
            VisiblePanel = VisiblePanel.None;
        }
	}

	/// <summary>
	/// Refresh values and trigger download button
	/// </summary>
	///  Returns true if success
	public async Task<bool> RefreshResults()
    {
        Logger.LogInformation("ShelfMonitorChangesBase.OnChange start: {@StartDate} - {@EndDate}", StartDate, EndDate);

        // A security type is required by the service call. Without one, nothing is fetched and
        // false is returned.
        if (_selectedSecurityType == null)
        {
            UserNotification.Notify(UserNotificationType.Warning, Loc["SM_SENTENCE_NoSecurityType"], Loc["SM_TITLE_NoSecurityType"]);
            return false;
        }

        string sStartDate = StartDate?.Date.ToShortDateString() ?? string.Empty;
        string sEndDate = EndDate?.Date.ToShortDateString() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(sStartDate) || string.IsNullOrWhiteSpace(sEndDate))
        {
            UserNotification.Notify(UserNotificationType.Warning, Loc["DateRange_Invalid"], "");
            return false;
        }

        UserNotification.Notify(UserNotificationType.InfoSticky, Loc["SM_SENTENCE_FetchingData", sStartDate, sEndDate], Loc["SM_TITLE_FetchingData"]);
        // Processing is set before the try and cleared on both the success and failure paths, so
        // the busy bar never stays up.
        Processing = true;
        // Panels are hidden while fetching so grids never show the previous result against new
        // filters.
        VisiblePanel = VisiblePanel.None;
        try
        {
            var shelfMonitorSet = await ShelfMonitorSetService.Get(
                _selectedSecurityType.IdMatch,
                StartDate!.Value.Date,
                EndDate!.Value.Date,
                MaterialityFrom,
                MaterialityTo,
                SelectedField?.IdMatch,
                SelectedSecurity?.IdMatch,
                SelectedManufacturer?.SearchText,
                (ShelfMonitorAlertLevel)SelectedAlertLevel.IdMatch,
                AdvisorEmail);
            ShelfMonitorSet = shelfMonitorSet; 
            UserNotification.Notify(UserNotificationType.Success, Loc["SM_SENTENCE_SuccessFetchingData", sStartDate, sEndDate], "");
        }
        catch
        {
            UserNotification.Notify(UserNotificationType.Error, Loc["SM_SENTENCE_DataError"], Loc["SM_TITLE_DataError"]);
            ShelfMonitorSet = null;
            Processing = false;
            return false;
        }
        Processing = false;
        // Flipping the flag changes its value on every refresh, so components bound to it see a
        // new parameter even when the data looks the same.
        RefreshTrigger = !RefreshTrigger;

        // when more than 150,000, the export to excel is turned off; 
        if (ShelfMonitorSet?.CountChangeRowsTotal < 150000)
        {
	        // A running download keeps the button disabled even when the new result is small
	        // enough.
	        DownloadDisabled = DownloadInProgress;

	        // only update download title if download process isn't running; 
	        // this is to avoid resetting it to default and losing the disabled tool tip when download button is idle; 
	        if (DownloadInProgress == false)
	        {
		        DownloadTitle = Loc["CP_BTN_TITLE_Download"];
	        }
        }
        else
        {
	        DownloadDisabled = true;

	        // only update download title if download process isn't running; 
	        // this is to avoid resetting it to default and losing the disabled tool tip when download button is idle; 
	        if (DownloadInProgress == false)
	        {
		        if (ShelfMonitorSet == null)
		        {
			        DownloadTitle = string.Empty;
		        }
		        else
		        {
			        DownloadTitle = Loc["SM_BTN_TITLE_DownloadTooLarge"];
		        }

	        }
        }

        return true;
    }

    /// <summary>
    /// Hide overview and toggle visibility for Summary grids
    /// </summary>
    public void OnToggleSummary()
    {
        VisiblePanel = VisiblePanel.Summary;
        SummaryTabClass = "tab-selected";
        ChangesTabClass = "tab-available";
        AdditionsTabClass = "tab-available";
        DeletionsTabClass = "tab-available";
    }

    /// <summary>
    /// Hide summary grid if visible and toggle visibility for Changes grid
    /// </summary>
    public void OnToggleChanges()
    {
	    VisiblePanel = VisiblePanel.Changes;
        SummaryTabClass = "tab-available";
        ChangesTabClass = "tab-selected";
        AdditionsTabClass = "tab-available";
        DeletionsTabClass = "tab-available";
    }

    /// <summary>
    /// Hide summary grid if visible and toggle visibility for Additions grid
    /// </summary>
    public void OnToggleAdditions()
    {
	    VisiblePanel = VisiblePanel.Additions;
        SummaryTabClass = "tab-available";
        ChangesTabClass = "tab-available";
        AdditionsTabClass = "tab-selected";
        DeletionsTabClass = "tab-available";
    }

    /// <summary>
    /// Hide summary grid if visible and toggle visibility for Deletions grid
    /// </summary>
    public void OnToggleDeletions()
    {
	    VisiblePanel = VisiblePanel.Deletions;
        SummaryTabClass = "tab-available";
        ChangesTabClass = "tab-available";
        AdditionsTabClass = "tab-available";
        DeletionsTabClass = "tab-selected";
    }
    #endregion action

    #region override

    /// <summary>
    /// Sets up first security type autocomplete text
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Processing = true;
            try
            {
                SearchValuesSecurityTypes = await SearchValuesService.Get(SearchType.ShelfMonitor, "");
                // Defaults to the first type whose text contains the localized mutual fund label,
                // and otherwise to the first type. It is null only when the list is empty. The
                // backing field is written directly to skip the setter's change notice and
                // search-set refresh.
                _selectedSecurityType = SearchValuesSecurityTypes.Where(sv => sv.SearchText.Contains(Loc["CP_SECTYPE_MutualFund"])).FirstOrDefault() ?? SearchValuesSecurityTypes.FirstOrDefault();

				// retrieve user claims to get the email address
				var authState = await AuthenticationStateTask;
				// The act_as_email claim is used if present, and otherwise an empty string is sent
				// to the services.
				AdvisorEmail = authState.User.Claims.Where(c => c.Type == "act_as_email").FirstOrDefault()?.Value ?? String.Empty;

				// now populate the other autopopulates based on default SerurityType
				if (_selectedSecurityType != null)
                {
                    // Alert level 0 is sent when none is selected yet. The server replies with the
                    // level it chose, and that is matched below.
                    var response = await ShelfMonitorSearchSetService.Get(_selectedSecurityType.IdMatch, (ShelfMonitorAlertLevel)(_selectedAlertLevel?.IdMatch ?? 0), AdvisorEmail);
                    ShelfMonitorSearchSet = response.ShelfMonitorSearchSet;

                    // Alert level texts arrive as resource keys and are localized here. The ids
                    // are kept for matching.
                    SearchValuesAlertLevels = ShelfMonitorSearchSet.SearchValuesAlertLevels.Select(sv => new SearchValues { IdMatch = sv.IdMatch, SearchText = Loc[sv.SearchText] });

					// match incoming alert level w/ the idmatch
					_selectedAlertLevel = SearchValuesAlertLevels.Where(sv => sv.IdMatch == (int)response.ShelfMonitorAlertLevel).First();
				}

                StateHasChanged();
            }
            catch
            {
                UserNotification.Notify(UserNotificationType.Error, Loc["SM_SENTENCE_ErrorLoadingAutoComplete"], "");
                // On any failure the lookups are left empty, so typeaheads return nothing instead
                // of stale values.
                ShelfMonitorSearchSet = new ShelfMonitorSearchSet();
                SelectedManufacturer = null;
                SearchValuesAlertLevels = Array.Empty<SearchValues>();
                _selectedAlertLevel = new SearchValues();
            }

            Processing = false;

            // This is for deep linking, use params to populate fields
            var parameters = false;

            var uri = NavManager.ToAbsoluteUri(NavManager.Uri);

            // Do not try and take special actions on reserved query strings for controlling deep linking, ie: startDate, endDate
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("startDate", out var startDates) && DateTime.TryParse(startDates, out var sDate))
            {
                StartDate = sDate;
                parameters = true;
            }
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("endDate", out var endDates) && DateTime.TryParse(endDates, out var eDate))
            {
                EndDate = eDate;
                parameters = true;
            }
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("securityType", out var securityType))
            {
                // A substring match that is case-sensitive and takes the first hit. It sets the
                // backing field, so the search set is not reloaded for the linked type.
                var securityTypeMatch = SearchValuesSecurityTypes.Where(sv => sv.SearchText.Contains(securityType!)).FirstOrDefault();
                if (securityTypeMatch != null)
                {
                    _selectedSecurityType = securityTypeMatch;
                    parameters = true;
                }
            }
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("alertLevel", out var alertLevelIdString))
            {
	            if (int.TryParse(alertLevelIdString, out var idLevel))
	            {
		            // Only ids present in the loaded alert levels are accepted. An unknown id
		            // keeps the default level.
		            var match = SearchValuesAlertLevels.Where(sv => sv.IdMatch == idLevel).FirstOrDefault();
		            if (match != null)
		            {
			            _selectedAlertLevel = match;
			            parameters = true;
		            }
	            }
            }

            // when invalid dates are passed, start/end dates are still initialized by default
            if (parameters)
            {
                StateHasChanged();
                // Yields once so the rendered fields reflect the link before any fetch starts.
                await Task.Delay(0);
            }
            // Results load only when showChanges parses as true. "false" or any other text just
            // fills the filters.
            if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("showChanges", out var showChanges) && bool.TryParse(showChanges, out var changes) && changes)
            {
                await RefreshResultsShowChanges();
                StateHasChanged();
                await Task.Delay(0);
            }
        }
    }
    #endregion override


    #region autopopulate

    /// <summary>
    /// Typeahead method to search Security Types resource
    /// </summary>
    /// <param name="searchText"></param>
    /// <returns></returns>
    public async Task<IEnumerable<SearchValues>?> SearchSecurityTypes(string searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return SearchValuesSecurityTypes;
        }
        return SearchValuesSecurityTypes?.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Typeahead method to search Securities resource
    /// </summary>
    /// <param name="searchText"></param>
    /// <returns></returns>
    public async Task<IEnumerable<SearchValues>?> SearchSecurities(string searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return ShelfMonitorSearchSet?.SearchValuesSecurities;
        }

        var securities = ShelfMonitorSearchSet?.SearchValuesSecurities?.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));

        // filter out securities that the user has selected for Manufacturer if none is selected; 
        if (string.IsNullOrWhiteSpace(SelectedManufacturer?.SearchText) == false)
        {
	        // Restricts securities to those whose SecondaryFilterText equals the chosen company,
	        // and applies only when a company is selected.
	        securities = securities?.Where(sv => sv.SecondaryFilterText == SelectedManufacturer?.SearchText);
        }
        return securities;
    }

    /// <summary>
    /// Typeahead method to search Fields resource
    /// </summary>
    /// <param name="searchText"></param>
    /// <returns></returns>
    public async Task<IEnumerable<SearchValues>?> SearchFields(string searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return ShelfMonitorSearchSet?.SearchValuesDataPoints;
        }

        return ShelfMonitorSearchSet?.SearchValuesDataPoints?.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

    /// <summary>
    /// Typeahead method to search Manufacturers resource
    /// </summary>
    /// <param name="searchText"></param>
    /// <returns></returns>
    public async Task<IEnumerable<SearchValues>?> SearchManufacturers(string searchText)
    {
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return ShelfMonitorSearchSet?.SearchValuesManufacturers;
        }
        return ShelfMonitorSearchSet?.SearchValuesManufacturers?.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

	/// <summary>
	/// Typeahead method to search AlertLevels resource
	/// </summary>
	/// <param name="searchText"></param>
	/// <returns></returns>
	public async Task<IEnumerable<SearchValues>?> SearchAlertLevels(string searchText)
	{
		if (string.IsNullOrWhiteSpace(searchText))
		{
			return SearchValuesAlertLevels;
		}
		return SearchValuesAlertLevels?.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
	}


	/// <summary>
	/// Once we can use SecurityType list for autocomplete that action is called here to retrieve a search set with alerting for the criteria
	/// </summary>
	public void RefreshShelfMonitorSearchSet()
    {
        VisiblePanel = VisiblePanel.None;
        Processing = true;

        // wipeout search details until the store is refreshed; sometimes the app craps out and I'd like to avoid data mismatch
        ShelfMonitorSearchSet = new ShelfMonitorSearchSet();
        if (_selectedSecurityType == null)
        {
	        Processing = false;
	        return;
        }
        // The call is not awaited. The continuation runs outside the renderer's context, which is
        // why rendering is requested through InvokeAsync below. Only the latest lookup's answer is
        // used, so an older one that arrives last cannot overwrite it.
        var request = ++_shelfMonitorSearchSetRequest;
        ShelfMonitorSearchSetService.Get(
	        _selectedSecurityType.IdMatch, 
	        (ShelfMonitorAlertLevel)(_selectedAlertLevel?.IdMatch ?? 0), 
	        AdvisorEmail)


	        .ContinueWith(t =>
	        {
		        if (request != _shelfMonitorSearchSetRequest)
		        {
			        return;
		        }
		        // Any cancellation or fault resets lookups to empty and selects a blank alert
		        // level, so later filters do not use stale ids.
		        if (t.IsCanceled || t.IsFaulted || t.Exception != null)
		        {
			        UserNotification.Notify(UserNotificationType.Error, Loc["SM_SENTENCE_ErrorLoadingAutoComplete"], "");
			        ShelfMonitorSearchSet = new ShelfMonitorSearchSet();
			        SelectedManufacturer = null;
			        SearchValuesAlertLevels = Array.Empty<SearchValues>();

			        // set default alert level selected
			        _selectedAlertLevel = new SearchValues();
		        }
		        else
		        {
			        ShelfMonitorSearchSet = t.Result.ShelfMonitorSearchSet;

			        // Manufacturer selected may not be available for the new ShelfMonitorSearchSet
			        if (SelectedManufacturer != null && ShelfMonitorSearchSet != null)
			        {
				        // A company missing from the new set is cleared through its setter, which
				        // also raises a change notice.
				        if (ShelfMonitorSearchSet.SearchValuesManufacturers.Any(svm => svm.SearchText == SelectedManufacturer.SearchText) == false)
				        {
					        SelectedManufacturer = null;
				        }
			        }

			        SearchValuesAlertLevels = ShelfMonitorSearchSet != null
				        ? ShelfMonitorSearchSet.SearchValuesAlertLevels.Select(sv => new SearchValues { IdMatch = sv.IdMatch, SearchText = Loc[sv.SearchText] })
				        : Array.Empty<SearchValues>();

			        // match incoming alert level w/ the idmatch; none in the list selects a blank one
			        _selectedAlertLevel = SearchValuesAlertLevels.FirstOrDefault(sv => sv.IdMatch == (int)t.Result.ShelfMonitorAlertLevel) ?? new SearchValues();
		        }
		        
		        Processing = false;

		        // this is from Task scheduler; we need to do this to get back UI thread (comes from different thread)
		        InvokeAsync(() =>
		        {
			        StateHasChanged();
		        });
	        });
    }

	private void NoteChangeLoc(string whatChangedKey)
	{
		// The key is localized here, then wrapped in the generic "what changed" sentence.
		NoteChange(Loc[whatChangedKey]);
	}

	private void NoteChange(string whatChanged)
	{
		UserNotification.Notify(UserNotificationType.Info, Loc["CP_SENTENCE_WhatChanged", whatChanged], Loc["CP_TITLE_WhatChanged"]);
		// Any filter change disables download until results are refreshed, because ShelfMonitorSet
		// no longer matches the filters on screen.
		DownloadDisabled = true;
		if (DownloadInProgress == false)
		{
			// A running download keeps its "generating" tooltip.
			DownloadTitle = string.Empty;
		}
		// Results are hidden after any filter change until the next refresh.
		VisiblePanel = VisiblePanel.None;
	}

	/// <summary>
	/// Calls API to retrieve the excel report as file
	/// </summary>
	public async Task DownloadToExcel()
    {
        if (ShelfMonitorSet == null || _selectedSecurityType == null)
        {
	        return;
        }

        UserNotification.Notify(UserNotificationType.InfoSticky, Loc["SM_SENTENCE_Generating"], Loc["CP_BTN_TITLE_DownloadGeneratingExcel"]);
        DownloadTitle = Loc["CP_BTN_TITLE_DownloadGeneratingExcel"];
        DownloadDisabled = true;
        DownloadInProgress = true;

        // give the UI some time to catch up; granted this doesn't always work
        await Task.Delay(0);

        // shortcut a column... sorts descending by listing identifiers count (eg: it's 0 on everything except funds; only seems relevant to funds
        var columns = new ColumnOrder[] { new ColumnOrder{ Column = ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.Count, Dir = "desc" } };

		// Even if user quits; the call will still be performed server side; we need this to block different requests
		var filename = GenerateExcelReportName();
		// The token is given to ContinueWith only, so cancelling stops the continuation and not
		// the report request.
		GenerateExcelReportTokenSource = new CancellationTokenSource();
		var ct = GenerateExcelReportTokenSource.Token;
		ShelfMonitorSetService.GenerateExcelReport(_selectedSecurityType.SearchText, StartDate!.Value.Date, EndDate!.Value.Date, ShelfMonitorSet, MaterialityFrom, MaterialityTo, SelectedField?.IdMatch, SelectedSecurity?.IdMatch, _selectedSecurityType.IdMatch, SelectedManufacturer?.SearchText, ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.Count, columns, (ShelfMonitorAlertLevel) SelectedAlertLevel.IdMatch, AdvisorEmail)
			.ContinueWith(t =>
			{
                // when more than 150,000, the export to excel is turned off;
				DownloadTitle = ShelfMonitorSet == null ? string.Empty : ShelfMonitorSet.CountChangeRowsTotal < 150000 ? Loc["CP_BTN_TITLE_Download"] : Loc["SM_BTN_TITLE_DownloadTooLarge"];

				// This runs before the outcome is checked, so the button is restored on both
				// success and failure, unless a filter changed since and hid the results.
				DownloadDisabled = VisiblePanel == VisiblePanel.None || ShelfMonitorSet?.CountChangeRowsTotal >= 150000;
				DownloadInProgress = false;

				// this is from Task scheduler; we need to do this to get back UI thread (comes from different thread)
				InvokeAsync(() =>
				{
					StateHasChanged();
				});

				// An empty byte array is treated as a failure, just like a fault or a
				// cancellation.
				if (t.IsCanceled || t.IsFaulted || t.Exception != null || t.Result.Length == 0) // this is triggering on Canceled tasks, eg. 401
				{
					UserNotification.Notify(UserNotificationType.Warning, Loc["SM_SENTENCE_ErrorGenerating"], Loc["SM_TITLE_ErrorGenerating"]);
				}
				else
				{
					UserNotification.Notify(UserNotificationType.Success, Loc["SM_SENTENCE_SuccessGenerating"], Loc["SM_TITLE_SuccessGenerating"]);

					// record the bytes to a file; hook is from javascript anchor tag on the file
					DownloadComponent.DownloadFileFromByteArray(t.Result, filename);
				}

				// cleanup TokenCancellationSource
				GenerateExcelReportTokenSource?.Dispose();
				GenerateExcelReportTokenSource = null;
			}, ct);
    }

    /// <summary>
    /// Generates a unique file name
    /// </summary>
    /// <returns></returns>
    private string GenerateExcelReportName()
    {
        // Spaces become underscores, and the time uses hyphens in place of colons so the name is
        // usable as a file name. For example, "Equity Fund" at 14:05:09 gives
        // "Equity_Fund_SM_…T14-05-09.xlsx".
        return (_selectedSecurityType!.SearchText + "_SM_" + DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH'-'mm'-'ss") + ".xlsx").Replace(' ', '_');
    }
    #endregion autopopulate

    /// <summary>
    /// Method invoked to intercept/exit the Blazor page, here we'll offer a chance to cancel it and thus let our "OnBeforeInternalNavigation"
    /// method run and invoke the confirm box
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    protected async Task OnBeforeInternalNavigation(LocationChangingContext context)
    {
	    // if there's a download process running; show confirm prompt; this bypasses the popup blocker v. await
	    if (DownloadInProgress)
	    {
		    // The browser confirm blocks until the user answers, and the result decides whether
		    // navigation proceeds.
		    var isConfirmed = await JSRuntime.InvokeAsync<bool>("confirm", Loc["CP_SENTENCE_DownloadNavigateWarning"].Value);
		    if (isConfirmed)
		    {
			    // cancel the download process
			    GenerateExcelReportTokenSource?.Cancel();
			    // After cancelling, the source is disposed and cleared so the continuation's own
			    // cleanup finds null.
			    GenerateExcelReportTokenSource?.Dispose();
			    GenerateExcelReportTokenSource = null;
		    }
		    else
		    {
			    // prevent navigation
			    context.PreventNavigation();
		    }
	    }
    }
}
