/*
 * Renders the peer-comparison page as a hand-built render tree inside an ErrorBoundary. It draws
 * on the state and data held in PeerCompareBase: PeerCompareSet supplies the columns, rows and
 * feature flags, and PeerCompareState picks which section appears under the find bar. In the
 * peer-group-list state, a typeahead feeds SelectedSecurity and a button calls
 * FindPeerGroupOnClick. The result table then shows the selected security's row, per-column filter
 * inputs bound to SearchStrings, and low, median and high statistics; its links call
 * ShowPerformanceForRow or DisplayMoreDetails. The slider and compliance-entry states show
 * relative-performance markup, action buttons and a multi-step form whose step comes from
 * ComplianceEntryState and whose inputs write straight into ComplianceModel. Each helper that
 * takes a sequence argument opens a region with it, so its own sequence numbers restart at zero
 * without clashing with the caller's.
 */
#region Using Directives

using GrpcModels = BRITEVEX.PublicModels.V1_0.Api;

using BRITEVEX.PC.Blazor.Components;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;

#endregion
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Pages
{
    /// <summary>
    /// PeerCompare page component
    /// </summary>
    [Authorize(Policy = "PeerComparePolicy")]
    [Route("/peercompare")]
    public class PeerCompare : PeerCompareBase
    {
        /// <summary>
        /// Bare attribute with no value that is added to every element this class emits and written
        /// by hand into each raw markup string, so that stylesheet selectors keyed to it reach all
        /// of the page's output; a markup string that lacked it would miss those styles.
        /// </summary>
        private const string ScopeAttribute = "b-hejbftp4h7";

        /// <summary>
        /// Wraps the whole page in an ErrorBoundary, so that an unhandled exception from the child
        /// content replaces that content with ErrContent instead of propagating further. The
        /// boundary instance is stored in _errBoundary each time it renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ErrorBoundary>(0);
            // ErrContent receives the caught exception and builds the replacement content shown in
            // its place.
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", new RenderFragment(BuildPageContent));
            builder.AddComponentReferenceCapture(3, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }

        private void BuildPageContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FacadeComponent>(0);
            builder.AddComponentParameter(1, "ProductCode", "pc");
            builder.CloseComponent();
            builder.AddMarkupContent(2, "\n");
            // The find bar is rendered in every state, but it shows its label text and typeahead
            // only in the peer-group-list state.
            BuildFindBar(builder, 3);
            // Every section that reads PeerCompareSet sits behind this null check, so before a
            // peer group has been found only the find bar, the empty reveal modal and the download
            // component render.
            if (PeerCompareSet != null)
            {
                BuildPeerGroupDefinition(builder, 4);
                // The states are exclusive branches: the list state shows the peer-group table,
                // SecuritySliders shows relative performance with the action buttons, and
                // ComplianceEntry shows the compliance steps; in each of them the definition above
                // and the data notes below still render.
                if (this.PeerCompareState == PeerCompareState.PeerGroupList)
                {
                    BuildPeerGroupTable(builder, 5);
                }
                else
                {
                    if (this.PeerCompareState == PeerCompareState.SecuritySliders)
                    {
                        BuildSecuritySliders(builder, 6);
                    }
                    if (this.PeerCompareState == PeerCompareState.ComplianceEntry)
                    {
                        BuildComplianceEntry(builder, 7);
                    }
                }
                BuildDataNotes(builder, 8);
            }
            // The modal markup is present in every state, with or without a peer set; its body
            // stays empty until the three reveal lists are all set.
            BuildRevealModal(builder, 9);
            builder.AddMarkupContent(10, "\n");
            // DownloadComponent is always the last child, and its instance is captured into the
            // DownloadComponent property on each render.
            builder.OpenComponent<DownloadComponent>(11);
            builder.AddComponentReferenceCapture(12, value => DownloadComponent = (DownloadComponent)value);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the find row from a label, a typeahead and the find button. Outside the list
        /// state, the label text is empty and the typeahead is replaced by an empty div with the
        /// same column classes, so the button keeps its place in the grid.
        /// </summary>
        private void BuildFindBar(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "peergroupfind");
            builder.AddAttribute(2, "class", "container-fluid");
            builder.AddAttribute(3, ScopeAttribute);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            builder.AddAttribute(6, ScopeAttribute);
            builder.OpenElement(7, "label");
            builder.AddAttribute(8, "class", "col-12 col-lg-1 col-form-label fw-bolder fs-4");
            builder.AddAttribute(9, ScopeAttribute);
            // The localized find label appears only in the list state; in every other state an
            // empty string keeps the label element, and so the layout, in place.
            builder.AddContent(10, this.PeerCompareState == PeerCompareState.PeerGroupList ? Loc["PC_LBL_Find"] : "");
            builder.CloseElement();
            if (this.PeerCompareState == PeerCompareState.PeerGroupList)
            {
                builder.OpenComponent<BlazoredTypeaheadComponent>(11);
                builder.AddComponentParameter(12, "DisableClear", false);
                // The typeahead calls SearchSecurities with the typed text and shows the search
                // values it returns as candidates.
                builder.AddComponentParameter(13, "SearchMethod", new Func<string, Task<IEnumerable<GrpcModels.SearchValues>>>(SearchSecurities));
                builder.AddComponentParameter(14, "EnableDropDown", false);
                builder.AddComponentParameter(15, "ContainingDivClass", "col-12 col-lg-8 py-lg-2");
                builder.AddComponentParameter(16, "SelectedSearchValue", SelectedSecurity);
                // Hand-written two-way binding: the typeahead reports a new selection through this
                // callback, which stores it in SelectedSecurity. Because the callback is created
                // against this component, it also triggers a re-render, so the new value flows
                // back in as SelectedSearchValue.
                builder.AddComponentParameter(17, "SelectedSearchValueChanged", EventCallback.Factory.Create<GrpcModels.SearchValues>(this, value => { SelectedSecurity = value; }));
                builder.CloseComponent();
            }
            else
            {
                // This placeholder div carries the typeahead's column classes, so the button
                // column lines up the same way in every state.
                builder.AddMarkupContent(18, $"<div class=\"col-12 col-lg-8 py-lg-2\" {ScopeAttribute}></div>");
            }
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "col-12 col-lg-3 px-2 px-lg-1 py-3 py-lg-2 d-flex");
            builder.AddAttribute(21, ScopeAttribute);
            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FindPeerGroupOnClick));
            // The button is disabled while IsTaskRunning is true, so the browser ignores clicks
            // during a running task; its caption comes from BtnFindPeerGroupTxt.
            builder.AddAttribute(24, "disabled", IsTaskRunning);
            builder.AddAttribute(25, "class", "btn btn-primary flex-fill");
            builder.AddAttribute(26, ScopeAttribute);
            builder.AddContent(27, BtnFindPeerGroupTxt);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shows the criteria the peer group matched on. A sentence gives MatchCount, the set's
        /// shelf count and SecurityTypeName, then a one-row table puts the security type in the
        /// first column and one matched value under each match field's header.
        /// </summary>
        private void BuildPeerGroupDefinition(RenderTreeBuilder builder, int sequence)
        {
            var set = PeerCompareSet;

            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "peergroupdefinition");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "h2");
            builder.AddAttribute(4, "class", "mt-4 mb-3 text-uppercase text-primary");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, Loc["PC_HEAD_PeerGroupDefinition"]);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "h5 mb-3");
            builder.AddAttribute(10, ScopeAttribute);
            // The localizer indexer with arguments formats the localized sentence with these three
            // values, in this order.
            builder.AddContent(11, Loc["PC_SENTENCE_Matches", MatchCount, set.ShelfCount, SecurityTypeName]);
            builder.CloseElement();
            builder.AddMarkupContent(12, " \n");
            builder.OpenElement(13, "table");
            builder.AddAttribute(14, "class", "table");
            builder.AddAttribute(15, ScopeAttribute);
            builder.OpenElement(16, "thead");
            builder.AddAttribute(17, ScopeAttribute);
            builder.OpenElement(18, "tr");
            builder.AddAttribute(19, ScopeAttribute);
            builder.OpenElement(20, "th");
            // The security-type column takes whatever width the match columns leave: with match
            // widths 20 and 30 it gets 100 - 50 = 50%. Match widths that add up to more than 100
            // make this value negative.
            builder.AddAttribute(21, "style", $"width:{100 - set.PeerCompareFieldInfoMatches.Sum(pcfi => pcfi.ColumnWidthPercent)}%");
            builder.AddAttribute(22, ScopeAttribute);
            builder.AddContent(23, Loc["PC_COLHDR_SecurityType"]);
            builder.CloseElement();
            foreach (var match in set.PeerCompareFieldInfoMatches)
            {
                builder.OpenElement(24, "th");
                builder.AddAttribute(25, "style", $"width:{match.ColumnWidthPercent}%");
                builder.AddAttribute(26, ScopeAttribute);
                builder.OpenElement(27, "span");
                builder.AddAttribute(28, "title", match.Description);
                builder.AddAttribute(29, ScopeAttribute);
                builder.AddContent(30, match.Label);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n");
            builder.OpenElement(32, "tbody");
            builder.AddAttribute(33, ScopeAttribute);
            builder.OpenElement(34, "tr");
            builder.AddAttribute(35, ScopeAttribute);
            builder.OpenElement(36, "td");
            builder.AddAttribute(37, ScopeAttribute);
            builder.AddContent(38, set.SecurityTypeName);
            builder.CloseElement();
            // Match values are paired with field infos by position, so PeerCompareGroupMatchValues
            // must not be longer than PeerCompareFieldInfoMatches; if it is, the width lookup
            // below indexes past the end.
            foreach (var (matchValue, iColumn) in set.PeerCompareGroupMatchValues.Select((matchValue, iColumn) => (matchValue, iColumn)))
            {
                builder.OpenElement(39, "td");
                builder.AddAttribute(40, "style", $"width:{set.PeerCompareFieldInfoMatches[iColumn].ColumnWidthPercent}%");
                builder.AddAttribute(41, ScopeAttribute);
                builder.AddContent(42, matchValue);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds the peer-group table: a header row, the row of the selected security (row 0),
        /// then a footer holding per-column filter inputs, the SearchResults text and the low,
        /// median and high rows. The set's flags add optional shelf, priority and peer-rating
        /// columns, and every row adds the same optional cells in the same order so that the
        /// columns line up.
        /// </summary>
        private void BuildPeerGroupTable(RenderTreeBuilder builder, int sequence)
        {
            var set = PeerCompareSet;
            // The shelf column appears unless the comparison is restricted to the client's shelf
            // only.
            bool showShelf = !set.RestrictPeerCompareToClientShelfOnly;
            // A non-blank priority manufacturer adds a narrow column that marks that
            // manufacturer's securities with ✧.
            bool hasPriority = !string.IsNullOrWhiteSpace(set.PriorityManufacturer);
            // Both sums come from the field infos' ColumnWidthPercent values; the rows themselves
            // do not affect widths.
            int identifierWidth = set.PeerCompareFieldInfoListIdentifiers.Sum(pcfi => pcfi.ColumnWidthPercent);
            int measureWidth = set.PeerCompareFieldInfoListMeasures.Sum(pcfi => pcfi.ColumnWidthPercent);
            // Worked example: with the priority and shelf columns on, identifier widths 20, 15 and
            // 10 (45), and measure widths 10, 10 and 10 (30), remainingWidth is 100 - 3 - 3 - 45 =
            // 49. That is the share for the footer cell that sits under the rating and measure
            // columns.
            int remainingWidth = 100 - (hasPriority ? 3 : 0) - (showShelf ? 3 : 0) - identifierWidth;
            // The rating column gets whatever the measures leave of that share, 49 - 30 = 19 in
            // the example; the value is only used when peer rating is allowed.
            int ratingWidth = remainingWidth - measureWidth;
            // Counts the cells to the left of the measures in the statistics rows: the
            // identifiers, plus rating, priority and shelf when present. In the example that is 3
            // + 1 + 1 + 1 = 6, so the single label cell covers them all and the statistics values
            // sit under the measure headers.
            int labelColSpan = set.PeerCompareFieldInfoListIdentifiers.Count + (set.AllowPeerRatingInPeerCompare ? 1 : 0) + (hasPriority ? 1 : 0) + (showShelf ? 1 : 0);
            // Row 0 is treated as the selected security throughout the table; an empty
            // PeerCompareRows list makes this index fail before anything is drawn.
            var firstRow = set.PeerCompareRows[0];

            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "peergroupmain");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "h2");
            builder.AddAttribute(4, "class", "mt-4 mb-3 text-uppercase text-primary");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, Loc["PC_HEAD_PeerGroup"]);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "id", "dtFundListParent");
            builder.AddAttribute(10, ScopeAttribute);
            builder.OpenElement(11, "table");
            builder.AddAttribute(12, "class", "table");
            builder.AddAttribute(13, "id", "dtFundList");
            builder.AddAttribute(14, ScopeAttribute);
            builder.OpenElement(15, "thead");
            builder.AddAttribute(16, ScopeAttribute);

            // Column headers
            builder.OpenElement(17, "tr");
            builder.AddAttribute(18, ScopeAttribute);
            if (showShelf)
            {
                // The shelf header cell is blank; the shelf icon appears only in the data row
                // below.
                builder.AddMarkupContent(19, $"<th style=\"text-align:center;width:3%\" {ScopeAttribute}></th>");
            }
            if (hasPriority)
            {
                builder.OpenElement(20, "th");
                builder.AddAttribute(21, "style", "text-align:center;width:3%");
                builder.AddAttribute(22, ScopeAttribute);
                builder.OpenElement(23, "span");
                builder.AddAttribute(24, "title", Loc["PC_LBL_PriorityManufacturer"]);
                builder.AddAttribute(25, ScopeAttribute);
                builder.AddMarkupContent(26, "✧");
                builder.CloseElement();
                builder.CloseElement();
            }
            foreach (var identifierInfo in set.PeerCompareFieldInfoListIdentifiers)
            {
                builder.OpenElement(27, "th");
                builder.AddAttribute(28, "style", $"width:{identifierInfo.ColumnWidthPercent}%");
                builder.AddAttribute(29, ScopeAttribute);
                builder.OpenElement(30, "span");
                builder.AddAttribute(31, "title", identifierInfo.Description);
                builder.AddAttribute(32, ScopeAttribute);
                builder.AddContent(33, identifierInfo.Label);
                builder.CloseElement();
                builder.CloseElement();
            }
            if (set.AllowPeerRatingInPeerCompare)
            {
                builder.OpenElement(34, "th");
                // The rating header uses the leftover ratingWidth and states its 0-10 scale on a
                // second line.
                builder.AddAttribute(35, "style", $"width:{ratingWidth}%;text-align:center");
                builder.AddAttribute(36, ScopeAttribute);
                builder.AddContent(37, Loc["PC_SA_COLHDR_PeerRating"]);
                // Raw markup, so the scope attribute is written into the br tag text by hand.
                builder.AddMarkupContent(38, $"<br {ScopeAttribute}>(0-10)");
                builder.CloseElement();
            }
            foreach (var measureInfo in set.PeerCompareFieldInfoListMeasures)
            {
                builder.OpenElement(39, "th");
                builder.AddAttribute(40, "style", $"width:{measureInfo.ColumnWidthPercent}%;text-align:center");
                builder.AddAttribute(41, ScopeAttribute);
                builder.OpenElement(42, "span");
                builder.AddAttribute(43, "title", measureInfo.Description);
                builder.AddAttribute(44, ScopeAttribute);
                builder.AddContent(45, measureInfo.Label);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(46, "\n");

            // Selected security
            builder.OpenElement(47, "tr");
            builder.AddAttribute(48, ScopeAttribute);
            if (showShelf)
            {
                builder.OpenElement(49, "td");
                builder.AddAttribute(50, "style", "text-align:center;width:3%");
                builder.AddAttribute(51, ScopeAttribute);
                builder.OpenElement(52, "span");
                // The hover text and the icon colour both follow row 0's OnShelf flag: green with
                // the on-shelf sentence, red with the not-on-shelf one.
                builder.AddAttribute(53, "title", firstRow.OnShelf ? Loc["SA_SENTENCE_OnShelf"] : Loc["SA_SENTENCE_NotOnShelf"]);
                builder.AddAttribute(54, ScopeAttribute);
                builder.AddMarkupContent(55, ShelfIcon(firstRow.OnShelf ? "green" : "red"));
                builder.CloseElement();
                builder.CloseElement();
            }
            if (hasPriority)
            {
                builder.OpenElement(56, "td");
                builder.AddAttribute(57, "style", "color:#0056b3;font-weight:bold;text-align:center;width:3%");
                builder.AddAttribute(58, "class", "bkwhite");
                builder.AddAttribute(59, ScopeAttribute);
                builder.OpenElement(60, "a");
                builder.AddAttribute(61, "style", "color:#0056b3; font-weight:bold; text-decoration:none;");
                builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPerformanceForFirstRow));
                // Clicking opens the performance view for row 0; preventDefault keeps the "#" href
                // from navigating or scrolling the page.
                builder.AddEventPreventDefaultAttribute(63, "onclick", true);
                builder.AddAttribute(64, "href", "#");
                builder.AddAttribute(65, ScopeAttribute);
                builder.OpenElement(66, "span");
                builder.AddAttribute(67, "title", Loc["PC_Title_Show_Performance"]);
                builder.AddAttribute(68, ScopeAttribute);
                // The mark appears only when row 0's manufacturer equals the priority manufacturer
                // under ordinal, case-sensitive string equality; otherwise the cell holds an empty
                // link.
                builder.AddContent(69, firstRow.Manufacturer == set.PriorityManufacturer ? "✧" : "");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            // Each identifier cell is a link. The column whose index equals ComplianceIdentifier
            // opens the security-details modal in normal weight, and every other column shows row
            // 0's performance in bold. Widths are looked up by the same index, so a row must not
            // have more identifiers than there are identifier field infos.
            foreach (var (identifier, iColumn) in firstRow.PeerCompareRowIdentifiers.Select((identifier, iColumn) => (identifier, iColumn)))
            {
                // A ComplianceIdentifier outside the column range, such as a negative value,
                // simply turns every column into a performance link.
                bool isComplianceColumn = iColumn == set.ComplianceIdentifier;
                builder.OpenElement(70, "td");
                builder.AddAttribute(71, "style", isComplianceColumn
                    ? $"width:{set.PeerCompareFieldInfoListIdentifiers[iColumn].ColumnWidthPercent}%; color:#0056b3"
                    : $"width:{set.PeerCompareFieldInfoListIdentifiers[iColumn].ColumnWidthPercent}%; color:#0056b3; font-weight:bold");
                builder.AddAttribute(72, "class", "bkwhite");
                builder.AddAttribute(73, ScopeAttribute);
                builder.OpenElement(74, "a");
                if (isComplianceColumn)
                {
                    builder.AddAttribute(75, "style", "color:#0056b3; text-decoration:none");
                    // The lambda reads PeerCompareSet when it is clicked, not the set captured at
                    // render time, and passes row 0's reveal values and the set's reveal field
                    // infos to DisplayMoreDetails.
                    builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DisplayMoreDetails(PeerCompareSet.PeerCompareRows[0].PeerCompareRowReveals, PeerCompareSet.PeerCompareFieldInfoListReveals)));
                }
                else
                {
                    builder.AddAttribute(77, "style", "color:#0056b3; font-weight:bold; text-decoration:none");
                    builder.AddAttribute(78, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPerformanceForFirstRow));
                }
                builder.AddEventPreventDefaultAttribute(79, "onclick", true);
                builder.AddAttribute(80, "href", "#");
                builder.AddAttribute(81, ScopeAttribute);
                builder.OpenElement(82, "span");
                builder.AddAttribute(83, "title", isComplianceColumn ? Loc["PC_LBL_SecurityDetails"] : Loc["PC_Title_Show_Performance"]);
                builder.AddAttribute(84, ScopeAttribute);
                builder.AddContent(85, identifier.Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            if (set.AllowPeerRatingInPeerCompare)
            {
                builder.OpenElement(86, "td");
                builder.AddAttribute(87, "style", $"color:#0056b3;font-weight:bold; text-align:center; width:{ratingWidth}%");
                builder.AddAttribute(88, "class", "bkwhite");
                builder.AddAttribute(89, ScopeAttribute);
                // A row without a shelf rating shows a fixed N/A with a hover title instead of a
                // performance link.
                if (firstRow.PeerRatingShelf.HasValue)
                {
                    builder.OpenElement(90, "a");
                    builder.AddAttribute(91, "style", "color:#0056b3; font-weight:bold; text-decoration:none");
                    builder.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowPerformanceForFirstRow));
                    builder.AddEventPreventDefaultAttribute(93, "onclick", true);
                    builder.AddAttribute(94, "href", "#");
                    builder.AddAttribute(95, ScopeAttribute);
                    builder.OpenElement(96, "span");
                    builder.AddAttribute(97, "title", Loc["PC_Title_Show_Performance"]);
                    builder.AddAttribute(98, ScopeAttribute);
                    builder.AddContent(99, firstRow.PeerRatingShelf.Value);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                else
                {
                    builder.AddMarkupContent(100, $"<span title='Security is not on shelf' {ScopeAttribute}>N/A</span>");
                }
                builder.CloseElement();
            }
            // Measure cells are matched to the measure field infos by position, as the identifiers
            // are. A null measure shows N/A; a present one uses the n3 format, so 1234.5 shows as
            // 1,234.500 under an en-US culture.
            foreach (var (measure, iColumn) in firstRow.PeerCompareRowMeasures.Select((measure, iColumn) => (measure, iColumn)))
            {
                builder.OpenElement(101, "td");
                builder.AddAttribute(102, "style", $"width:{set.PeerCompareFieldInfoListMeasures[iColumn].ColumnWidthPercent}%; color:#0056b3; font-weight:bold");
                builder.AddAttribute(103, "class", "peergroupselectedmeasure");
                builder.AddAttribute(104, ScopeAttribute);
                builder.AddContent(105, measure.Value.HasValue ? $"{measure.Value:n3}" : "N/A");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(106, "\n");

            // Search filters and statistics
            builder.OpenElement(107, "tfoot");
            builder.AddAttribute(108, ScopeAttribute);
            builder.OpenElement(109, "tr");
            builder.AddAttribute(110, ScopeAttribute);
            if (showShelf)
            {
                // Blank footer cells keep the optional shelf and priority columns aligned with the
                // header and data rows.
                builder.AddMarkupContent(111, $"<th style=\"text-align:center;width:3%\" {ScopeAttribute}></th>");
            }
            if (hasPriority)
            {
                builder.AddMarkupContent(112, $"<th class=\"bkwhite\" style='text-align:center;width:3%' {ScopeAttribute}></th>");
            }
            // There is one filter input per identifier column, bound to SearchStrings at the same
            // index, so SearchStrings needs at least as many entries as there are identifier field
            // infos.
            foreach (var (identifierInfo, iColumn) in set.PeerCompareFieldInfoListIdentifiers.Select((pcfi, iColumn) => (pcfi, iColumn)))
            {
                builder.OpenElement(113, "th");
                builder.AddAttribute(114, "style", $"width:{identifierInfo.ColumnWidthPercent}%");
                builder.AddAttribute(115, ScopeAttribute);
                builder.OpenElement(116, "input");
                builder.AddAttribute(117, "type", "text");
                builder.AddAttribute(118, "placeholder", identifierInfo.Label);
                builder.AddAttribute(119, "style", "margin:0; padding:0; width:100%");
                builder.AddAttribute(120, "value", BindConverter.FormatValue(SearchStrings[iColumn]));
                // oninput writes on every keystroke, unlike the note textareas, which bind on
                // change. Each foreach iteration gets its own iColumn, so each closure writes its
                // own slot, and the binder re-renders this component after the write.
                builder.AddAttribute(121, "oninput", EventCallback.Factory.CreateBinder(this, value => { SearchStrings[iColumn] = value; }, SearchStrings[iColumn]));
                // Marks value as the attribute that this input event updates, so the renderer
                // records the browser's new value and doesn't overwrite text the user is typing.
                builder.SetUpdatesAttributeName("value");
                builder.AddAttribute(122, ScopeAttribute);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(123, "th");
            builder.AddAttribute(124, "style", $"width:{remainingWidth}%; text-align:center");
            builder.AddAttribute(125, "class", "colvalueright bkwhite");
            // The footer cell spans all measure columns plus the rating column when it is allowed,
            // and it shows the SearchResults text in the width held in remainingWidth.
            builder.AddAttribute(126, "colspan", set.PeerCompareFieldInfoListMeasures.Count + (set.AllowPeerRatingInPeerCompare ? 1 : 0));
            builder.AddAttribute(127, "id", "infoLocation");
            builder.AddAttribute(128, ScopeAttribute);
            builder.AddContent(129, SearchResults);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(130, "\n");
            // The three statistics rows share one helper but get distinct sequence numbers, so
            // each keeps its own region when the tree is diffed.
            AddStatisticsRow(builder, 131, "PC_ROWHDR_Low", set.PeerCompareLowMeasures, measureWidth, labelColSpan);
            builder.AddMarkupContent(132, "\n");
            AddStatisticsRow(builder, 133, "PC_ROWHDR_Median", set.PeerCompareMedianMeasures, measureWidth, labelColSpan);
            builder.AddMarkupContent(134, "\n");
            AddStatisticsRow(builder, 135, "PC_ROWHDR_High", set.PeerCompareHighMeasures, measureWidth, labelColSpan);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds one statistics row: a right-aligned bold label spanning labelColSpan cells, then
        /// one cell per value. Values are paired by index with the measure field infos for width
        /// and with MeasureClasses for alternating classes, so values must not outnumber the
        /// measure columns.
        /// </summary>
        private void AddStatisticsRow(RenderTreeBuilder builder, int sequence, string labelKey, IEnumerable<double?> values, int measureWidth, int labelColSpan)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "tr");
            builder.AddAttribute(1, ScopeAttribute);
            builder.OpenElement(2, "td");
            // The label cell's width is the complement of the measure width: 100 - 30 = 70% in the
            // table example.
            builder.AddAttribute(3, "style", $"width:{100 - measureWidth}%");
            builder.AddAttribute(4, "class", "colvalueright");
            builder.AddAttribute(5, "colspan", labelColSpan);
            builder.AddAttribute(6, ScopeAttribute);
            builder.OpenElement(7, "strong");
            builder.AddAttribute(8, ScopeAttribute);
            builder.AddContent(9, Loc[labelKey]);
            builder.CloseElement();
            builder.CloseElement();
            foreach (var (value, iColumn) in values.Select((value, iColumn) => (value, iColumn)))
            {
                builder.OpenElement(10, "td");
                builder.AddAttribute(11, "style", $"width:{PeerCompareSet.PeerCompareFieldInfoListMeasures[iColumn].ColumnWidthPercent}%");
                // Even columns take MeasureClasses[0] and odd columns MeasureClasses[1], and a
                // null entry becomes an empty class; once there are two values, MeasureClasses
                // needs at least two entries.
                builder.AddAttribute(12, "class", MeasureClasses[iColumn % 2] ?? "");
                builder.AddAttribute(13, ScopeAttribute);
                // Interpolating a null double? yields an empty string, so missing statistics show
                // as blank cells here, unlike the N/A used in the selected row.
                builder.AddContent(14, $"{value:n3}");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Returns raw SVG markup of a shelf outline drawn with the given stroke colour. Because it
        /// is inserted as markup rather than built element by element, the scope attribute is
        /// written into both the svg text and the path text.
        /// </summary>
        private static string ShelfIcon(string color)
        {
            return $"<svg xmlns='http://www.w3.org/2000/svg' width='16' height='16' stroke='{color}' viewBox='0 0 16 16' {ScopeAttribute}><path d='M2.5 0a.5.5 0 0 1 .5.5V2h10V.5a.5.5 0 0 1 1 0v15a.5.5 0 0 1-1 0V15H3v.5a.5.5 0 0 1-1 0V.5a.5.5 0 0 1 .5-.5zM3 14h10v-3H3v3zm0-4h10V7H3v3zm0-4h10V3H3v3z' {ScopeAttribute}></path></svg>";
        }

        /// <summary>
        /// The row is resolved at click time, so this always opens whichever row is at index 0 of
        /// the current PeerCompareSet.
        /// </summary>
        private Task ShowPerformanceForFirstRow()
        {
            return ShowPerformanceForRow(PeerCompareSet.PeerCompareRows[0].Id);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so actions are disabled when there is no set, when
        /// there is no selected row, or when the set restricts actions to the shelf and the
        /// selected row is off it. For example, RestrictActionsToShelf true with OnShelf false
        /// gives true.
        /// </summary>
        private bool AreActionsDisabled()
        {
            return PeerCompareSet == null || SelectedPeerCompareRow == null || PeerCompareSet.RestrictActionsToShelf && !SelectedPeerCompareRow.OnShelf;
        }

        /// <summary>
        /// NameIdentifier is used as the column index of the security name, and a negative value
        /// means there is none; this check guards every call to SelectedSecurityName.
        /// </summary>
        private bool HasSelectedSecurityName()
        {
            return PeerCompareSet != null && SelectedPeerCompareRow != null && PeerCompareSet.NameIdentifier >= 0;
        }

        /// <summary>
        /// Callers must check HasSelectedSecurityName first, because a null selection or a negative
        /// index would fail here.
        /// </summary>
        private string SelectedSecurityName()
        {
            return SelectedPeerCompareRow.PeerCompareRowIdentifiers[PeerCompareSet.NameIdentifier].Value;
        }

        /// <summary>
        /// Builds the relative-performance view: a heading with the selected security's name when
        /// one is known, the PDF, recommend and disclose buttons that the set's flags allow, and
        /// one div per slider markup string, numbered from zero.
        /// </summary>
        private void BuildSecuritySliders(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container-fluid");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row");
            builder.AddAttribute(5, ScopeAttribute);
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-md-6 col-12");
            builder.AddAttribute(8, ScopeAttribute);
            builder.OpenElement(9, "h2");
            builder.AddAttribute(10, "id", "relativeperformanceh2");
            builder.AddAttribute(11, "class", "mt-4 mb-3 text-uppercase text-primary");
            builder.AddAttribute(12, ScopeAttribute);
            builder.AddContent(13, Loc["PC_HEAD_RelativePerformance"]);
            builder.CloseElement();
            if (HasSelectedSecurityName())
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "id", "relativeperformancetitle");
                builder.AddAttribute(16, "class", "h5 mb-3");
                builder.AddAttribute(17, ScopeAttribute);
                builder.AddContent(18, SelectedSecurityName());
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(19, "\n");
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-md-6 col-12");
            builder.AddAttribute(22, ScopeAttribute);
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "text-end");
            builder.AddAttribute(25, ScopeAttribute);
            // The null-conditional with "?? false" treats a missing set as having every action
            // turned off.
            if (PeerCompareSet?.AllowPDF ?? false)
            {
                AddActionButton(builder, 26, "pdfbutton", DownloadInvestorLetterNoEvent, "PDF");
            }
            if (PeerCompareSet?.AllowRecommendations ?? false)
            {
                // Each button has its own sequence number, so turning one flag off does not shift
                // the others in the diff.
                AddActionButton(builder, 27, "recommendbutton", BeginComplianceEvent, Loc["PC_BTN_Recommend"]);
            }
            if (PeerCompareSet?.AllowDisclosures ?? false)
            {
                AddActionButton(builder, 28, "disclosebutton", BeginDisclosureComplianceEvent, Loc["PC_BTN_Disclose"]);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(29, "\n");
            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "pt-3 px-2");
            builder.AddAttribute(32, ScopeAttribute);
            if (SliderMarkupStrings != null)
            {
                // Position-numbered ids such as slider-0 and slider-1 let each slider be addressed
                // by index; the compliance chart uses slider-entry-n for the same strings, so the
                // two sets of ids never collide.
                foreach (var (slider, idx) in SliderMarkupStrings.Select((slider, idx) => (slider, idx)))
                {
                    builder.OpenElement(33, "div");
                    builder.AddAttribute(34, "class", "my-3");
                    builder.AddAttribute(35, "id", $"slider-{idx}");
                    builder.AddAttribute(36, ScopeAttribute);
                    builder.AddContent(37, slider);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds one action button in its own inline block. All buttons share AreActionsDisabled,
        /// evaluated on each render, so they enable and disable together. Wrapping the Action in an
        /// EventCallback re-renders this component after the handler returns.
        /// </summary>
        private void AddActionButton(RenderTreeBuilder builder, int sequence, string id, Action onClick, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-inline-block align-top p-1");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "button");
            builder.AddAttribute(4, "id", id);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddAttribute(6, "disabled", AreActionsDisabled());
            builder.AddAttribute(7, "class", "btn btn-primary py-2 fs-5 fw-lighter flex-fill compliance-event-button");
            builder.AddAttribute(8, ScopeAttribute);
            builder.AddContent(9, text);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Lays out the compliance step as a header and a two-part row. The left part is the slider
        /// chart on every step except EventDetails, which shows the notes editor instead; the right
        /// part is the investor form, the event-details form or the success panel, chosen by
        /// ComplianceEntryState.
        /// </summary>
        private void BuildComplianceEntry(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "compliancerecommend");
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "row");
            builder.AddAttribute(5, ScopeAttribute);
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "col-md-12 compliance-header");
            builder.AddAttribute(8, ScopeAttribute);
            builder.OpenElement(9, "h2");
            builder.AddAttribute(10, "id", "complianceentryheader");
            builder.AddAttribute(11, "class", "mt-4 mb-3 text-uppercase text-primary");
            builder.AddAttribute(12, ScopeAttribute);
            builder.AddContent(13, Loc["PC_SENTENCE_Disclosing"]);
            builder.CloseElement();
            builder.AddMarkupContent(14, $"\n<hr {ScopeAttribute}>");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n");
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row");
            builder.AddAttribute(18, ScopeAttribute);
            if (this.ComplianceEntryState != ComplianceEntryState.EventDetails)
            {
                BuildComplianceChart(builder, 19);
            }
            else
            {
                BuildComplianceNotes(builder, 20);
            }
            if (this.ComplianceEntryState == ComplianceEntryState.InvestorInfo)
            {
                // The investor form variant follows EventType; with a null ComplianceModel or any
                // other event type, the InvestorInfo step draws no form at all.
                if (this.ComplianceModel?.EventType == GrpcModels.EventType.Recommendation)
                {
                    // The recommendation and disclosure forms use different sequence numbers, so a
                    // change of EventType replaces the form instead of diffing one into the other.
                    BuildInvestorForm(builder, 21, false);
                }
                if (this.ComplianceModel?.EventType == GrpcModels.EventType.Disclosure)
                {
                    BuildInvestorForm(builder, 22, true);
                }
            }
            if (this.ComplianceEntryState == ComplianceEntryState.EventDetails)
            {
                BuildEventDetailsForm(builder, 23);
            }
            if (this.ComplianceEntryState == ComplianceEntryState.Success)
            {
                BuildSuccess(builder, 24);
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Heading shared by the chart and notes panes. The span is always rendered, but it stays
        /// empty when there is no selected row or no name column.
        /// </summary>
        private void AddSecurityNameHeading(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "h3");
            builder.AddAttribute(1, ScopeAttribute);
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "fundnameCompliancePages");
            builder.AddAttribute(4, ScopeAttribute);
            if (HasSelectedSecurityName())
            {
                builder.AddContent(5, SelectedSecurityName());
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Repeats the slider markup beside the compliance form with the slider class and
        /// slider-entry ids; a null SliderMarkupStrings leaves the image div empty under the
        /// heading.
        /// </summary>
        private void BuildComplianceChart(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "complianceEventChartDiv");
            builder.AddAttribute(2, "class", "col-md-8 recommend-info-chart");
            builder.AddAttribute(3, ScopeAttribute);
            AddSecurityNameHeading(builder, 4);
            builder.AddMarkupContent(5, "\n");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "chartImageDiv");
            builder.AddAttribute(8, ScopeAttribute);
            if (SliderMarkupStrings != null)
            {
                foreach (var (slider, idx) in SliderMarkupStrings.Select((slider, idx) => (slider, idx)))
                {
                    builder.OpenElement(9, "div");
                    builder.AddAttribute(10, "class", "slider");
                    builder.AddAttribute(11, "id", $"slider-entry-{idx}");
                    builder.AddAttribute(12, ScopeAttribute);
                    builder.AddContent(13, slider);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Shows one heading and one textarea per note in ComplianceModel.Notes, each writing back
        /// to the note at the same index. This pane is drawn only on the EventDetails step, and
        /// ComplianceModel must be non-null there because Notes is read without a null check.
        /// </summary>
        private void BuildComplianceNotes(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "complianceEventNotesDiv");
            builder.AddAttribute(2, "class", "col-md-8 recommend-info-chart");
            builder.AddAttribute(3, ScopeAttribute);
            AddSecurityNameHeading(builder, 4);
            builder.AddMarkupContent(5, $"\n<br {ScopeAttribute}>\n");
            builder.OpenElement(6, "h3");
            builder.AddAttribute(7, ScopeAttribute);
            builder.AddContent(8, Loc["PC_HEAD_InternalNotes"]);
            builder.CloseElement();
            foreach (var (note, index) in this.ComplianceModel.Notes.Select((note, index) => (note, index)))
            {
                builder.OpenElement(9, "h4");
                builder.AddAttribute(10, ScopeAttribute);
                builder.AddContent(11, note.Heading);
                builder.CloseElement();
                builder.AddMarkupContent(12, "\n");
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "form-group");
                builder.AddAttribute(15, ScopeAttribute);
                builder.OpenElement(16, "textarea");
                // The browser limits each note to 1500 characters as it is typed.
                builder.AddAttribute(17, "maxlength", "1500");
                builder.AddAttribute(18, "class", "mb-3");
                builder.AddAttribute(19, "value", BindConverter.FormatValue(this.ComplianceModel.Notes[index].Content));
                // onchange fires when the edited textarea is committed, such as when it loses
                // focus, so Content updates once per edit rather than once per keystroke; the
                // captured index chooses which note receives the text.
                builder.AddAttribute(20, "onchange", EventCallback.Factory.CreateBinder(this, value => { this.ComplianceModel.Notes[index].Content = value; }, this.ComplianceModel.Notes[index].Content));
                builder.SetUpdatesAttributeName("value");
                builder.AddAttribute(21, ScopeAttribute);
                builder.AddContent(22, this.ComplianceModel.Notes[index].Content);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps the investor fields in an EditForm over ComplianceModel, and GetInvestor runs only
        /// after the form's validation passes. The disclosure flag picks the container id and is
        /// passed on to decide which fields appear; the fields never use the EditContext argument.
        /// </summary>
        private void BuildInvestorForm(RenderTreeBuilder builder, int sequence, bool disclosure)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", disclosure ? "discloseInvestorForm" : "recommendInvestorForm");
            builder.AddAttribute(2, "class", "col-md-4 recommend-info-form");
            builder.AddAttribute(3, ScopeAttribute);
            builder.OpenElement(4, "h3");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, Loc["PC_HEAD_InvestorInformation"]);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n");
            builder.OpenComponent<EditForm>(8);
            builder.AddComponentParameter(9, "Model", this.ComplianceModel);
            builder.AddComponentParameter(10, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, GetInvestor));
            builder.AddAttribute(11, "ChildContent", new RenderFragment<EditContext>(context => fieldsBuilder => BuildInvestorFields(fieldsBuilder, disclosure)));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// This method opens no region because it runs as the EditForm's child fragment, which
        /// starts its own sequence space. It adds the validator and summary, the required name
        /// fields, then optional email, client id and account number fields chosen by event type
        /// and the set's flags, and finally the cancel and continue buttons.
        /// </summary>
        private void BuildInvestorFields(RenderTreeBuilder builder, bool disclosure)
        {
            // The prefixes form the element ids, for example recommendFName for a recommendation's
            // first name and recommendationContinue for its submit button.
            string idPrefix = disclosure ? "disclose" : "recommend";
            string buttonPrefix = disclosure ? "disclose" : "recommendation";

            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\n");
            builder.OpenComponent<ValidationSummary>(2);
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\n\n");
            // Both name fields are always shown and always required, for either event type.
            AddInputField(builder, 4, "discloseinput", "PC_LBL_FirstName", idPrefix + "FName", null, true,
                this.ComplianceModel.FirstName, value => { this.ComplianceModel.FirstName = value; }, () => this.ComplianceModel.FirstName);
            builder.AddMarkupContent(5, "\n");
            AddInputField(builder, 6, "discloseinput", "PC_LBL_LastName", idPrefix + "LName", null, true,
                this.ComplianceModel.LastName, value => { this.ComplianceModel.LastName = value; }, () => this.ComplianceModel.LastName);
            // Email rules: a disclosure always asks for a required email. A recommendation shows
            // the email field only when the set allows investor email, and
            // RecommendationRequiresInvestorEmail then decides whether it is required or labelled
            // optional; with the allow flag off, no email field appears.
            if (disclosure)
            {
                builder.AddMarkupContent(7, "\n");
                AddInputField(builder, 8, "discloseinput", "PC_LBL_Email", "discloseEmail", "email", true,
                    this.ComplianceModel.Email, value => { this.ComplianceModel.Email = value; }, () => this.ComplianceModel.Email);
            }
            else if (PeerCompareSet?.RecommendationAllowInvestorEmail ?? false)
            {
                if (PeerCompareSet?.RecommendationRequiresInvestorEmail ?? false)
                {
                    AddInputField(builder, 9, "form-grou discloseinput", "PC_LBL_Email", "recommendEmail", "email", true,
                        this.ComplianceModel.Email, value => { this.ComplianceModel.Email = value; }, () => this.ComplianceModel.Email);
                }
                else
                {
                    AddInputField(builder, 10, "discloseinput", "PC_LBL_OptionalEmail", "recommendEmail", "email", false,
                        this.ComplianceModel.Email, value => { this.ComplianceModel.Email = value; }, () => this.ComplianceModel.Email);
                }
            }
            if (PeerCompareSet?.AllowClientId ?? false)
            {
                // Each event type has its own client-id requirement flag, and the label switches
                // to its required wording when the flag is set.
                bool clientIdRequired = disclosure
                    ? PeerCompareSet?.DisclosureRequiresClientId ?? false
                    : PeerCompareSet?.RecommendationRequiresClientId ?? false;
                AddInputField(builder, 11, "discloseinput", clientIdRequired ? "PC_LBL_ClientIDRequired" : "PC_LBL_ClientID", idPrefix + "ClientID", null, clientIdRequired,
                    this.ComplianceModel.ClientID, value => { this.ComplianceModel.ClientID = value; }, () => this.ComplianceModel.ClientID);
            }
            if (PeerCompareSet?.AllowAccountNumber ?? false)
            {
                // The account number becomes required through the event type's own flag or, for
                // either event type, through the set's integration flag. For example, a
                // recommendation with RecommendationRequiresAccountNumber false but the
                // integration flag on still requires it.
                bool accountNumberRequired = (disclosure ? PeerCompareSet.DisclosureRequiresAccountNumber : PeerCompareSet.RecommendationRequiresAccountNumber)
                    || PeerCompareSet.DocupaceUseIntegration;
                AddInputField(builder, 12, "discloseinput", accountNumberRequired ? "PC_LBL_AccountNumberRequired" : "PC_LBL_AccountNumber", idPrefix + "AcctNum", null, accountNumberRequired,
                    this.ComplianceModel.AccountNum, value => { this.ComplianceModel.AccountNum = value; }, () => this.ComplianceModel.AccountNum);
            }
            builder.OpenElement(13, "button");
            builder.AddAttribute(14, "id", buttonPrefix + "Cancel");
            // type="button" keeps Cancel from submitting the form and running validation; the
            // click goes straight to CancelComplianceEvent.
            builder.AddAttribute(15, "type", "button");
            builder.AddAttribute(15, "class", "btn btn-primary");
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelComplianceEvent));
            builder.AddAttribute(17, ScopeAttribute);
            builder.AddContent(18, Loc["BTN_Cancel"]);
            builder.CloseElement();
            builder.AddMarkupContent(19, "\n");
            builder.OpenElement(20, "button");
            builder.AddAttribute(21, "id", buttonPrefix + "Continue");
            builder.AddAttribute(22, "class", "btn btn-primary");
            // Submitting is what makes the EditForm validate and, only if the model is valid, call
            // GetInvestor.
            builder.AddAttribute(23, "type", "submit");
            builder.AddAttribute(24, ScopeAttribute);
            builder.AddContent(25, Loc["BTN_Continue"]);
            builder.CloseElement();
        }

        /// <summary>
        /// Adds a labelled InputText bound to one string property. Value, ValueChanged and
        /// ValueExpression together form the binding, and the expression names the model field so
        /// that the surrounding EditContext can track its edits and validation messages.
        /// </summary>
        private void AddInputField(RenderTreeBuilder builder, int sequence, string divClass, string labelKey, string inputId, string inputType, bool required,
            string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", divClass);
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenElement(3, "label");
            builder.AddAttribute(4, ScopeAttribute);
            builder.AddContent(5, Loc[labelKey]);
            builder.CloseElement();
            builder.AddMarkupContent(6, $"<br {ScopeAttribute}>\n");
            builder.OpenComponent<InputText>(7);
            builder.AddComponentParameter(8, "id", inputId);
            // A null inputType leaves the browser's default text input, and the required attribute
            // is added only for required fields; InputText passes id, type and required on to the
            // rendered input as extra attributes.
            if (inputType != null)
            {
                builder.AddComponentParameter(9, "type", inputType);
            }
            if (required)
            {
                builder.AddComponentParameter(10, "required", true);
            }
            builder.AddComponentParameter(11, "Value", value);
            // setValue writes the typed text into ComplianceModel, and the callback then
            // re-renders this component so that Value reflects the stored text.
            builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddComponentParameter(13, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Compliance-records step: an EditForm over ComplianceModel whose valid submit calls
        /// SubmitComplianceEvent. The child content is BuildComplianceChecks, passed as a method
        /// group so that it renders as its own fragment and ignores the EditContext.
        /// </summary>
        private void BuildEventDetailsForm(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "recommendNotesForm");
            builder.AddAttribute(2, "class", "col-md-4 recommend-info-form");
            builder.AddAttribute(3, ScopeAttribute);
            builder.OpenElement(4, "h3");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, Loc["PC_HEAD_ComplianceRecords"]);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\n");
            builder.OpenComponent<EditForm>(8);
            builder.AddComponentParameter(9, "Model", this.ComplianceModel);
            builder.AddComponentParameter(10, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SubmitComplianceEvent));
            builder.AddAttribute(11, "ChildContent", new RenderFragment<EditContext>(context => BuildComplianceChecks));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Lists each compliance check response as a checkbox with its label, under a heading that
        /// says whether the checks are mandatory. With no responses, only the validator, the
        /// summary and the two buttons remain.
        /// </summary>
        private void BuildComplianceChecks(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\n");
            builder.OpenComponent<ValidationSummary>(2);
            builder.CloseComponent();
            if (this.ComplianceModel.ComplianceCheckResponses.Count > 0)
            {
                builder.OpenElement(3, "h4");
                builder.AddAttribute(4, ScopeAttribute);
                builder.AddContent(5, PeerCompareSet.ComplianceChecksMandatory ? Loc["PC_HEAD_ComplianceChecksRequired"] : Loc["PC_HEAD_ComplianceChecks"]);
                builder.CloseElement();
                builder.AddMarkupContent(6, "\n");
                builder.OpenElement(7, "table");
                builder.AddAttribute(8, "class", "compliance-checks-list");
                builder.AddAttribute(9, "style", "border-collapse: unset; border-spacing: 0.5rem 0.75rem;");
                builder.AddAttribute(10, ScopeAttribute);
                foreach (var reason in this.ComplianceModel.ComplianceCheckResponses)
                {
                    builder.OpenElement(11, "tr");
                    builder.AddAttribute(12, ScopeAttribute);
                    builder.OpenElement(13, "td");
                    builder.AddAttribute(14, ScopeAttribute);
                    builder.OpenComponent<InputCheckbox>(15);
                    builder.AddComponentParameter(16, "name", reason.CheckValue);
                    // Each checkbox finds its response by CheckValue and takes the first match. If
                    // two responses share a CheckValue, both checkboxes read and write the first
                    // one, and the second never changes.
                    builder.AddComponentParameter(17, "Value", this.ComplianceModel.ComplianceCheckResponses.Where(c => c.CheckValue == reason.CheckValue).First().Checked);
                    builder.AddComponentParameter(18, "ValueChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        this.ComplianceModel.ComplianceCheckResponses.Where(c => c.CheckValue == reason.CheckValue).First().Checked = value;
                    }));
                    // The field identity that the EditContext uses for validation comes from the
                    // same first-match lookup.
                    builder.AddComponentParameter(19, "ValueExpression", (Expression<Func<bool>>)(() => this.ComplianceModel.ComplianceCheckResponses.Where(c => c.CheckValue == reason.CheckValue).First().Checked));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.AddMarkupContent(20, "\n");
                    builder.OpenElement(21, "td");
                    builder.AddAttribute(22, ScopeAttribute);
                    builder.OpenElement(23, "label");
                    builder.AddAttribute(24, "class", "mb-0");
                    builder.AddAttribute(25, ScopeAttribute);
                    builder.AddContent(26, reason.CheckValue);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.AddMarkupContent(27, $"<br {ScopeAttribute}>\n");
            builder.OpenElement(28, "button");
            builder.AddAttribute(29, "id", "eventDetailsCancel");
            builder.AddAttribute(30, "type", "button");
            // type="button" keeps this Cancel out of form submission, so cancelling never triggers
            // validation.
            builder.AddAttribute(30, "class", "btn btn-primary");
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelComplianceEvent));
            builder.AddAttribute(32, ScopeAttribute);
            builder.AddContent(33, Loc["BTN_Cancel"]);
            builder.CloseElement();
            builder.AddMarkupContent(34, "\n");
            builder.OpenElement(35, "button");
            builder.AddAttribute(36, "id", "eventDetailsComplete");
            builder.AddAttribute(37, "class", "btn btn-primary");
            builder.AddAttribute(38, "type", "submit");
            builder.AddAttribute(39, ScopeAttribute);
            // Any event type other than Recommendation, including a null model, gets the
            // disclosure wording on the complete button.
            builder.AddContent(40, Loc[this.ComplianceModel?.EventType == GrpcModels.EventType.Recommendation ? "PC_BTN_CompleteRecommendation" : "PC_BTN_CompleteDisclosure"]);
            builder.CloseElement();
        }

        /// <summary>
        /// Final step: a completion heading, download forms and a new-comparison button.
        /// Disclosures offer the investor letter before the reasons-why document, and
        /// recommendations offer only the reasons-why document.
        /// </summary>
        private void BuildSuccess(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "confirmRecommendationForm");
            builder.AddAttribute(2, "class", "col-md-4 recommend-info-form");
            builder.AddAttribute(3, ScopeAttribute);
            builder.OpenElement(4, "h3");
            builder.AddAttribute(5, "class", "text-success");
            builder.AddAttribute(6, ScopeAttribute);
            builder.AddContent(7, Loc["PC_HEAD_RecommendationComplete"]);
            builder.CloseElement();
            if (this.ComplianceModel?.EventType == GrpcModels.EventType.Disclosure)
            {
                AddDownloadForm(builder, 8, DownloadInvestorLetterPDF, "downloadinvestorletter", "PC_BTN_DownloadInvestor");
                builder.AddMarkupContent(9, $"\n<br {ScopeAttribute}>\n<br {ScopeAttribute}>");
            }
            AddDownloadForm(builder, 10, DownloadReasonsWhyPDF, "downloadreasonswhy", "PC_BTN_DownloadCompliance");
            builder.AddMarkupContent(11, $"\n<br {ScopeAttribute}>\n");
            builder.OpenComponent<EditForm>(12);
            // EditForm needs a model, and this form has no fields, so the component itself is
            // passed; OnSubmit runs clearSelection without any validation step.
            builder.AddComponentParameter(13, "Model", this);
            builder.AddComponentParameter(14, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, clearSelection));
            builder.AddAttribute(15, "ChildContent", new RenderFragment<EditContext>(context => formBuilder =>
            {
                formBuilder.OpenElement(0, "button");
                formBuilder.AddAttribute(1, "id", "newpeercompare");
                formBuilder.AddAttribute(2, "type", "submit");
                formBuilder.AddAttribute(3, ScopeAttribute);
                formBuilder.AddContent(4, Loc["PC_BTN_NewPeerCompare"]);
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds a single download as its own EditForm with one submit button. OnSubmit hands the
        /// click straight to the given Action, so EditForm does not validate before calling it.
        /// </summary>
        private void AddDownloadForm(RenderTreeBuilder builder, int sequence, Action onSubmit, string buttonId, string textKey)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "Model", this.ComplianceModel);
            builder.AddComponentParameter(2, "OnSubmit", EventCallback.Factory.Create<EditContext>(this, onSubmit));
            builder.AddAttribute(3, "ChildContent", new RenderFragment<EditContext>(context => formBuilder =>
            {
                formBuilder.OpenComponent<DataAnnotationsValidator>(0);
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(1, "\n");
                formBuilder.OpenComponent<ValidationSummary>(2);
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(3, "\n");
                formBuilder.OpenElement(4, "button");
                formBuilder.AddAttribute(5, "id", buttonId);
                formBuilder.AddAttribute(6, "type", "submit");
                formBuilder.AddAttribute(7, ScopeAttribute);
                formBuilder.AddContent(8, Loc[textKey]);
                formBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds the footnotes under the table: one sentence saying whether N/A values are ignored
        /// or included, and a data-provider line that appears only when there is both a non-blank
        /// provider and an AsOf value.
        /// </summary>
        private void BuildDataNotes(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, ScopeAttribute);
            builder.AddContent(2, PeerCompareSet.PeerCompareIgnoreNA_LastQOD_DoNotEdit ? Loc["CP_SENTENCE_PeerCompareIngnoreNA"] : Loc["CP_SENTENCE_PeerCompareIncludeNA"]);
            builder.CloseElement();
            if (!string.IsNullOrWhiteSpace(PeerCompareSet.DataProvider) && PeerCompareSet.AsOf.HasValue)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, ScopeAttribute);
                // The localizer formats the provider name and the AsOf value into the localized
                // sentence.
                builder.AddContent(5, Loc["CP_SENTENCE_DataProvidedBy", PeerCompareSet.DataProvider, PeerCompareSet.AsOf]);
                builder.CloseElement();
            }
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds a Bootstrap modal whose body lists the reveal fields grouped by
        /// RevealCategorization, in that list's order. Labels come from FieldInfoListReveals and
        /// values from RowReveals at the same index, so the two lists must be parallel. The body
        /// stays empty until all three lists are set, and both close buttons work through
        /// data-bs-dismiss.
        /// </summary>
        private void BuildRevealModal(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal fade");
            builder.AddAttribute(2, "id", "moredetails");
            builder.AddAttribute(3, "tabindex", "-1");
            builder.AddAttribute(4, "role", "dialog");
            builder.AddAttribute(5, "aria-labelledby", "exampleModalLongTitle");
            builder.AddAttribute(6, "aria-hidden", "true");
            builder.AddAttribute(7, ScopeAttribute);
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "modal-dialog modal-lg");
            builder.AddAttribute(10, "role", "document");
            builder.AddAttribute(11, ScopeAttribute);
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "modal-content");
            builder.AddAttribute(14, ScopeAttribute);
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "modal-header");
            builder.AddAttribute(17, ScopeAttribute);
            builder.OpenElement(18, "h3");
            builder.AddAttribute(19, "id", "exampleModalLongTitle");
            builder.AddAttribute(20, "class", "modal-title text-uppercase fs-2 fw-bolder");
            builder.AddAttribute(21, ScopeAttribute);
            builder.AddContent(22, Loc["PC_LBL_SecurityDetails"]);
            builder.CloseElement();
            builder.AddMarkupContent(23, $"\n<button type=\"button\" class=\"btn-close\" data-bs-dismiss=\"modal\" aria-label=\"Close\" {ScopeAttribute}></button>");
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n");
            builder.OpenElement(25, "div");
            builder.AddAttribute(26, "class", "modal-body");
            builder.AddAttribute(27, "id", "revealContent");
            builder.AddAttribute(28, ScopeAttribute);
            if (RevealCategorization != null && FieldInfoListReveals != null && RowReveals != null)
            {
                // A field whose Categorization matches no entry is never shown, and a
                // categorization listed twice shows its fields twice.
                foreach (string categorization in RevealCategorization)
                {
                    string collapseClass = string.Empty;
                    // An empty categorization gets no header and no collapse class, so its rows
                    // are always visible. Named categories get a toggle that targets
                    // ".multi-collapse-<name>", with only the name's letters and digits so that
                    // names with spaces or CSS-special characters still match their rows.
                    string collapseName = "multi-collapse-" + string.Concat((categorization ?? "").Where(char.IsLetterOrDigit));
                    if (!string.IsNullOrWhiteSpace(categorization))
                    {
                        // Named groups start expanded ("collapse show"), which matches the
                        // aria-expanded="true" set on their toggle button.
                        collapseClass = collapseName + " collapse show";
                        builder.OpenElement(29, "div");
                        builder.AddAttribute(30, "class", "row pb-1");
                        builder.AddAttribute(31, ScopeAttribute);
                        builder.OpenElement(32, "div");
                        builder.AddAttribute(33, "class", "col pcgroup");
                        builder.AddAttribute(34, ScopeAttribute);
                        builder.OpenElement(35, "button");
                        builder.AddAttribute(36, "class", "btn btn-link text-uppercase fw-bold text-primary");
                        builder.AddAttribute(37, "type", "button");
                        builder.AddAttribute(38, "data-bs-toggle", "collapse");
                        // The toggle targets every element carrying the class, so one click
                        // collapses or expands all rows of the group together.
                        builder.AddAttribute(39, "data-bs-target", "." + collapseName);
                        builder.AddAttribute(40, "aria-expanded", "true");
                        builder.AddAttribute(41, ScopeAttribute);
                        builder.AddContent(42, categorization);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.AddMarkupContent(43, $"\n<hr {ScopeAttribute}>");
                        builder.CloseElement();
                    }
                    foreach (var (reveal, i) in FieldInfoListReveals.Select((pfir, i) => (pfir, i)))
                    {
                        // The comparison is ordinal, so "Fees" and "fees" form separate groups,
                        // and a null categorization collects the fields whose Categorization is
                        // null.
                        if (reveal.Categorization == categorization)
                        {
                            builder.OpenElement(44, "div");
                            // The rows of a named group carry the collapse classes their toggle
                            // targets; the rows of an unnamed group get only the base classes.
                            builder.AddAttribute(45, "class", "row mb-2 fs-6 fw-bolder ms-1 " + collapseClass);
                            builder.AddAttribute(46, ScopeAttribute);
                            builder.OpenElement(47, "div");
                            builder.AddAttribute(48, "class", "col-3");
                            builder.AddAttribute(49, ScopeAttribute);
                            builder.AddContent(50, reveal.Label);
                            builder.CloseElement();
                            builder.AddMarkupContent(51, "\n");
                            builder.OpenElement(52, "div");
                            builder.AddAttribute(53, "class", "col-9");
                            builder.AddAttribute(54, ScopeAttribute);
                            // RowReveals is indexed by the field's position in the full list, not
                            // its position within the group, so the third field info is always
                            // paired with the third row reveal.
                            builder.AddContent(55, RowReveals[i].Value);
                            builder.CloseElement();
                            builder.CloseElement();
                        }
                    }
                }
            }
            builder.CloseElement();
            builder.AddMarkupContent(56, "\n");
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "class", "modal-footer");
            builder.AddAttribute(59, ScopeAttribute);
            builder.OpenElement(60, "button");
            builder.AddAttribute(61, "type", "button");
            builder.AddAttribute(62, "class", "btn btn-info");
            builder.AddAttribute(63, "data-bs-dismiss", "modal");
            builder.AddAttribute(64, "aria-label", "Close");
            builder.AddAttribute(65, ScopeAttribute);
            builder.AddContent(66, Loc["REASONS_BTN_Close"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
