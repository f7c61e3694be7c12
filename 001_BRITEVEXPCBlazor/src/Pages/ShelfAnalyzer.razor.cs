/*
 * Drives a Blazor page where the user picks a security type and comparison type, narrows by
 * manufacturer, security, peer-rating range and per-label search values, and sees the result in a
 * table built by a JavaScript module. Changing either type goes through RefreshSecurityType, which
 * drops the current result, loads the autocomplete search set and then calls RefreshResults.
 * RefreshResults loads the result set and raises a flag that the next OnAfterRenderAsync consumes
 * to ask the script to build the table. A destroy flag is handled in ShouldRender instead. The
 * script pages rows back through GetDataSubset and opens a details panel through
 * DisplayMoreDetails, while the Excel export runs in the background and can be cancelled when the
 * user leaves.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using BRITEVEX.PC.Blazor;

namespace BRITEVEX.PC.Blazor.Pages;

public class ShelfAnalyzerBase : PageBase
{

    #region Enums

    /// <summary>
    /// The numeric values become the IdMatch of the display-option entries and are sent to the
    /// table script as DisplayType. For the services, only Value (0) turns their bool argument
    /// true.
    /// </summary>
    public enum DisplayOption
    {
        Value = 0,
        Percentile = 100,
        Quartile = 4,
        Quintile = 5,
        Decile = 10
    }

    #endregion

    #region Fields - Private - Static

    /// <summary>
    /// Every interop call in this class goes through this module path.
    /// </summary>
    private static readonly string _ModuleName = "Pages/ShelfAnalyzer.razor.js";

    #endregion

    #region Fields - Private - Readonly

    /// <summary>
    /// Serializes the rows returned to the table script in GetDataSubset, with case-sensitive
    /// property names.
    /// </summary>
    private readonly JsonSerializerOptions _jsonSerializerOptions = new()
    {
        PropertyNameCaseInsensitive = false
    };

    #endregion

    #region Properties & Fields - Private

    private bool _Processing;

    /// <summary>
    /// A new source is created for each export and disposed and cleared when it ends or when the
    /// user confirms leaving. Its token is given to ContinueWith, so cancelling keeps the
    /// completion handler from running.
    /// </summary>
    private CancellationTokenSource GenerateExcelReportTokenSource;

    /// <summary>
    /// Backing fields for the selections. OnAfterRenderAsync writes some of them directly so the
    /// property setters, which start reloads, do not run.
    /// </summary>
    private SearchValues _selectedSecurityType;

    private SearchValues _selectedComparisonType;

    private SearchValues _selectedDisplayOption;

    private SearchValues _selectedManufacturer;

    private SearchValues _selectedSecurity;

    /// <summary>
    /// Peer ratings are limited to the range 0 to 10 inclusive.
    /// </summary>
    private const int _peerRatingMin = 0;

    private const int _peerRatingMax = 10;

    /// <summary>
    /// Starts at the minimum and, like the upper bound, is reset by MarkToDestroy.
    /// </summary>
    private int _peerRatingFrom;

    private int _peerRatingTo = _peerRatingMax;

    /// <summary>
    /// Set by RefreshResults when a result set was loaded. The next OnAfterRenderAsync consumes it
    /// once.
    /// </summary>
    private bool CreateShelfAnalyzerTable;

    /// <summary>
    /// Set by MarkToDestroy. ShouldRender consumes it once.
    /// </summary>
    private bool DestroyShelfAnalyzerTable;

    #endregion

    #region Properties & Fields - Public

    [CascadingParameter] public Task<AuthenticationState> AuthenticationStateTask { get; set; }

    [Inject] public ILogger<ShelfMonitorBase> Logger { get; set; }

    [Inject] public ISearchValuesService SearchValuesService { get; set; }

    [Inject] public IShelfAnalyzerSearchSetService ShelfAnalyzerSearchSetService { get; set; }

    [Inject] private IShelfAnalyzerSetService ShelfAnalyzerSetService { get; set; }

    [Inject] public IJSRuntime JSRuntime { get; set; }

    [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }

    [CascadingParameter] public UserNotificationComponent UserNotification { get; set; }

    /// <summary>
    /// Each instance of this page keeps its own flag. Setting the same value again does not reach
    /// the modal.
    /// </summary>
    public bool Processing
    {
        get => _Processing;
        set
        {
            if (_Processing == value)
            {
                return;
            }

            _Processing = value;
            ProcessingModal?.UpdateState(value);
        }
    }

    /// <summary>
    /// Stays true until RefreshResults loads a result with rows.
    /// </summary>
    public bool DownloadDisabled { get; set; } = true;

    public string DownloadTitle { get; set; } = string.Empty;

    protected bool DownloadInProgress { get; set; }

    protected DownloadComponent DownloadComponent { get; set; }

    /// <summary>
    /// Filter setters clear this to enable the search button. FilteredSearch and MarkToDestroy set
    /// it again.
    /// </summary>
    public bool SearchingDisabled { get; set; } = true;

    public ShelfAnalyzerSet? ShelfAnalyzerSet { get; set; }

    public SearchValues? SelectedSecurityType
    {
        get => _selectedSecurityType;
        set
        {
            _selectedSecurityType = value;
            // The setter refreshes even when the same value is assigned again, which rebuilds the
            // search set and drops the current table.
            RefreshSecurityType(Loc["CP_SENTENCE_WhatChanged", Loc["CP_LBL_SecurityType"]]);
        }
    }

    protected IEnumerable<SearchValues> SearchValuesSecurityTypes { get; set; } = Array.Empty<SearchValues>();

    public async Task<IEnumerable<SearchValues>> SearchSecurityTypes(string searchText)
    {
        try
        {
            // When the list is already loaded, it is filtered locally by case-insensitive
            // substring. Only a null list goes to the service.
            var result = SearchValuesSecurityTypes == null
                             ? await SearchValuesService.Get(SearchType.ShelfAnalyzerSecurityType, searchText)
                             : SearchValuesSecurityTypes.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
            return result;
        }
        catch
        {
            // On failure the autocomplete gets an empty list after the user is notified.
            UserNotification.Notify(UserNotificationType.Error, Loc["ShelfAnalyzer.Exceptions.SecurityTypes"]);
            return Array.Empty<SearchValues>();
        }
    }

    protected IEnumerable<SearchValues> SearchValuesComparisonTypes { get; set; } = Array.Empty<SearchValues>();

    public SearchValues? SelectedComparisonType
    {
        get => _selectedComparisonType;
        set
        {
            _selectedComparisonType = value;
            // The comparison type also goes through RefreshSecurityType, because the search set is
            // requested with both ids.
            RefreshSecurityType(Loc["CP_SENTENCE_WhatChanged", Loc["SA_LBL_ComparisonType"]]);
        }
    }

    public async Task<IEnumerable<SearchValues>> SearchComparisonTypes(string searchText)
    {
        try
        {
            var result = SearchValuesComparisonTypes == null
                             ? await SearchValuesService.Get(SearchType.ShelfAnalyzerComparisonType, searchText)
                             : SearchValuesComparisonTypes.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
            return result;
        }
        catch
        {
            UserNotification.Notify(UserNotificationType.Error, Loc["ShelfAnalyzer.Exceptions.ComparisonType"]);
            return Array.Empty<SearchValues>();
        }
    }

    protected List<SearchValues> SearchValuesDisplayOptions = new();

    public SearchValues? SelectedDisplayOption
    {
        get => _selectedDisplayOption;
        set
        {
            _selectedDisplayOption = value;
            // The old table is torn down first, then a reload starts from the setter without being
            // awaited.
            MarkToDestroy();
            RefreshResults();
        }
    }

    public async Task<IEnumerable<SearchValues>> SearchDisplayOptions(string searchText)
    {
        await Task.Delay(0);
        // Filters the fixed list built in OnInitialized.
        return SearchValuesDisplayOptions.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

    public SearchValues? SelectedManufacturer
    {
        get => _selectedManufacturer;
        set
        {
            // Only a different manufacturer enables searching. A selected security is cleared when
            // its SecondaryFilterText does not match the new manufacturer: with security filter
            // text "A", choosing "A" keeps it and choosing "B" clears it. Choosing null keeps the
            // security.
            if (value != _selectedManufacturer)
            {
                SearchingDisabled = false;
                _selectedManufacturer = value;
                if (value != null)
                {
                    if (SelectedSecurity?.SecondaryFilterText != value.SearchText)
                    {
                        SelectedSecurity = null;
                    }
                }
            }
        }
    }

    public async Task<IEnumerable<SearchValues>> SearchManufacturers(string searchText)
    {
        await Task.Delay(0);
        // Returns an empty list while RefreshSecurityType has the search set cleared during
        // loading.
        return ShelfAnalyzerSearchSet == null
                   ? Array.Empty<SearchValues>()
                   : ShelfAnalyzerSearchSet.SearchValuesManufacturers.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));
    }

    public SearchValues? SelectedSecurity
    {
        get => _selectedSecurity;
        set
        {
            _selectedSecurity = value;
            // Any assignment enables searching, including null or the same value.
            SearchingDisabled = false;
        }
    }

    public async Task<IEnumerable<SearchValues>> SearchSecurities(string searchText)
    {
        await Task.Delay(0);

        if (ShelfAnalyzerSearchSet == null)
        {
            return Array.Empty<SearchValues>();
        }

        // Blank text returns every security with no manufacturer filter. Other text is first
        // matched by substring, then narrowed to the selected manufacturer.
        if (string.IsNullOrWhiteSpace(searchText))
        {
            return ShelfAnalyzerSearchSet.SearchValuesSecurities;
        }

        var result = ShelfAnalyzerSearchSet.SearchValuesSecurities.Where(sv => sv.SearchText.Contains(searchText, StringComparison.CurrentCultureIgnoreCase));

        if (!string.IsNullOrWhiteSpace(SelectedManufacturer?.SearchText))
        {
            result = result.Where(sv => sv.SecondaryFilterText == SelectedManufacturer?.SearchText);
        }

        return result;
    }

    public int PeerRatingFrom
    {
        get => _peerRatingFrom;
        set
        {
            // Other values are ignored without notice. A value must differ, stay within 0 to 10
            // and not exceed the upper bound, so with To at 5, setting From to 7 changes nothing.
            if ((_peerRatingFrom != value) && (value <= _peerRatingTo) && (value >= _peerRatingMin) && (value <= _peerRatingMax))
            {
                _peerRatingFrom = value;
                SearchingDisabled = false;
            }
        }
    }

    public int PeerRatingTo
    {
        get => _peerRatingTo;
        set
        {
            // Mirrors PeerRatingFrom: the value must differ, stay within 0 to 10 and not fall
            // below the lower bound.
            if ((_peerRatingTo != value) && (value >= _peerRatingFrom) && (value >= _peerRatingMin) && (value <= _peerRatingMax))
            {
                _peerRatingTo = value;
                SearchingDisabled = false;
            }
        }
    }

    /// <summary>
    /// Is null while a search set is loading. Its ListOfSearchValuesLists count sizes
    /// SelectedSearchValuesList, and its Labels are paired with that list by index for export.
    /// </summary>
    public ShelfAnalyzerSearchSet ShelfAnalyzerSearchSet { get; set; }

    /// <summary>
    /// Holds one slot per search-value list, where null means nothing is chosen. Any change to the
    /// collection enables searching through CollectionChanged.
    /// </summary>
    public ObservableCollection<SearchValues> SelectedSearchValuesList { get; set; } = new();

    #endregion Properties & Fields - Public

    #region Methods - Protected

    protected override void OnInitialized()
    {
        // Is built once, using the localized enum name as the text of each entry.
        SearchValuesDisplayOptions = new List<SearchValues>
        {
              new() { Id = (int)DisplayOption.Value, IdMatch = (int)DisplayOption.Value, SearchText = Loc[DisplayOption.Value.ToString()] },
              new() { Id = (int)DisplayOption.Percentile, IdMatch = (int)DisplayOption.Percentile, SearchText = Loc[DisplayOption.Percentile.ToString()] },
              new() { Id = (int)DisplayOption.Quartile, IdMatch = (int)DisplayOption.Quartile, SearchText = Loc[DisplayOption.Quartile.ToString()] },
              new() { Id = (int)DisplayOption.Quintile, IdMatch = (int)DisplayOption.Quintile, SearchText = Loc[DisplayOption.Quintile.ToString()] },
              new() { Id = (int)DisplayOption.Decile, IdMatch = (int)DisplayOption.Decile, SearchText = Loc[DisplayOption.Decile.ToString()] }
        };
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // Shows the modal. It is turned off in the continuation started by
            // RefreshSecurityType.
            Processing = true;

            // Defaults to Percentile through the field, so the setter's teardown and reload do not
            // run.
            _selectedDisplayOption = SearchValuesDisplayOptions.Where(sv => sv.IdMatch == (int)DisplayOption.Percentile).First();

            List<SearchValues>? secTypes;
            try
            {
                secTypes = await SearchValuesService.Get(SearchType.ShelfAnalyzerSecurityType);
                SearchValuesSecurityTypes = secTypes;
            }
            catch
            {
                UserNotification.Notify(UserNotificationType.Error, Loc["ShelfAnalyzer.Exceptions.SecurityTypes"]);
                SearchValuesSecurityTypes = Array.Empty<SearchValues>();
            }

            try
            {
                var compTypes = await SearchValuesService.Get(SearchType.ShelfAnalyzerComparisonType, string.Empty, string.Empty);
                // Comparison texts are used as resource keys and localized. The new entries carry
                // only IdMatch and SearchText.
                SearchValuesComparisonTypes = compTypes.Select(sv => new SearchValues { IdMatch = sv.IdMatch, SearchText = Loc[sv.SearchText] });
            }
            catch
            {
                UserNotification.Notify(UserNotificationType.Error, Loc["ShelfAnalyzer.Exceptions.ComparisonTypes"]);
                SearchValuesComparisonTypes = Array.Empty<SearchValues>();
            }

            _selectedSecurityType = SearchValuesSecurityTypes?.Where(sv => sv.SearchText.Contains(Loc["CP_SECTYPE_MutualFund"])).FirstOrDefault() ?? SearchValuesSecurityTypes?.FirstOrDefault();   // This is intentionaly filed this-way to not trigger OnSelectionChanged twice

            // Defaults to the shelf-to-shelf comparison. If it is absent the field stays null, and
            // RefreshSecurityType then requests nothing.
            _selectedComparisonType = SearchValuesComparisonTypes?.Where(sv => sv.IdMatch == (int)ComparisonType.Id.ComparisonTypeShelfShelf).FirstOrDefault();

            // One explicit refresh after both defaults are set stands in for the two refreshes the
            // setters would trigger.
            RefreshSecurityType(string.Empty);
        }

        // Runs after the render that follows a successful RefreshResults. Clearing the flag first
        // means the table is requested once per result.
        if (CreateShelfAnalyzerTable)
        {
            CreateShelfAnalyzerTable = false;

            var revealLabelsWithSubGroupColumn = new List<string>();
            var subGroupColumn             = 0;

            // Universe-to-universe comparisons get a leading OnShelf sub-group column, which adds
            // 1 to the column count and shifts later indexes.
            if (SelectedComparisonType!.IdMatch == (int)ComparisonType.Id.ComparisonTypeUniverseUniverse)
            {
                revealLabelsWithSubGroupColumn.Add("OnShelf");
                subGroupColumn = 1;
            }

            // Adds index-based keys per group. For example, two identifier labels give
            // "Identifiers.0" and "Identifiers.1". PeerRating is added after all groups.
            AddRange(ShelfAnalyzerSet!.IdentifierLabels, "Identifiers");
            AddRange(ShelfAnalyzerSet.PeerCompareFieldInfoMatchesLabels, "MatchValues");
            AddRange(ShelfAnalyzerSet.PercentileLabels, "Percentiles");

            revealLabelsWithSubGroupColumn.Add("PeerRating");

            // The object reference lets the script call GetDataSubset and DisplayMoreDetails. For
            // a universe comparison with 3 identifiers, 2 match values and 4 percentiles,
            // CountColumns is 1+3+2+4 = 10.
            var request = new
            {
                DotNetObjectReference = DotNetObjectReference.Create(this),
                ShelfAnalyzerSetTable = "#dtShelfAnalyzerRows",
                CountRows           = ShelfAnalyzerSet.CountRowsTotal,
                CountColumns        = subGroupColumn + ShelfAnalyzerSet.IdentifierLabels.Count + ShelfAnalyzerSet.PeerCompareFieldInfoMatchesLabels.Count + ShelfAnalyzerSet.PercentileLabels.Count,
                OrderDirection      = "desc",
                RevealLabels        = ShelfAnalyzerSet.RevealLabels,
                LabelsWithSubGroups = revealLabelsWithSubGroupColumn,
                PercentileLabels    = ShelfAnalyzerSet.PercentileLabels,
                SubGroupColumn      = subGroupColumn,
                DisplayType         = SelectedDisplayOption!.IdMatch,
                Language            = CultureInfo.CurrentUICulture.IetfLanguageTag,
                PercentileLocalized = Loc["Percentile"].Value,
                OnShelfLocalized    = Loc["SA_SENTENCE_OnShelf"].Value,
                NotOnShelfLocalized = Loc["SA_SENTENCE_NotOnShelf"].Value
            };
         
            await JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "CreateShelfAnalyzerTable", request);

            // Uses only each label's position, not its text. A null list adds nothing.
            void AddRange(List<string>? newItems, string prefix)
            {
                if (newItems != null)
                {
                    revealLabelsWithSubGroupColumn.AddRange(newItems.Select((label, i) => (label, i)).Select(x => $"{prefix}.{x.i}"));
                }
            }
        }
    }

    protected override bool ShouldRender()
    {
        // The destroy request is sent before the render without being awaited. Rendering always
        // proceeds.
        if (DestroyShelfAnalyzerTable)
        {
            DestroyShelfAnalyzerTable = false;
            JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "DestroyShelfAnalyzerTable");
        }
            
        return true;
    }

    #endregion

    #region Methods - Public

    protected void SelectedChanged()
    {
    }

    public async void FilteredSearch()
    {
        // Disables the button before reloading, so it stays off until a filter changes again.
        SearchingDisabled = true;
        await RefreshResults();
    }

    private void MarkToDestroy()
    {
        // Tears down only when a result exists, and also disables download.
        if (ShelfAnalyzerSet != null)
        {
            DestroyShelfAnalyzerTable = true;
            ShelfAnalyzerSet = null;
            DownloadDisabled = true;
        }

        // The range is reset through the fields, so the setters do not re-enable searching.
        _peerRatingFrom = _peerRatingMin;
        _peerRatingTo = _peerRatingMax;

        SearchingDisabled = true;
    }

    public void RefreshSecurityType(string message)
    {
        // Order matters here: clear the result, close the filter panel, show the modal and drop
        // the search set so autocompletes return empty until the new set arrives.
        MarkToDestroy();
        JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "CloseFilterPanel");
        Processing = true;
        ShelfAnalyzerSearchSet = null;

        if ((_selectedSecurityType != null) && (_selectedComparisonType != null))
        {
            ShelfAnalyzerSearchSetService.Get(_selectedSecurityType.IdMatch, _selectedComparisonType.IdMatch)
                .ContinueWith(t =>
                {
                    if (t.IsCanceled || t.IsFaulted || t.Exception != null)
                    {
                        // On failure the page is left with an empty search set, no manufacturer
                        // and an empty slot list, and no reload runs.
                        UserNotification.Notify(UserNotificationType.Error, Loc["ShelfAnalyzer.Exceptions.AutoComplete"]);
                        ShelfAnalyzerSearchSet = new();
                        SelectedManufacturer = null;
                        SelectedSearchValuesList = new();
                    }
                    else
                    {
                        ShelfAnalyzerSearchSet = t.Result;
                        // Keeps the manufacturer only if the new set still offers the same text.
                        if ((SelectedManufacturer != null) && (ShelfAnalyzerSearchSet != null) && !ShelfAnalyzerSearchSet.SearchValuesManufacturers.Any(svm => svm.SearchText == SelectedManufacturer.SearchText))
                        {
                            SelectedManufacturer = null;
                        }
                        // Creates one null slot per list, so three lists give three nulls.
                        SelectedSearchValuesList = new(Enumerable.Range(1, ShelfAnalyzerSearchSet.ListOfSearchValuesLists.Count).Select(i => (SearchValues)null!));
                        InvokeAsync(() => RefreshResults());
                        // The handler is attached to each new collection, because the slot list is
                        // replaced on every load.
                        SelectedSearchValuesList.CollectionChanged += CollectionChanged;
                    }
                    // The modal is turned off on both the success and failure paths.
                    Processing = false;
                    return;
                });
        }
    }

    private void CollectionChanged(object? aSender, NotifyCollectionChangedEventArgs aArgs)
    {
        SearchingDisabled = false;
    }

    public async Task RefreshResults()
    {
        // Returns without loading when no security type is chosen. The call below also expects a
        // comparison type to be set.
        if (SelectedSecurityType == null)
        {
            return;
        }

        try
        {
            // Sends the manufacturer text (null when none), the security IdMatch (0 when none),
            // the peer range and each slot's text, with null for empty slots.
            ShelfAnalyzerSet = await ShelfAnalyzerSetService.Get(
                                   _selectedSecurityType!.IdMatch,
                                   (ComparisonType.Id)_selectedComparisonType!.IdMatch,
                                   _selectedManufacturer?.SearchText,
                                   _selectedSecurity?.IdMatch ?? 0,
                                   _peerRatingFrom,
                                   _peerRatingTo,
                                   SelectedSearchValuesList.Select(ssv => ssv?.SearchText).ToList());
        }
        catch
        {
            UserNotification.Notify(UserNotificationType.Error, Loc["CP_SENTENCE_LoadingRowsError"]);
            // A failed load leaves no result, so no table is built and download is disabled.
            ShelfAnalyzerSet = null;
        }

        // A table is built for any non-null result, even one with zero rows.
        CreateShelfAnalyzerTable = ShelfAnalyzerSet != null;

        // Download is enabled only when there are rows and no export is running. During an export
        // the title is left alone so it keeps showing the generating text.
        if (ShelfAnalyzerSet?.CountRowsTotal > 0)
        {
            DownloadDisabled = DownloadInProgress;
            if (!DownloadInProgress)
            {
                DownloadTitle = Loc["CP_BTN_TITLE_Download"];
            }
        }
        else
        {
            DownloadDisabled = true;
            if (!DownloadInProgress)
            {
                DownloadTitle = string.Empty;
            }
        }

        // Goes through InvokeAsync because this method is also started from a task continuation.
        await InvokeAsync(StateHasChanged);
    }

    public async Task DownloadToExcel()
    {
        await Task.Delay(0);

        // Export needs all five values. Otherwise nothing happens.
        if ((SelectedSecurityType != null) && (ShelfAnalyzerSet != null) && (ShelfAnalyzerSearchSet != null) && (SelectedComparisonType != null) && (SelectedDisplayOption != null))
        {
            UserNotification.Notify(UserNotificationType.InfoSticky, Loc["CP_BTN_TITLE_DownloadGeneratingExcel"]);
            DownloadTitle = Loc["CP_BTN_TITLE_DownloadGeneratingExcel"];
            DownloadDisabled = true;
            DownloadInProgress = true;

            var selectedSearchValuesList = new Dictionary<string, string>();
            // Pairs each label with the chosen text by index, or an empty string when nothing is
            // chosen. This relies on the slot list having at least as many entries as Labels.
            for (var i = 0; i < ShelfAnalyzerSearchSet.Labels.Count; i++)
            {
                selectedSearchValuesList.Add(ShelfAnalyzerSearchSet.Labels[i], SelectedSearchValuesList[i]?.SearchText ?? string.Empty);
            }

            // Sorts descending on the column after all identifier, match and percentile columns,
            // where the table request places PeerRating. With 3+2+4 labels that is column 9, or
            // column 10 for a universe comparison.
            var rowSort = new ColumnOrder[] { new ColumnOrder { Column = ShelfAnalyzerSet.IdentifierLabels.Count + ShelfAnalyzerSet.PeerCompareFieldInfoMatchesLabels.Count + ShelfAnalyzerSet.PercentileLabels.Count, Dir = "desc" } };

            if ((ComparisonType.Id)SelectedComparisonType.IdMatch == ComparisonType.Id.ComparisonTypeUniverseUniverse)
            {
                rowSort[0].Column++;
            }

            // The name is computed before the export starts, so its timestamp is the request time.
            var filename = GenerateExcelReportName();

            GenerateExcelReportTokenSource = new ();
            var token = GenerateExcelReportTokenSource.Token;

            // Is not awaited: the method returns while the report is generated, and the
            // continuation restores the state and delivers the file.
            ShelfAnalyzerSetService.GenerateExcelReport(
                ShelfAnalyzerSet,
                SelectedSecurityType.IdMatch,
                (ComparisonType.Id)SelectedComparisonType.IdMatch,
                SelectedDisplayOption.IdMatch == (int)DisplayOption.Value,
                SelectedManufacturer?.SearchText,
                SelectedSecurity?.IdMatch ?? 0,
                PeerRatingFrom,
                PeerRatingTo,
                rowSort,
                ShelfAnalyzerSet.GroupList,
                ShelfAnalyzerSet.IdentifierLabels.Count,
                ShelfAnalyzerSet.PeerCompareFieldInfoMatchesLabels.Count,
                ShelfAnalyzerSet.PercentileLabels.Count,
                SelectedSecurityType.SearchText,
                SelectedComparisonType.SearchText,
                selectedSearchValuesList,
                SelectedDisplayOption.IdMatch)
            .ContinueWith(t =>
            {
                // Restores the download state from the result current at completion, which may
                // differ from the one that was exported.
                DownloadTitle = ShelfAnalyzerSet?.CountRowsTotal > 0 ? Loc["CP_BTN_TITLE_Download"] : string.Empty;
                // As in RefreshResults, only results with rows can be downloaded.
                DownloadDisabled = !(ShelfAnalyzerSet?.CountRowsTotal > 0);
                DownloadInProgress = false;
                InvokeAsync(StateHasChanged);
                // Short-circuit evaluation means t.Result is read only for a task that completed
                // normally. An empty byte array also counts as failure.
                if (t.IsCanceled || t.IsFaulted || t.Exception != null || t.Result.Length == 0)
                {
                    UserNotification.Notify(UserNotificationType.Warning, Loc["SA_SENTENCE_ErrorGenerating"]);
                }
                else
                {
                    UserNotification.Notify(UserNotificationType.Success, Loc["SA_SENTENCE_SuccessGenerating"]);
                    DownloadComponent.DownloadFileFromByteArray(t.Result, filename);
                }
                // The source is released only after the handler has finished.
                GenerateExcelReportTokenSource?.Dispose();
                GenerateExcelReportTokenSource = null;
            }, token);
        }
    }

    /// <summary>
    /// Is called by the table script to page rows. When a selection or the result is missing, it
    /// returns a serialized empty list. When the service fails, it returns an empty string instead.
    /// </summary>
    [JSInvokable]
    public async Task<string> GetDataSubset(int start, int length, ColumnOrder[] order)
    {
        var shelfAnalyzerRows = new List<ShelfAnalyzerRow>();

        if ((SelectedSecurityType == null) || (SelectedComparisonType == null) || (SelectedDisplayOption == null) || (ShelfAnalyzerSet == null))
        {
            return JsonSerializer.Serialize(shelfAnalyzerRows, _jsonSerializerOptions);
        }

        try
        {
            // A sticky info message shows while rows load and is followed by a success or error
            // message.
            UserNotification.Notify(UserNotificationType.InfoSticky, Loc["CP_SENTENCE_LoadingRows", length]);

            shelfAnalyzerRows = await ShelfAnalyzerSetService.GetRows(
                                    SelectedSecurityType.IdMatch,
                                    (ComparisonType.Id)SelectedComparisonType.IdMatch,
                                    SelectedDisplayOption.IdMatch == (int)DisplayOption.Value,
                                    SelectedManufacturer?.SearchText,
                                    SelectedSecurity?.IdMatch ?? 0,
                                    PeerRatingFrom,
                                    PeerRatingTo,
                                    start,
                                    length,
                                    order,
                                    ShelfAnalyzerSet.GroupList,
                                    ShelfAnalyzerSet.IdentifierLabels.Count,
                                    ShelfAnalyzerSet.PeerCompareFieldInfoMatchesLabels.Count,
                                    ShelfAnalyzerSet.PercentileLabels.Count);

            UserNotification.Notify(UserNotificationType.Success, Loc["CP_SENTENCE_LoadingRowsSuccess", length]);
        }
        catch
        {
            UserNotification.Notify(UserNotificationType.Error, Loc["CP_SENTENCE_LoadingRowsError"]);

            return string.Empty;
        }

        // A null result from the service is serialized as an empty list.
        return JsonSerializer.Serialize(shelfAnalyzerRows ?? new(), _jsonSerializerOptions);
    }

    private string GenerateExcelReportName()
    {
        // Uses local time with hyphens instead of colons. For example, "Mutual Fund" becomes
        // "Mutual_Fund_SA_yyyy-MM-ddTHH-mm-ss.xlsx", with spaces from the type text also replaced.
        var filename = _selectedSecurityType!.SearchText + "_SA_" + DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH'-'mm'-'ss") + ".xlsx";
        return filename.Replace(' ', '_');
    }

    [JSInvokable]
    public async Task DisplayMoreDetails(List<PeerCompareRowReveal> rowReveals, List<PeerCompareFieldInfoReveal> fieldInfoListReveals)
    {
        FieldInfoListReveals = fieldInfoListReveals;

        RowReveals = rowReveals;

        // Keeps the distinct categorization values in sorted order.
        RevealCategorization = fieldInfoListReveals.GroupBy(pcfi => pcfi.Categorization, pcfi => pcfi.Categorization).Select(g => g.Key).OrderBy(s => s).ToList();

        StateHasChanged();

        // Yields after StateHasChanged so the queued render can run before the script shows the
        // panel.
        await Task.Delay(1);

        await JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "ShowMoreDetails");
    }

    /// <summary>
    /// Filled by DisplayMoreDetails for the details panel, together with the two properties below.
    /// </summary>
    public List<PeerCompareFieldInfoReveal> FieldInfoListReveals { get; set; } = new();

    public List<PeerCompareRowReveal> RowReveals { get; set; } = new();

    public List<string> RevealCategorization { get; set; } = new();

    /// <summary>
    /// Asks for confirmation only while an export is running. Confirming cancels the token, so the
    /// completion handler that would download the file does not run. Declining keeps the user on
    /// the page.
    /// </summary>
    protected async Task OnBeforeInternalNavigation(LocationChangingContext context)
    {
        if (DownloadInProgress)
        {
            if (await JSRuntime.InvokeAsync<bool>("confirm", Loc["CP_SENTENCE_DownloadNavigateWarning"].Value))
            {
                GenerateExcelReportTokenSource?.Cancel();
                GenerateExcelReportTokenSource?.Dispose();
                GenerateExcelReportTokenSource = null;
            }
            else
            {
                context.PreventNavigation();
            }
        }
    }

    #endregion Methods - Protected
}
