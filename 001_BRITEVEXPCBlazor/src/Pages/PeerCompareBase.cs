/*
 * Drives a peer comparison page in four stages. Picking a security and running the find step loads
 * a peer comparison set. After the next render that set is turned into a column and sort layout
 * for a table in a JS module, which calls back through a DotNetObjectReference for filtered and
 * sorted rows. Choosing a row loads per-measure slider charts. A compliance step then builds a
 * request from the form, the selected row and the user's claims, and stores the returned PDF bytes
 * for download. Two private flags, CreatePeerCompareTable and DestroyPeerCompareTable, are set by
 * actions and consumed by the render hooks, so JS table creation and teardown follow the
 * component's render cycle.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Services.PeerGroupHelpers;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BRITEVEX.PC.Blazor.Pages
{
    /// <summary>
    /// Holds all page state as public properties so the markup can bind to them. PeerCompareState
    /// selects which stage is shown, and ComplianceEntryState selects the step within the
    /// compliance stage.
    /// </summary>
    public class PeerCompareBase : PageBase
    {
        /// <summary>
        /// Set by FindPeerGroup and CancelComplianceEvent, and cleared by OnAfterRenderAsync once
        /// the JS table has been requested. Building the table only after a render means the table
        /// element already exists in the DOM.
        /// </summary>
        private bool CreatePeerCompareTable;
        /// <summary>
        /// Set by the SelectedSecurity setter and by ShowPerformanceForRow, and cleared in
        /// ShouldRender, so the JS teardown runs once, just before the next render.
        /// </summary>
        private bool DestroyPeerCompareTable;
        protected override async Task OnInitializedAsync()
        {
            // The language code comes from the localizer rather than from the culture.
            // SubmitComplianceEvent later copies it into the request.
            BtnFindPeerGroupTxt = Loc["PC_BTN_Find"];
            CurrentLangCode = Loc["CP_API_RequestLangCode"];
            // This snapshot of the authentication state is kept for the rest of the page's life.
            // CreateComplianceEventRequest reads the advisor name and email from it, while
            // SubmitComplianceEvent awaits a fresh state.
            AuthenticationState = await AuthenticationStateTask;
            ShowClientSettings = false;
            ShelfCount = string.Empty;
            KeepGroupDefHidden = false;
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                Processing = true;
                Processing = false;
                StateHasChanged();
            }
            // Runs after any render, not just the first, but only while the list stage is shown
            // with a loaded set and a pending creation request. The flag is cleared first, so
            // later renders do not rebuild the table.
            if (PeerCompareSet != null && PeerCompareState == PeerCompareState.PeerGroupList && CreatePeerCompareTable)
            {
                CreatePeerCompareTable = false;
                var sortArgs = new List<object[]>();
                // d is the column offset of the on-shelf column, which exists only when the set is
                // not restricted to the client shelf. It is 1 when present and 0 otherwise.
                var d = PeerCompareSet.RestrictPeerCompareToClientShelfOnly ? 0 : 1;
                var complianceIndex = PeerCompareSet.ComplianceIdentifier + d;
                // The peer rating column sits directly after the identifier columns. For example,
                // with the shelf column, no priority manufacturer and 4 identifiers, the
                // identifiers take columns 1 to 4 and the rating takes column 5.
                var peerRatingIndex = PeerCompareSet.PeerCompareFieldInfoListIdentifiers.Count + d;
                if (!string.IsNullOrWhiteSpace(PeerCompareSet.PriorityManufacturer))
                {
                    // The priority manufacturer column sits at index d and is sorted first and
                    // descending. That column is a flag in the server sort, so descending puts
                    // priority rows on top. Every later column shifts right by one, which is why
                    // both indexes are incremented.
                    sortArgs.Add([d, "desc"]);
                    complianceIndex++;
                    peerRatingIndex++;
                }
                if (PeerCompareSet.AllowPeerRatingInPeerCompare)
                {
                    sortArgs.Add([peerRatingIndex, "desc"]);
                }
                // The compliance identifier column is always the last sort key, ascending. The
                // list is ordered from highest to lowest priority, for example
                // [[1,"desc"],[6,"desc"],[3,"asc"]].
                sortArgs.Add([complianceIndex, "asc"]);
                var columns = new List<object>();
                // The peer rating column gets whatever width the identifier and measure widths
                // leave out of 100%, less 3% for each fixed column added below. For example,
                // identifiers summing to 40 and measures to 45 leave 15, and with both fixed
                // columns present 9 remains.
                var rMax = 100 - PeerCompareSet.PeerCompareFieldInfoListIdentifiers.Select(pcfi => pcfi.ColumnWidthPercent).Sum() - PeerCompareSet.PeerCompareFieldInfoListMeasures.Select(pcfm => pcfm.ColumnWidthPercent).Sum();
                if (!PeerCompareSet.RestrictPeerCompareToClientShelfOnly)
                {
                    // The order in which columns are added here must match the index arithmetic in
                    // GetDataSubset: on-shelf, priority manufacturer, identifiers, peer rating,
                    // then measures.
                    columns.Add(new { data = $"OnShelf", name = "PeerCompareOnShelf", searchable = false, sortable = false, width = "3%", headCS = false });
                    rMax -= 3;
                }
                if (!string.IsNullOrWhiteSpace(PeerCompareSet.PriorityManufacturer))
                {
                    columns.Add(new { data = $"Manufacturer", name = "PeerComparePriorityManufacturer", searchable = true, sortable = false, width = "3%", headCS = false });
                    rMax -= 3;
                }
                foreach ((string label, int pcfi, int w) in PeerCompareSet.PeerCompareFieldInfoListIdentifiers.Select((pcfi, i) => (pcfi.Label, i, pcfi.ColumnWidthPercent)))
                {
                    // The data path points into the row's identifier list by position, so the
                    // table cells read PeerCompareRowIdentifiers[i].Value. headCS is true only for
                    // the identifier at ComplianceIdentifier.
                    columns.Add(new { data = $"PeerCompareRowIdentifiers.{pcfi}.Value", name = "PeerCompareIdentifiers", searchable = true, sortable = false, width = $"{w}%", headCS = pcfi == PeerCompareSet.ComplianceIdentifier });
                }
                if (PeerCompareSet.AllowPeerRatingInPeerCompare)
                {
                    columns.Add(new { data = $"PeerRatingShelf", name = "PeerCompareRating", searchable = true, sortable = false, width = $"{rMax}%", headCS = false });
                }
                foreach ((string label, int pcfm, int w) in PeerCompareSet.PeerCompareFieldInfoListMeasures.Select((pcfm, i) => (pcfm.Label, i, pcfm.ColumnWidthPercent)))
                {
                    // Measure columns alternate CSS classes by position: index 0 gets the even
                    // class and index 1 gets the odd class. Measures are the only sortable columns
                    // declared to the table.
                    columns.Add(new { data = $"PeerCompareRowMeasures.{pcfm}.Value", name = MeasureClasses[pcfm % 2] ?? "", searchable = true, sortable = true, width = $"{w}%", headCS = false });
                }
                // The DotNetObjectReference lets the JS module call the JSInvokable methods of
                // this instance. dataCount is the full row count, including the first row that
                // GetDataSubset leaves out.
                var options = new
                {
                    instance = DotNetObjectReference.Create(this),
                    elementId = "#dtFundList",
                    dataCount = PeerCompareSet.PeerCompareRows.Count,
                    sort = sortArgs,
                    columns,
                    revealFieldInfos = PeerCompareSet.PeerCompareFieldInfoListReveals,
                    currentCulture = CultureInfo.CurrentUICulture.IetfLanguageTag,
                    complianceIndex,
                    priorityManufacturer = PeerCompareSet.PriorityManufacturer,
                    securityDetailsHead = Loc["PC_LBL_SecurityDetails"].Value,
                    showPerformanceTitle = Loc["PC_Title_Show_Performance"].Value
                };
                await JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "CreatePeerCompareTable", options);
            }
        }
        /// <summary>
        /// Called from JS with the reveal data for a row. Only the distinct categorization names
        /// are kept, sorted, so the markup can group reveal fields under each one.
        /// </summary>
        [JSInvokable]
        public void RenderMoreDetails(List<PeerCompareRowReveal> rowReveals, List<PeerCompareFieldInfoReveal> fieldInfoListReveals)
        {
            FieldInfoListReveals = fieldInfoListReveals;
            RowReveals = rowReveals;
            // Grouping by the categorization and keeping only the keys gives one entry per
            // distinct value. For example, "Risk", "Fees", "Risk" becomes ["Fees", "Risk"].
            RevealCategorization = fieldInfoListReveals.GroupBy(pcfi => pcfi.Categorization, pcfi => pcfi.Categorization).Select(g => g.Key).OrderBy(s => s).ToList();
            StateHasChanged();
        }
        /// <summary>
        /// The .NET-side path to the same details: state is set and a render is requested before
        /// the JS module is asked to show the details view.
        /// </summary>
        public async Task DisplayMoreDetails(List<PeerCompareRowReveal> rowReveals, List<PeerCompareFieldInfoReveal> fieldInfoListReveals)
        {
            RenderMoreDetails(rowReveals, fieldInfoListReveals);
            // The short delay yields so the render queued by StateHasChanged can happen before the
            // JS call that displays the details.
            await Task.Delay(1);
            await JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "ShowMoreDetails");
        }
        /// <summary>
        /// Called by the JS table for its rows. Returns the whole filtered and sorted list as JSON,
        /// and updates the search summary text as a side effect.
        /// </summary>
        [JSInvokable]
        public async Task<string> GetDataSubset(int start, int length, ColumnOrder[] order)
        {
            if (PeerCompareSet == null)
            {
                return string.Empty;
            }
            await Task.Delay(0);
            IQueryable<PeerCompareRow>? queryableData = PeerCompareSet.PeerCompareRows.AsQueryable();
            if (queryableData == null)
            {
                SearchResults = string.Empty;
                return JsonSerializer.Serialize(new List<PeerCompareRow>(), _jsonSerializerOptions);
            }
            // The row at position 0 is always left out of the table data. The totals below
            // subtract one for the same reason.
            queryableData = queryableData.Where((pcr, i) => i > 0);
            // Search box i filters identifier i. This depends on FindPeerGroup creating one search
            // string per identifier, in order. Matching is a case-insensitive substring test, and
            // blank boxes add no filter.
            foreach ((string st, int i) in SearchStrings.Select((st, i) => (st, i)))
            {
                if (!string.IsNullOrWhiteSpace(st))
                {
                    // The deconstructed loop variables are new on each iteration, so each deferred
                    // Where keeps its own box text and index.
                    queryableData = queryableData.Where(pcr => pcr.PeerCompareRowIdentifiers[i].Value.ToLower().Contains(st.ToLower()));
                }
            }
            // b stays true until the first sort key is applied. The first key uses OrderBy and
            // every later key uses ThenBy, keeping the client's sort priority order.
            var b = true;
            IOrderedQueryable<PeerCompareRow>? sortedData = null;
            foreach (var o in order)
            {
                // The client column index is mapped back to a data field by peeling off columns in
                // the same order OnAfterRenderAsync added them. col is local to each iteration and
                // is not changed after a lambda captures it, so the deferred sort sees the final
                // index.
                var col = o.Column;
                if (!PeerCompareSet.RestrictPeerCompareToClientShelfOnly)
                {
                    col--;
                }
                if (!string.IsNullOrWhiteSpace(PeerCompareSet.PriorityManufacturer))
                {
                    if (col == 0)
                    {
                        if (b)
                        {
                            b = false;
                            // The sort key is whether the row's manufacturer equals the priority
                            // manufacturer. false sorts before true, so "desc" lists priority rows
                            // first.
                            sortedData = o.Dir == "asc" ? queryableData.OrderBy(r => r.Manufacturer == PeerCompareSet.PriorityManufacturer) : queryableData.OrderByDescending(r => r.Manufacturer == PeerCompareSet.PriorityManufacturer);
                        }
                        else
                        {
                            sortedData = o.Dir == "asc" ? sortedData.ThenBy(r => r.Manufacturer == PeerCompareSet.PriorityManufacturer) : sortedData.ThenByDescending(r => r.Manufacturer == PeerCompareSet.PriorityManufacturer);
                        }
                        continue;
                    }
                    col--;
                }
                // Indexes below the identifier count address PeerCompareRowIdentifiers directly.
                // These values are compared as strings.
                if (col < PeerCompareSet.PeerCompareFieldInfoListIdentifiers.Count)
                {
                    if (b)
                    {
                        b = false;
                        sortedData = o.Dir == "asc" ? queryableData.OrderBy(r => r.PeerCompareRowIdentifiers[col].Value) : queryableData.OrderByDescending(r => r.PeerCompareRowIdentifiers[col].Value);
                    }
                    else
                    {
                        sortedData = o.Dir == "asc" ? sortedData.ThenBy(r => r.PeerCompareRowIdentifiers[col].Value) : sortedData.ThenByDescending(r => r.PeerCompareRowIdentifiers[col].Value);
                    }
                    continue;
                }
                col -= PeerCompareSet.PeerCompareFieldInfoListIdentifiers.Count;
                // After the identifiers, index 0 is the peer rating column when peer rating is
                // allowed. Otherwise there is no rating column, and index 0 is the first measure.
                if (col == 0)
                {
                    if (PeerCompareSet.AllowPeerRatingInPeerCompare)
                    {
                        // Sort by PeerRatingShelf
                        if (b)
                        {
                            b = false;
                            sortedData = o.Dir == "asc" ? queryableData.OrderBy(r => r.PeerRatingShelf) : queryableData.OrderByDescending(r => r.PeerRatingShelf);
                        }
                        else
                        {
                            sortedData = o.Dir == "asc" ? sortedData.ThenBy(r => r.PeerRatingShelf) : sortedData.ThenByDescending(r => r.PeerRatingShelf);
                        }
                    }
                    else
                    {
                        if (b)
                        {
                            b = false;
                            sortedData = o.Dir == "asc" ? queryableData.OrderBy(r => r.PeerCompareRowMeasures[col].Value) : queryableData.OrderByDescending(r => r.PeerCompareRowMeasures[col].Value);
                        }
                        else
                        {
                            sortedData = o.Dir == "asc" ? sortedData.ThenBy(r => r.PeerCompareRowMeasures[col].Value) : sortedData.ThenByDescending(r => r.PeerCompareRowMeasures[col].Value);
                        }
                    }
                    continue;
                }
                // Example with the shelf column, no priority manufacturer, 3 identifiers and peer
                // rating on: client column 5 becomes 4, then 1 after the identifiers, then 0 here,
                // which is measure 0.
                col--; // Account for PeerRatingShelf column
                if (col < PeerCompareSet.PeerCompareFieldInfoListMeasures.Count)
                {
                    if (!PeerCompareSet.AllowPeerRatingInPeerCompare)
                    {
                        // Without a rating column no slot was reserved for it, so the decrement
                        // above is undone to restore the measure index.
                        col++;
                    }
                    if (b)
                    {
                        b = false;
                        sortedData = o.Dir == "asc" ? queryableData.OrderBy(r => r.PeerCompareRowMeasures[col].Value) : queryableData.OrderByDescending(r => r.PeerCompareRowMeasures[col].Value);
                    }
                    else
                    {
                        sortedData = o.Dir == "asc" ? sortedData.ThenBy(r => r.PeerCompareRowMeasures[col].Value) : sortedData.ThenByDescending(r => r.PeerCompareRowMeasures[col].Value);
                    }
                    continue;
                }
                // Any index past all known columns is logged and that sort key is skipped. The
                // remaining keys still apply.
                Logger.LogWarning("Unexpected sort column index");
            }
            // If no sort key was applied, the filtered rows keep their stored order.
            List<PeerCompareRow> data = (sortedData ?? queryableData).ToList();
            var resultsCount = data.Count;
            var totalCount = PeerCompareSet.PeerCompareRows.Count - 1;
            // The summary text is set only when a filter removed rows. For example, 12 of 340
            // peers gives the localized message with 12 and 340; a full list clears it.
            SearchResults = resultsCount < totalCount ? Loc["PC_Search_Results", resultsCount, totalCount] : string.Empty;
            StateHasChanged();
            return JsonSerializer.Serialize(data, _jsonSerializerOptions);
        }
        /// <summary>
        /// Subscribed to SearchStrings.CollectionChanged in FindPeerGroup. Any edit to a search box
        /// asks the JS module to refresh the table without awaiting it.
        /// </summary>
        public void SearchChange(object? sender, NotifyCollectionChangedEventArgs e)
        {
            _ = JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "RefreshPeerCompareTable");
        }
        /// <summary>
        /// Always allows the render, but first consumes a pending teardown request, so the JS table
        /// is removed before the markup for the next stage renders.
        /// </summary>
        protected override bool ShouldRender()
        {
            if (DestroyPeerCompareTable)
            {
                DestroyPeerCompareTable = false;
                JSRuntime.ModuleInvokeVoidAsync(_ModuleName, "DestroyPeerCompareTable");
            }
            return true;
        }
        #region Security Finder
        /// <summary>
        /// Autocomplete lookup for the security picker. A failed lookup shows an error notice and
        /// yields no suggestions instead of throwing into the component.
        /// </summary>
        public async Task<IEnumerable<SearchValues>> SearchSecurities(string searchText)
        {
            try
            {
                return await SearchValuesService.Get(SearchType.FindForPeerCompare, searchText, "", 0, false);
            }
            catch
            {
                UserNotification.Notify(UserNotificationType.Error, Loc["PC_SENTENCE_ErrorLoadingAutoComplete"], "");
                return [];
            }
        }
        /// <summary>
        /// Resets to the list stage, then clears the selection through the SelectedSecurity setter,
        /// which also drops the loaded set and flags the table for teardown.
        /// </summary>
        public async Task clearSelection()
        {
            CancelComplianceEvent();
            SelectedSecurity = null;
        }
        /// <summary>
        /// The same button loads a peer group while the list stage is shown, and returns to the
        /// list from any other stage.
        /// </summary>
        public async Task FindPeerGroupOnClick()
        {
            if (PeerCompareState == PeerCompareState.PeerGroupList)
            {
                await FindPeerGroup();
                return;
            }
            CancelComplianceEvent();
        }
        public async Task FindPeerGroup()
        {
            try
            {
                // Nothing happens without a selection carrying a non-zero IdMatch. No notice is
                // shown in that case.
                if ((_selectedSecurity == null) || (_selectedSecurity.IdMatch == 0))
                {
                    return;
                }
                IsTaskRunning = true;
                BtnFindPeerGroupTxt = Loc["PC_BTN_LoadingPeerGroup"];
                Processing = true;
                // The old set is dropped and a render is forced before the service call, so the
                // page shows the loading state while the new set is fetched.
                PeerCompareSet = null;
                StateHasChanged();
                UserNotification.Notify(UserNotificationType.InfoSticky, Loc["PC_SENTENCE_LoadingPeerGroup"], "");
                PeerCompareSet = await PeerCompareSetService.Get(_selectedSecurity.IdMatch);
                // One empty search string per identifier keeps search box i aligned with
                // identifier i in GetDataSubset. The handler is attached only after the boxes are
                // filled, so filling them does not trigger refreshes.
                SearchStrings = new ObservableCollection<string>();
                PeerCompareSet.PeerCompareFieldInfoListIdentifiers.ForEach(o => SearchStrings.Add(string.Empty));
                SearchStrings.CollectionChanged += SearchChange!;
                SelectedPeerCompareRow = null;
                Processing = false;
                UserNotification.Notify(UserNotificationType.Success, Loc["PC_SENTENCE_SuccessLoadingPeerGroup"], "");
                // The table is built in OnAfterRenderAsync after this change renders, provided the
                // page is in the list stage.
                CreatePeerCompareTable = true;
                SecurityTypeName = PeerCompareSet.SecurityTypeName;
                var totalCount = PeerCompareSet.PeerCompareRows.Count;
                // The first row is not counted as a match. For example, 1,235 rows give "1,234"
                // with the current culture's grouping.
                MatchCount = string.Format("{0:n0}", (totalCount - 1));
                BtnFindPeerGroupTxt = Loc["PC_BTN_Find"];
                IsTaskRunning = false;
            }
            catch
            {
                // Any failure resets the button, counts and busy flags so the page can be used
                // again. PeerCompareSet is not restored in this path.
                UserNotification.Notify(UserNotificationType.Error, Loc["PC_SENTENCE_ErrorLoadingPeerGroup"], "");
                SelectedPeerCompareRow = null;
                SecurityTypeName = string.Empty;
                MatchCount = Loc["{0:n0}", 0];
                BtnFindPeerGroupTxt = Loc["PC_BTN_Find"];
                IsTaskRunning = false;
                Processing = false;
            }
        }
        #endregion
        #region Compliance Event

        /// <summary>
        /// Returns to the peer group list and discards any partly entered compliance data. The
        /// table is flagged for creation because ShowPerformanceForRow tears it down when leaving
        /// the list.
        /// </summary>
        public void CancelComplianceEvent()
        {
            ComplianceModel = new ComplianceModel();
            CreatePeerCompareTable = true;
            PeerCompareState = PeerCompareState.PeerGroupList;
            BtnFindPeerGroupTxt = Loc["PC_BTN_Find"];
        }

        /// <summary>
        /// Recommendation and disclosure events differ only in the event type set here. Both start
        /// at the investor information step.
        /// </summary>
        public void BeginComplianceEvent()
        {
            ComplianceModel.EventType = EventType.Recommendation;
            PeerCompareState = PeerCompareState.ComplianceEntry;
            ComplianceEntryState = ComplianceEntryState.InvestorInfo;
        }
        public void BeginDisclosureComplianceEvent()
        {
            ComplianceModel.EventType = EventType.Disclosure;
            PeerCompareState = PeerCompareState.ComplianceEntry;
            ComplianceEntryState = ComplianceEntryState.InvestorInfo;
        }
        /// <summary>
        /// Moves from the investor step to event details. It seeds one check response per
        /// recommendation reason and one empty note per required advisor note heading, or empty
        /// lists when no set is loaded.
        /// </summary>
        public void GetInvestor()
        {
            if (ComplianceModel == null)
            {
                return;
            }
            ComplianceModel.ComplianceCheckResponses = (PeerCompareSet?.RecommendationReasons ?? new List<RecommendationReason>()).Select(r => new ComplianceCheckResponseModel { CheckValue = r.ReasonText }).ToList();
            ComplianceModel.Notes = (PeerCompareSet?.ClientRequiredAdvisorNotes ?? new List<ClientRequiredAdvisorNote>()).Select(cr => new AdvisorNotePeerCompare { Heading = cr.HeadingText, Content = string.Empty }).ToList();
            ComplianceEntryState = ComplianceEntryState.EventDetails;
        }
        /// <summary>
        /// Completes a recommendation: blank notes are filled, then the request is built and its
        /// identity fields are overwritten from the user's claims. Persist is set before generating
        /// the PDFs, and the success step is shown only if generation produced a document.
        /// </summary>
        public async void SubmitComplianceEvent()
        {
            if ((PeerCompareSet == null) || (SelectedPeerCompareRow == null) || (ComplianceModel == null))
            {
                return;
            }
            var state = await AuthenticationStateTask;
            foreach (var n in this.ComplianceModel.Notes.Where(n => string.IsNullOrWhiteSpace(n.Content)))
            {
                // Every required note the advisor left empty gets a localized placeholder, so no
                // note in the stored event is blank.
                n.Content = Loc["PC_CONTENT_LeftBlankByAdvisor"];
            }
            var complianceEventRequest = CreateComplianceEventRequest();
            complianceEventRequest.LanguageCode = CurrentLangCode;
            complianceEventRequest.SubjectId = state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.ActAs.Subject).FirstOrDefault()?.Value;
            complianceEventRequest.Advisor.Email = state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.ActAs.Email).FirstOrDefault()?.Value;
            // When the act-as subject differs from the authenticated subject, the user is acting
            // for someone else, and the authenticated user's subject, full name and customer code
            // are recorded as the delegate.
            if (complianceEventRequest.SubjectId != state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.AuthAs.Subject).FirstOrDefault()?.Value)
            {
                complianceEventRequest.DelegateSubjectId = state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.AuthAs.Subject).FirstOrDefault()?.Value;
                complianceEventRequest.DelegateName = $"{state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.AuthAs.GivenName).FirstOrDefault()?.Value} {state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.AuthAs.FamilyName).FirstOrDefault()?.Value}";
                complianceEventRequest.DelegateCustomerCode = state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.AuthAs.CustomerCode).FirstOrDefault()?.Value;
            }
            complianceEventRequest.CurrentCustomerCode = state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.ActAs.CustomerCode).FirstOrDefault()?.Value;
            var strCustomerCodes = state.User.Claims.Where(c => c.Type == BRITEVEX.Shared.Auth.ActAs.CustomerCodes).FirstOrDefault()?.Value ?? string.Empty;
            // The parent code is the last entry of the comma-separated customer codes claim. For
            // example, "A,B,C" gives "C", and a missing claim gives an empty string.
            complianceEventRequest.ParentCustomerCode = strCustomerCodes.Split(',').Last();
            // update complianceEventRequest.ComplianceChecks
            complianceEventRequest.ComplianceChecks = ComplianceModel.ComplianceCheckResponses.Select(cr => new ComplianceCheck { CheckSelected = cr.Checked, CheckText = cr.CheckValue }).ToList();
            // update complianceEventRequest.AttributeComparisons
            complianceEventRequest.AttributeComparisons = PeerGroupComparisonsService.GeneratePeerGroupAttributeComparisons(PeerCompareSet, SelectedPeerCompareRow);
            // update complianceEventRequest.Email
            complianceEventRequest.Email = ComplianceModel.Email;
            // Persist marks this request as a stored event. GenerateCompliancePDFs uses it to
            // choose the recommendation completion messages.
            complianceEventRequest.Persist = true;
            if (await GenerateCompliancePDFs(complianceEventRequest))
            {
                ComplianceEntryState = ComplianceEntryState.Success;
            }
            StateHasChanged();
        }
        /// <summary>
        /// Builds the request shared by SubmitComplianceEvent and DownloadInvestorLetterNoEvent.
        /// Without a loaded set and a selected row it returns an empty request.
        /// </summary>
        public ComplianceEventCreateRequest CreateComplianceEventRequest()
        {
            if ((PeerCompareSet == null) || (SelectedPeerCompareRow == null))
            {
                return new ComplianceEventCreateRequest();
            }
            var complianceEventRequest = new ComplianceEventCreateRequest
            {
                SecurityTypeName = SecurityTypeName,
                SecurityInTypeCount = PeerCompareSet.ShelfCount,
                Current_Date = DateTime.Now,
            };
            // An investor is attached only when a first name was entered. A last name alone is
            // dropped.
            if (!string.IsNullOrEmpty(this.ComplianceModel.FirstName))
            {
                complianceEventRequest.Investor = new Investor
                {
                    FirstName = this.ComplianceModel.FirstName,
                    LastName = this.ComplianceModel.LastName
                };
            }
            // The advisor fields come from the authentication state captured at initialization.
            // SubmitComplianceEvent replaces Email afterward with a freshly read claim.
            complianceEventRequest.Advisor = new Advisor
            {
                FirstName = AuthenticationState.User.Claims.Where(c => c.Type == "act_as_given_name").FirstOrDefault()?.Value,
                LastName = AuthenticationState.User.Claims.Where(c => c.Type == "act_as_family_name").FirstOrDefault()?.Value,
                Email = AuthenticationState.User.Claims.Where(c => c.Type == "act_as_email").FirstOrDefault()?.Value
            };
            complianceEventRequest.Security = new EventSecurity
            {
                Type = SecurityTypeName,
                Name = SecurityName,
                SecurityCode = SecurityCode,
                MeasureValues = PeerGroupHelpers.GetCurrentSecurityMeasureValues(PeerCompareSet, SelectedPeerCompareRow),
                PeerRating = PeerGroupHelpers.GetCurrentSecurityPeerRating(PeerCompareSet, SelectedPeerCompareRow),
                SecurityCompany = Manufacturer
            };
            complianceEventRequest.PeerRatingEnabled = PeerCompareSet.AllowPeerRatingInPeerCompare;
            complianceEventRequest.PeerGroupSecurities = PeerGroupHelpers.GetPeerGroupComparedSecurities(PeerCompareSet, SelectedPeerCompareRow);
            complianceEventRequest.SecurityMeasureNames = PeerGroupHelpers.GetPeerGroupMeasureNames(PeerCompareSet);
            complianceEventRequest.PeerGroupMatches = PeerGroupHelpers.PeerGroupMatches(PeerCompareSet);
            complianceEventRequest.PeerGroupCount = MatchCount;
            complianceEventRequest.Account_Number = ComplianceModel.AccountNum;
            complianceEventRequest.Client_ID = ComplianceModel.ClientID;
            // Notes are attached only when at least one exists. Otherwise the request keeps its
            // default notes value.
            if (ComplianceModel.Notes?.Count > 0)
            {
                complianceEventRequest.Notes = ComplianceModel.Notes;
            }
            complianceEventRequest.EventType = ComplianceModel.EventType;
            // Reveal values and reveal field labels are paired by position through a join on
            // index. Positions present in only one list are dropped; for example, 3 values and 2
            // labels give 2 reveals.
            var rowValues = SelectedPeerCompareRow.PeerCompareRowReveals.Select((pcr, idx) => (pcr.Value, idx));
            var fieldNames = PeerCompareSet.PeerCompareFieldInfoListReveals.Select((pcfi, idx) => (pcfi.Label, idx));
            complianceEventRequest.Reveals = rowValues.Join(fieldNames, pcr => pcr.idx, pcfi => pcfi.idx, (pcr, pcfi) => new { Value = pcr.Value, Label = pcfi.Label }).Select(o => new Reveal(o.Label, o.Value)).ToList();
            return complianceEventRequest;
        }
        /// <summary>
        /// Produces the investor letter without recording an event, then downloads it if generation
        /// succeeded.
        /// </summary>
        public async void DownloadInvestorLetterNoEvent()
        {
            if ((PeerCompareSet == null) || (SelectedPeerCompareRow == null))
            {
                return;
            }
            var complianceEventRequest = CreateComplianceEventRequest();
            complianceEventRequest.AttributeComparisons = PeerGroupComparisonsService.GeneratePeerGroupAttributeComparisons(PeerCompareSet, SelectedPeerCompareRow);
            // Without a recorded event, the letter is produced as a Disclosure event, and Persist is
            // left unset.
            complianceEventRequest.EventType = EventType.Disclosure;
            if (await GenerateCompliancePDFs(complianceEventRequest))
            {
                await DownloadComponent.DownloadFileFromByteArray(InvestorLetterPDF, GeneratePDFFileName("performance_comparison"));
            }
            StateHasChanged();
        }
        /// <summary>
        /// Downloads the bytes kept by the last GenerateCompliancePDFs call. After a failed
        /// generation these are empty arrays.
        /// </summary>
        public async void DownloadInvestorLetterPDF()
        {
            await DownloadComponent.DownloadFileFromByteArray(InvestorLetterPDF, GeneratePDFFileName("performance_comparison"));
        }
        public async void DownloadReasonsWhyPDF()
        {
            await DownloadComponent.DownloadFileFromByteArray(ReasonsWhyLetterPDF, GeneratePDFFileName("reasons_for_recommendation"));
        }
        /// <summary>
        /// Called from the JS table when a row is chosen. It switches the page from the list to the
        /// slider view for that row. An unknown id or a missing set leaves the page as it is.
        /// </summary>
        [JSInvokable]
        public async Task ShowPerformanceForRow(Guid rowId)
        {
            if (PeerCompareSet == null)
            {
                return;
            }
            SelectedPeerCompareRow = PeerCompareSet.PeerCompareRows.Where(r => r.Id == rowId).FirstOrDefault();
            if (SelectedPeerCompareRow == null)
            {
                return;
            }
            // A fresh compliance model is started for each chosen row, carrying whether the
            // compliance checks are mandatory.
            ComplianceModel = new ComplianceModel { ComplianceChecksMandatory = PeerCompareSet.ComplianceChecksMandatory };
            // A negative NameIdentifier means the set has no name column, so the name is left
            // empty.
            SecurityName = PeerCompareSet.NameIdentifier < 0 ? "" : SelectedPeerCompareRow.PeerCompareRowIdentifiers[PeerCompareSet.NameIdentifier].Value;
            SecurityCode = SelectedPeerCompareRow.PeerCompareRowIdentifiers[PeerCompareSet.ComplianceIdentifier].Value;
            Manufacturer = SelectedPeerCompareRow.Manufacturer;
            // For annuity types, matched case-insensitively, the identifier labelled "policy
            // name", in any case, is appended to the name. For example, "Fund X" becomes "Fund X -
            // Policy Y".
            if (PeerCompareSet.SecurityTypeName.ToUpper().Contains("ANNUITY"))
            {
                var index = PeerCompareSet.PeerCompareFieldInfoListIdentifiers.FindIndex(x => x.Label.ToUpper() == "POLICY NAME");
                if (index >= 0)
                {
                    SecurityName = SecurityName + " - " + SelectedPeerCompareRow.PeerCompareRowIdentifiers[index].Value;
                }
            }
            await LoadSliders();
            PeerCompareState = PeerCompareState.SecuritySliders;
            BtnFindPeerGroupTxt = Loc["PC_BTN_ShowPeerGroup"];
            // The table teardown runs in ShouldRender during the render requested below, as the
            // page leaves the list stage.
            DestroyPeerCompareTable = true;
            StateHasChanged();
        }
        /// <summary>
        /// Requests one slider markup per measure, one after another. If any request fails, an
        /// error notice is shown and the sliders fetched before the failure are kept.
        /// </summary>
        private async Task LoadSliders()
        {
            SliderMarkupStrings = new();
            var sliderData = LoadSliderData();
            try
            {
                UserNotification.Notify(UserNotificationType.InfoSticky, Loc["PC_SENTENCE_LoadingRelativePerformanceCharts"], "");
                foreach (var sliderDataSet in sliderData)
                {
                    SliderMarkupStrings.Add(await PeerCompareSliderService.GetSlider(sliderDataSet.Label, sliderDataSet.Title, sliderDataSet.Value, sliderDataSet.LowLabel, sliderDataSet.HighLabel, sliderDataSet.MedianLabel, sliderDataSet.LowValue, sliderDataSet.HighValue, sliderDataSet.MedianValue));
                }
                UserNotification.Notify(UserNotificationType.Success, Loc["PC_SENTENCE_SuccessLoadingRelativePerformanceCharts"], "");
            }
            catch
            {
                UserNotification.Notify(UserNotificationType.Error, Loc["PC_SENTENCE_ErrorLoadingRelativePerformanceCharts"], "");
            }
        }
        /// <summary>
        /// Builds one slider input per measure. Index iMeasure lines up the measure info, the
        /// selected row's measure value and the set's low, high and median arrays, so these lists
        /// must share one order.
        /// </summary>
        private List<SliderDataSet> LoadSliderData()
        {
            if (PeerCompareSet == null)
            {
                return [];
            }
            var sliderData = new List<SliderDataSet>();
            foreach ((PeerCompareFieldInfoMeasure pcfi, int iMeasure) in PeerCompareSet.PeerCompareFieldInfoListMeasures.Select((pcfi, iMeasure) => (pcfi, iMeasure)))
            {
                sliderData.Add(new SliderDataSet
                {
                    Label = pcfi.Label,
                    Title = pcfi.Description,
                    Value = SelectedPeerCompareRow?.PeerCompareRowMeasures[iMeasure].Value,
                    LowLabel = Loc["PC_LBL_LowestPeerFund", pcfi.Label],
                    HighLabel = Loc["PC_LBL_HighestPeerFund", pcfi.Label],
                    MedianLabel = Loc["PC_LBL_Median"],
                    LowValue = PeerCompareSet.PeerCompareLowMeasures[iMeasure],
                    HighValue = PeerCompareSet.PeerCompareHighMeasures[iMeasure],
                    MedianValue = PeerCompareSet.PeerCompareMedianMeasures[iMeasure],
                });
            }
            return sliderData;
        }
        /// <summary>
        /// Attaches the slider data, calls the service, and stores the returned PDF bytes. It
        /// succeeds if either PDF has any bytes, and Persist chooses between the event messages and
        /// the plain PDF messages.
        /// </summary>
        public async Task<bool> GenerateCompliancePDFs(ComplianceEventCreateRequest complianceEventCreateRequest)
        {
            complianceEventCreateRequest.SliderDataSets = LoadSliderData();
            UserNotification.Notify(UserNotificationType.InfoSticky, Loc["PC_SENTENCE_Generating"], "");
            Processing = true;
            var success = false;
            try
            {
                ComplianceEventCreateResponse = await ComplianceEventService.GenerateCompliancePDFs(complianceEventCreateRequest);
                success = (ComplianceEventCreateResponse.InvestorLetterPDFByteData?.Length > 0) || (ComplianceEventCreateResponse.ReasonsWhyLetterPDFByteData?.Length > 0);
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "Exception in GenerateCompliancePDFs");
                // On an exception the response is replaced with an empty one, so
                // ComplianceEventCreateResponse is not null afterward and the result counts as a
                // failure.
                ComplianceEventCreateResponse = new ComplianceEventCreateResponse();
            }
            finally
            {
                // The busy flag is cleared on both the success and the failure path before the
                // outcome is reported.
                Processing = false;
            }
            if (success)
            {
                UserNotification.Notify(UserNotificationType.Success, complianceEventCreateRequest.Persist ? Loc["PC_HEAD_RecommendationComplete"] : Loc["PC_SENTENCE_SuccessGenerating"], "");
                ReasonsWhyLetterPDF = ComplianceEventCreateResponse.ReasonsWhyLetterPDFByteData;
                InvestorLetterPDF = ComplianceEventCreateResponse.InvestorLetterPDFByteData;
            }
            else
            {
                Logger.LogWarning("Compliance Event failed.");
                UserNotification.Notify(UserNotificationType.Error, complianceEventCreateRequest.Persist ? Loc["PC_SENTENCE_ComplianceEventFailed"] : Loc["PC_PDF_creation_failed"], "");
                // Failure clears both stored PDFs, so the download methods cannot return documents
                // from an earlier request.
                ReasonsWhyLetterPDF = [];
                InvestorLetterPDF = [];
            }
            return success;
        }
        #endregion
        [CascadingParameter] public Task<AuthenticationState> AuthenticationStateTask { get; set; } = null!;
        public List<MarkupString> SliderMarkupStrings { get; set; } = new();
        public string SearchResults { get; set; } = "";
        /// <summary>
        /// Bound to the search boxes. FindPeerGroup replaces this collection with one entry per
        /// identifier and subscribes SearchChange to it.
        /// </summary>
        public ObservableCollection<string> SearchStrings { get; set; } = new ObservableCollection<string>();
        public string MatchCount { get; set; } = string.Empty;
        public string BtnFindPeerGroupTxt { get; set; } = string.Empty;
        public string CurrentLangCode { get; set; } = string.Empty;
        public byte[] InvestorLetterPDF { get; set; } = [];
        public byte[] ReasonsWhyLetterPDF { get; set; } = [];
        [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }
        [CascadingParameter] public UserNotificationComponent? UserNotification { get; set; }
        /// <summary>
        /// Each instance of the page keeps its own processing flag.
        /// </summary>
        bool _Processing;
        /// <summary>
        /// Forwards to the processing modal only when the value actually changes, so repeated sets
        /// of the same value send no updates.
        /// </summary>
        public bool Processing
        {
            get => _Processing;
            set
            {
                if (_Processing != value)
                {
                    _Processing = value;
                    ProcessingModal?.UpdateState(value);
                }
            }
        }
        public PeerCompareState PeerCompareState { get; set; }
        public ComplianceModel ComplianceModel { get; set; } = new ComplianceModel();
        public ComplianceEntryState ComplianceEntryState { get; set; }
        private SearchValues _selectedSecurity = new SearchValues();
        /// <summary>
        /// Changing the selection drops the loaded set, flags the JS table for teardown and clears
        /// the sliders. Null can be stored even though the backing field is declared non-nullable.
        /// </summary>
        public SearchValues? SelectedSecurity
        {
            get => _selectedSecurity;
            set
            {
                if (_selectedSecurity != value)
                {
                    _selectedSecurity = value!;
                    PeerCompareSet = null;
                    DestroyPeerCompareTable = true;
                    SliderMarkupStrings = new List<MarkupString>();
                }
            }
        }
        [Inject] public IPeerCompareSliderService PeerCompareSliderService { get; set; } = null!;
        /// <summary>
        /// The loaded peer group. The first row is not treated as a peer: GetDataSubset skips it
        /// and the match counts subtract it.
        /// </summary>
        public PeerCompareSet? PeerCompareSet { get; set; }
        public PeerCompareRow? SelectedPeerCompareRow { get; set; }
        public bool ShowClientSettings { get; set; }
        public bool KeepGroupDefHidden { get; set; }
        public string SecurityTypeName { get; set; } = string.Empty;
        public string SecurityName { get; set; } = string.Empty;
        public string Manufacturer { get; set; } = string.Empty;
        public string SecurityCode { get; set; } = string.Empty;
        public string ShelfCount { get; set; } = string.Empty;
        public bool IsTaskRunning { get; set; }
        /// <summary>
        /// Null until GenerateCompliancePDFs first runs. After that it always holds a response.
        /// </summary>
        public ComplianceEventCreateResponse ComplianceEventCreateResponse { get; set; } = null!;
        public List<PeerCompareFieldInfoReveal> FieldInfoListReveals { get; set; } = new();
        public List<PeerCompareRowReveal> RowReveals { get; set; } = new();
        public List<string> RevealCategorization { get; set; } = new();
        public AuthenticationState AuthenticationState { get; set; } = null!;
        [Inject] public IPeerCompareSetService PeerCompareSetService { get; set; } = null!;
        [Inject] public IPeerGroupHelpersService PeerGroupHelpers { get; set; } = null!;
        [Inject] public ILogger<PeerCompareBase> Logger { get; set; } = null!;
        [Inject] public ISearchValuesService SearchValuesService { get; set; } = null!;
        [Inject] public IComplianceEventService ComplianceEventService { get; set; } = null!;
        [Inject] public IGeneratePeerGroupComparisonsService PeerGroupComparisonsService { get; set; } = null!;
        [Inject] public IRecommendationReasonsService RecommendationReasonsService { get; set; } = null!;
        [Inject] public IClientRequiredNoteService ClientRequiredNoteService { get; set; } = null!;
        [Inject] public ICustomerConfigurationService CustomerConfigurationService { get; set; } = null!;
        protected DownloadComponent DownloadComponent { get; set; } = null!;
        [Inject] public IJSRuntime JSRuntime { get; set; } = null!;
        /// <summary>
        /// With no naming policy set, rows serialize with their C# property names, matching the
        /// column data paths such as "PeerCompareRowIdentifiers.0.Value" given to the table.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions = new() { PropertyNameCaseInsensitive = false };
        /// <summary>
        /// Indexed by measure position modulo 2 to alternate the styling of measure columns.
        /// </summary>
        public static readonly string[] MeasureClasses = ["PeerCompareEvenMeasure", "PeerCompareOddMeasure"];
        /// <summary>
        /// Every JS call on this page goes through this module path.
        /// </summary>
        private static readonly string _ModuleName = "Pages/PeerCompare.razor.js";
        private const int takeWhenNotPrefetched = 10000;
        /// <summary>
        /// Spaces become hyphens. For example, "Growth Fund A" with "performance_comparison" gives
        /// "Growth-Fund-A_performance_comparison.pdf".
        /// </summary>
        public string GeneratePDFFileName(string documentTypeAppend)
        {
            return ($"{SecurityName.Replace(' ', '-')}_{documentTypeAppend}.pdf").Replace(' ', '-');
        }
    }
}
