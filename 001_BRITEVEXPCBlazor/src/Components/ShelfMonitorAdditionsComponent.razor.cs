/*
 * Four Blazor components render the shelf monitor report, one each for additions, changes,
 * deletions and the summary. Each builds its markup by hand in BuildRenderTree and wraps it in an
 * ErrorBoundary, whose failure view comes from the base class's ErrContent. The three list
 * components render a heading, a localized sentence with a row count and date range, a table
 * header built from the set's identifier fields, and a ShelfMonitorTableComponent. They store that
 * child component in a base-class property once it exists. All four read ShelfMonitorSet,
 * StartDate, EndDate and Loc from their base classes, and those values must be populated before
 * the first render.
 */
using Blazored.Typeahead;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// Renders the additions view. The header has one column per identifier field plus an
    /// addition-date column.
    /// </summary>
    public class ShelfMonitorAdditionsComponent : ShelfMonitorAdditionsBase
    {
        /// <summary>
        /// A valueless attribute stamped on every element this component creates, so stylesheet
        /// selectors on that attribute match only this component's markup.
        /// </summary>
        private const string Scope = "b-j7iakbdbic";

        /// <summary>
        /// The integer passed to each builder call is a fixed sequence number tied to that code
        /// position, and the render diff uses it to pair old and new nodes across renders. Numbers
        /// must keep rising in source order; renumbering or reordering calls changes how updates
        /// are matched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Everything inside ChildContent renders within the boundary. An exception thrown
            // while that content renders replaces it with the ErrorContent fragment, leaving the
            // rest of the page in place.
            builder.OpenComponent<ErrorBoundary>(0);
            // ErrContent is a base-class member that receives the caught exception and produces
            // the fallback markup.
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            // The whole visible body is this one RenderFragment delegate, so it runs again on
            // every render of the boundary.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                // A bare attribute name with no value, which renders as a boolean-style attribute
                // carrying the scope marker.
                content.AddAttribute(4, Scope);
                content.OpenElement(5, "h2");
                content.AddAttribute(6, "class", "mt-4 mb-3 text-uppercase text-primary");
                content.AddAttribute(7, Scope);
                // The localizer's Value is added as text content, so any markup characters in the
                // translated string are encoded, not interpreted.
                content.AddContent(8, Loc["SM_HEAD_Additions"].Value);
                content.CloseElement();
                content.AddMarkupContent(9, "\n    ");
                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "fundname");
                content.AddAttribute(12, Scope);
                // The three values fill the placeholders of the localized sentence in order: row
                // count, start date, end date. Both dates drop their time part and use the current
                // culture's short date pattern, so with a count of 12 and 1 and 31 March in en-US
                // the arguments are 12, "3/1/2024" and "3/31/2024". ShelfMonitorSet is
                // dereferenced without a null test.
                content.AddContent(13, Loc["SM_SENTENCE_AdditionSummary", ShelfMonitorSet.CountAdditionRowsTotal, StartDate.Date.ToShortDateString(), EndDate.Date.ToShortDateString()].Value);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(14, "\n");
                content.OpenElement(15, "div");
                content.AddAttribute(16, "id", "shelfmonitormainadditions");
                content.AddAttribute(17, Scope);
                content.OpenElement(18, "div");
                content.AddAttribute(19, "class", "d-flex flex-row justify-content-around");
                content.AddAttribute(20, "id", "dtChangeListParent");
                content.AddAttribute(21, Scope);
                content.OpenElement(22, "div");
                content.AddAttribute(23, "class", "p-3 m-3");
                content.AddAttribute(24, Scope);
                // The table gets only a thead here; this method emits no body rows under it.
                content.OpenElement(25, "table");
                content.AddAttribute(26, "id", "dtAdditionList");
                content.AddAttribute(27, "class", "display table");
                content.AddAttribute(28, "style", "width:100%");
                content.AddAttribute(29, Scope);
                content.OpenElement(30, "thead");
                content.AddAttribute(31, Scope);
                content.OpenElement(32, "tr");
                content.AddAttribute(33, Scope);
                // One header cell per identifier field, ordered by Order. LINQ OrderBy is stable,
                // so fields with equal Order keep their list order. The loop reuses sequence
                // numbers 34–39 on every pass, which the diff treats as repeated items. An empty
                // list leaves only the date column.
                foreach (ShelfMonitorFieldInfoIdentifier field in ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.OrderBy(f => f.Order))
                {
                    content.OpenElement(34, "th");
                    content.AddAttribute(35, Scope);
                    content.OpenElement(36, "span");
                    // Each field's Description becomes the hover tooltip, and its Label is the
                    // visible heading text.
                    content.AddAttribute(37, "title", field.Description);
                    content.AddAttribute(38, Scope);
                    content.AddContent(39, field.Label);
                    content.CloseElement();
                    content.CloseElement();
                }
                // The trailing date column follows the field columns, so with 4 identifier fields
                // the header row has 5 cells.
                content.OpenElement(40, "th");
                content.AddAttribute(41, Scope);
                content.AddContent(42, Loc["SM_COLHDR_AdditionDate"].Value);
                content.CloseElement();
                // These three closes end the tr, thead and table, in that order.
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                // Raw markup bypasses the element builder, so the scope attribute has to be
                // concatenated into the string by hand for scoped styles to reach this div. It
                // sits inside the padded div, after the table.
                content.AddMarkupContent(43, "\n            <div id=\"filterLocation\" style=\"text-align:center; font-weight: bold; margin-top: 8px\" " + Scope + "></div>");
                // These closes end the padded div, the flex row and the outer container div.
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(44, "\n");
                // The table component is rendered with no parameters after the header block.
                content.OpenComponent<ShelfMonitorTableComponent>(45);
                // The captured reference is assigned only once the child component has been
                // created during rendering, so ShelfMonitorTableComponent is null before the first
                // render completes.
                content.AddComponentReferenceCapture(46, value => this.ShelfMonitorTableComponent = (ShelfMonitorTableComponent)value);
                content.CloseComponent();
            }));
            // The boundary instance is kept in _errBoundary for base-class use. Like the table
            // reference, it is set only after the first render.
            builder.AddComponentReferenceCapture(47, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }
}
namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// Renders the changes view. Besides the identifier columns, its header has an optional
    /// market-value column and six fixed change-detail columns.
    /// </summary>
    public class ShelfMonitorChangesComponent : ShelfMonitorChangesBase
    {
        /// <summary>
        /// The scope marker for this component. It differs from the other components' markers, so
        /// their scoped rules do not overlap.
        /// </summary>
        private const string Scope = "b-zkxbz1p63e";

        /// <summary>
        /// Follows the same boundary and sequence-number scheme as the additions view, with higher
        /// numbers for the extra columns.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, Scope);
                content.OpenElement(5, "h2");
                content.AddAttribute(6, "class", "mt-4 mb-3 text-uppercase text-primary");
                content.AddAttribute(7, Scope);
                content.AddContent(8, Loc["SM_HEAD_Changes"].Value);
                content.CloseElement();
                content.AddMarkupContent(9, "\n    ");
                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "fundname");
                content.AddAttribute(12, Scope);
                // The changes sentence takes the change-row total with the same date formatting as
                // the other lists.
                content.AddContent(13, Loc["SM_SENTENCE_ChangeSummary", ShelfMonitorSet.CountChangeRowsTotal, StartDate.Date.ToShortDateString(), EndDate.Date.ToShortDateString()].Value);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(14, "\n");
                content.OpenElement(15, "div");
                content.AddAttribute(16, "id", "shelfmonitormainchanges");
                content.AddAttribute(17, Scope);
                content.OpenElement(18, "div");
                content.AddAttribute(19, "class", "d-flex flex-row justify-content-around");
                content.AddAttribute(20, "id", "dtChangeListParent");
                content.AddAttribute(21, Scope);
                content.OpenElement(22, "div");
                content.AddAttribute(23, "class", "p-3 m-3");
                content.AddAttribute(24, Scope);
                content.OpenElement(25, "table");
                content.AddAttribute(26, "id", "dtChangeList");
                content.AddAttribute(27, "class", "display table");
                content.AddAttribute(28, "style", "width:100%");
                content.AddAttribute(29, Scope);
                content.OpenElement(30, "thead");
                content.AddAttribute(31, Scope);
                content.OpenElement(32, "tr");
                content.AddAttribute(33, Scope);
                // The identifier columns come first, ordered by Order, exactly as in the other
                // list views.
                foreach (ShelfMonitorFieldInfoIdentifier field in ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.OrderBy(f => f.Order))
                {
                    content.OpenElement(34, "th");
                    content.AddAttribute(35, Scope);
                    content.OpenElement(36, "span");
                    content.AddAttribute(37, "title", field.Description);
                    content.AddAttribute(38, Scope);
                    content.AddContent(39, field.Label);
                    content.CloseElement();
                    content.CloseElement();
                }
                // The market-value column appears only when both conditions hold. Skipping
                // sequence numbers 40–42 when it is absent is allowed because the later numbers
                // still rise. With 4 identifier fields the header has 11 cells with the column and
                // 10 without it.
                if (SelectedAlertLevel == ShelfMonitorAlertLevel.Holdings && ShelfMonitorSet.DisplayMarketValueColumn)
                {
                    content.OpenElement(40, "th");
                    content.AddAttribute(41, Scope);
                    content.AddContent(42, Loc["SM_COLHDR_MarketValue"].Value);
                    content.CloseElement();
                }
                // The six fixed columns always follow, in this order: change date, field name,
                // materiality index, value before, value after, absolute change, then percentage
                // change.
                content.OpenElement(43, "th");
                content.AddAttribute(44, Scope);
                content.AddContent(45, Loc["SM_COLHDR_ChangeDate"].Value);
                content.CloseElement();
                content.AddMarkupContent(46, "\n                        ");
                content.OpenElement(47, "th");
                content.AddAttribute(48, Scope);
                content.AddContent(49, Loc["SM_COLHDR_FieldName"].Value);
                content.CloseElement();
                content.AddMarkupContent(50, "\n                        ");
                content.OpenElement(51, "th");
                content.AddAttribute(52, Scope);
                content.AddContent(53, Loc["SM_COLHDR_MaterialityIndex"].Value);
                content.CloseElement();
                content.AddMarkupContent(54, "\n                        ");
                content.OpenElement(55, "th");
                content.AddAttribute(56, Scope);
                content.AddContent(57, Loc["SM_COLHDR_ValueBefore"].Value);
                content.CloseElement();
                content.AddMarkupContent(58, "\n                        ");
                content.OpenElement(59, "th");
                content.AddAttribute(60, Scope);
                content.AddContent(61, Loc["SM_COLHDR_ValueAfter"].Value);
                content.CloseElement();
                content.AddMarkupContent(62, "\n                        ");
                content.OpenElement(63, "th");
                content.AddAttribute(64, Scope);
                content.AddContent(65, Loc["SM_COLHDR_AbsoluteChange"].Value);
                content.CloseElement();
                content.AddMarkupContent(66, "\n                        ");
                content.OpenElement(67, "th");
                content.AddAttribute(68, Scope);
                content.AddContent(69, Loc["SM_COLHDR_PercentageChange"].Value);
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                // As in the other views, the scope attribute is spliced into the raw filter div
                // string.
                content.AddMarkupContent(70, "\n            <div id=\"filterLocation\" style=\"text-align:center; font-weight: bold; margin-top: 8px\" " + Scope + "></div>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(71, "\n");
                // The table component is placed after the header block and captured into the same
                // base-class property name the other views use.
                content.OpenComponent<ShelfMonitorTableComponent>(72);
                content.AddComponentReferenceCapture(73, value => this.ShelfMonitorTableComponent = (ShelfMonitorTableComponent)value);
                content.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(74, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }
}
namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// Renders the deletions view, which mirrors the additions view but shows the deletion total
    /// and a deletion-date column.
    /// </summary>
    public class ShelfMonitorDeletionsComponent : ShelfMonitorDeletionsBase
    {
        /// <summary>
        /// Scope marker for the deletions component's elements.
        /// </summary>
        private const string Scope = "b-78exaggesj";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, Scope);
                content.OpenElement(5, "h2");
                content.AddAttribute(6, "class", "mt-4 mb-3 text-uppercase text-primary");
                content.AddAttribute(7, Scope);
                content.AddContent(8, Loc["SM_HEAD_Deletions"].Value);
                content.CloseElement();
                content.AddMarkupContent(9, "\n    ");
                content.OpenElement(10, "div");
                content.AddAttribute(11, "class", "fundname");
                content.AddAttribute(12, Scope);
                // The deletion summary sentence uses CountDeletionRowsTotal plus the start and end
                // dates, with their times dropped.
                content.AddContent(13, Loc["SM_SENTENCE_DeletionSummary", ShelfMonitorSet.CountDeletionRowsTotal, StartDate.Date.ToShortDateString(), EndDate.Date.ToShortDateString()].Value);
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(14, "\n");
                content.OpenElement(15, "div");
                content.AddAttribute(16, "id", "shelfmonitormaindeletions");
                content.AddAttribute(17, Scope);
                content.OpenElement(18, "div");
                content.AddAttribute(19, "class", "d-flex flex-row justify-content-around");
                content.AddAttribute(20, "id", "dtChangeListParent");
                content.AddAttribute(21, Scope);
                content.OpenElement(22, "div");
                content.AddAttribute(23, "class", "p-3 m-3");
                content.AddAttribute(24, Scope);
                content.OpenElement(25, "table");
                content.AddAttribute(26, "id", "dtDeletionList");
                content.AddAttribute(27, "class", "display table");
                content.AddAttribute(28, "style", "width:100%");
                content.AddAttribute(29, Scope);
                content.OpenElement(30, "thead");
                content.AddAttribute(31, Scope);
                content.OpenElement(32, "tr");
                content.AddAttribute(33, Scope);
                // Identifier header cells in Order sequence. With no fields, only the
                // deletion-date cell remains.
                foreach (ShelfMonitorFieldInfoIdentifier field in ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.OrderBy(f => f.Order))
                {
                    content.OpenElement(34, "th");
                    content.AddAttribute(35, Scope);
                    content.OpenElement(36, "span");
                    content.AddAttribute(37, "title", field.Description);
                    content.AddAttribute(38, Scope);
                    content.AddContent(39, field.Label);
                    content.CloseElement();
                    content.CloseElement();
                }
                // The deletion-date column always comes last in the header row.
                content.OpenElement(40, "th");
                content.AddAttribute(41, Scope);
                content.AddContent(42, Loc["SM_COLHDR_DeletionDate"].Value);
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(43, "\n            <div id=\"filterLocation\" style=\"text-align:center; font-weight: bold; margin-top: 8px\" " + Scope + "></div>");
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(44, "\n");
                // The reference capture replaces the stored table component whenever a new
                // instance is created.
                content.OpenComponent<ShelfMonitorTableComponent>(45);
                content.AddComponentReferenceCapture(46, value => this.ShelfMonitorTableComponent = (ShelfMonitorTableComponent)value);
                content.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(47, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }
}
namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// Renders the summary table of counts and dates, and beside it a chart whose markup is held as
    /// UTF-8 bytes.
    /// </summary>
    public class ShelfMonitorSummaryComponent : ShelfMonitorSummaryBase
    {
        /// <summary>
        /// Scope marker for the summary's elements, including the chart container.
        /// </summary>
        private const string Scope = "b-5ti70pxzmo";

        /// <summary>
        /// Unlike the list views, this render tests ShelfMonitorSet for null, so it can run before
        /// data arrives.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "h2");
                content.AddAttribute(4, "class", "mt-4 mb-3 text-uppercase text-primary");
                content.AddAttribute(5, Scope);
                content.AddContent(6, Loc["SM_HEAD_Summary"].Value);
                content.CloseElement();
                // When the set or its summary values are null, only the heading renders. Once both
                // exist, the full table and the chart appear.
                if (ShelfMonitorSet?.ShelfMonitorSummaryValues != null)
                {
                    content.OpenElement(7, "div");
                    content.AddAttribute(8, "class", "d-flex flex-row justify-content-around");
                    content.AddAttribute(9, Scope);
                    content.OpenElement(10, "div");
                    content.AddAttribute(11, "class", "p-3 m-3");
                    content.AddAttribute(12, Scope);
                    content.OpenElement(13, "table");
                    content.AddAttribute(14, Scope);
                    // The holdings level gets a single count row. Every other level gets a
                    // shelf-date row and a shelf-count row.
                    if (SelectedAlertLevel == ShelfMonitorAlertLevel.Holdings)
                    {
                        content.OpenElement(15, "tr");
                        content.AddAttribute(16, Scope);
                        content.OpenElement(17, "td");
                        content.AddAttribute(18, "class", "colnumproducts");
                        content.AddAttribute(19, Scope);
                        content.AddContent(20, Loc["SM_LBL_HoldingsCount"].Value);
                        content.CloseElement();
                        content.OpenElement(21, "td");
                        content.AddAttribute(22, "class", "pl-3");
                        content.AddAttribute(23, Scope);
                        // The n0 format adds group separators and no decimals under the current
                        // culture, so 12345 becomes "12,345" in en-US.
                        content.AddContent(24, $"{ShelfMonitorSet.SecurityListCount:n0}");
                        content.CloseElement();
                        content.CloseElement();
                    }
                    else
                    {
                        // Non-holdings branch. Its sequence numbers 25–45 differ from the holdings
                        // branch so the diff can tell the two layouts apart.
                        content.OpenElement(25, "tr");
                        content.AddAttribute(26, Scope);
                        content.OpenElement(27, "td");
                        content.AddAttribute(28, "class", "colnumproducts");
                        content.AddAttribute(29, Scope);
                        content.AddContent(30, Loc["SM_LBL_ShelfDate"].Value);
                        content.CloseElement();
                        content.OpenElement(31, "td");
                        content.AddAttribute(32, "class", "pl-3");
                        content.AddAttribute(33, Scope);
                        // The shelf date is shown as fixed yyyy-MM-dd, independent of culture,
                        // unlike the short dates in the list views.
                        content.AddContent(34, $"{ShelfMonitorSet.ShelfDate:yyyy-MM-dd}");
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(35, "\n                ");
                        content.OpenElement(36, "tr");
                        content.AddAttribute(37, Scope);
                        content.OpenElement(38, "td");
                        content.AddAttribute(39, "class", "colnumproducts");
                        content.AddAttribute(40, Scope);
                        content.AddContent(41, Loc["SM_LBL_ShelfCount"].Value);
                        content.CloseElement();
                        content.OpenElement(42, "td");
                        content.AddAttribute(43, "class", "pl-3");
                        content.AddAttribute(44, Scope);
                        content.AddContent(45, $"{ShelfMonitorSet.SecurityListCount:n0}");
                        content.CloseElement();
                        content.CloseElement();
                    }
                    // The date-range and total rows render for every alert level, after the
                    // level-specific rows.
                    content.OpenElement(46, "tr");
                    content.AddAttribute(47, Scope);
                    content.OpenElement(48, "td");
                    content.AddAttribute(49, "class", "colnumproducts");
                    content.AddAttribute(50, Scope);
                    content.AddContent(51, Loc["SM_LBL_StartDate"].Value);
                    content.CloseElement();
                    content.OpenElement(52, "td");
                    content.AddAttribute(53, "class", "pl-3");
                    content.AddAttribute(54, Scope);
                    // The time part is dropped before formatting, so a start of 2024-03-01 14:30
                    // shows as 2024-03-01.
                    content.AddContent(55, $"{StartDate.Date:yyyy-MM-dd}");
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(56, "\n                ");
                    content.OpenElement(57, "tr");
                    content.AddAttribute(58, Scope);
                    content.OpenElement(59, "td");
                    content.AddAttribute(60, "class", "colnumproducts");
                    content.AddAttribute(61, Scope);
                    content.AddContent(62, Loc["SM_LBL_EndDate"].Value);
                    content.CloseElement();
                    content.OpenElement(63, "td");
                    content.AddAttribute(64, "class", "pl-3");
                    content.AddAttribute(65, Scope);
                    content.AddContent(66, $"{EndDate.Date:yyyy-MM-dd}");
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(67, "\n                ");
                    content.OpenElement(68, "tr");
                    content.AddAttribute(69, Scope);
                    content.OpenElement(70, "td");
                    content.AddAttribute(71, "class", "colnumproducts");
                    content.AddAttribute(72, Scope);
                    content.AddContent(73, Loc["SM_LBL_Additions"].Value);
                    content.CloseElement();
                    content.OpenElement(74, "td");
                    content.AddAttribute(75, "class", "pl-3");
                    content.AddAttribute(76, Scope);
                    content.AddContent(77, $"{ShelfMonitorSet.CountAdditionRowsTotal:n0}");
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(78, "\n                ");
                    content.OpenElement(79, "tr");
                    content.AddAttribute(80, Scope);
                    content.OpenElement(81, "td");
                    content.AddAttribute(82, "class", "colnumproducts");
                    content.AddAttribute(83, Scope);
                    content.AddContent(84, Loc["SM_LBL_Deletions"].Value);
                    content.CloseElement();
                    content.OpenElement(85, "td");
                    content.AddAttribute(86, "class", "pl-3");
                    content.AddAttribute(87, Scope);
                    content.AddContent(88, $"{ShelfMonitorSet.CountDeletionRowsTotal:n0}");
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(89, "\n                ");
                    content.OpenElement(90, "tr");
                    content.AddAttribute(91, Scope);
                    content.OpenElement(92, "td");
                    content.AddAttribute(93, "class", "colnumproducts");
                    content.AddAttribute(94, Scope);
                    content.AddContent(95, Loc["SM_LBL_Changes"].Value);
                    content.CloseElement();
                    content.OpenElement(96, "td");
                    content.AddAttribute(97, "class", "pl-3");
                    content.AddAttribute(98, Scope);
                    content.AddContent(99, $"{ShelfMonitorSet.CountChangeRowsTotal:n0}");
                    content.CloseElement();
                    content.CloseElement();
                    // Adds one row per summary value after the five fixed rows. A non-holdings
                    // level with three categories gives 2 + 5 + 3 = 10 rows, and an empty list
                    // adds none.
                    foreach (ShelfMonitorSummaryValue summaryValue in ShelfMonitorSet.ShelfMonitorSummaryValues)
                    {
                        content.OpenElement(100, "tr");
                        content.AddAttribute(101, Scope);
                        content.OpenElement(102, "td");
                        content.AddAttribute(103, "class", "colnumproducts");
                        content.AddAttribute(104, Scope);
                        // The category name fills the placeholder of the localized label.
                        content.AddContent(105, Loc["SM_LBL_CategoryChange", summaryValue.CategoryName].Value);
                        content.CloseElement();
                        content.OpenElement(106, "td");
                        content.AddAttribute(107, "class", "pl-3");
                        content.AddAttribute(108, Scope);
                        // Category values use the same n0 grouping as the totals.
                        content.AddContent(109, $"{summaryValue.Value:n0}");
                        content.CloseElement();
                        content.CloseElement();
                    }
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(110, "\n        ");
                    // A fixed 250 by 400 pixel container sits beside the table, vertically
                    // centered by the align-self-center class.
                    content.OpenElement(111, "div");
                    content.AddAttribute(112, "class", "align-self-center");
                    content.AddAttribute(113, "style", "height:250px;width:400px;");
                    content.AddAttribute(114, Scope);
                    // The bytes are decoded as UTF-8 and cast to MarkupString, so the chart markup
                    // is inserted verbatim rather than encoded as text. Encoding.GetString throws
                    // on a null array, so Utf8SVGChart must be set whenever summary values exist.
                    content.AddContent(115, (MarkupString)Encoding.UTF8.GetString(Utf8SVGChart));
                    content.CloseElement();
                    content.CloseElement();
                }
            }));
            // The summary keeps its boundary reference the same way the list views do. It captures
            // no table component.
            builder.AddComponentReferenceCapture(116, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }
}
