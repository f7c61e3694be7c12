/*
 * Renders an admin form where a security type is picked from a typeahead and, once a list of
 * configured data points exists, shows that list as a table with delete and save controls. The
 * security type picker writes its choice into SelectedSecurityType. Each row is tagged with its
 * position. A row whose DataPointName is blank shows a search typeahead whose pick goes to
 * SelectedResultChanged with that position. A row with a name shows the name and a delete button
 * that calls DeleteSmfaConfigurationDataPoint. Save calls SaveSmfaConfigurationDataPoints, and
 * Cancel calls RefreshData. The whole view sits in an error boundary whose instance is kept in
 * _errBoundary.
 */
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BRITEVEX.PublicModels.V1_0.Api;
using Blazored.Typeahead;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;

namespace BRITEVEX.PC.Blazor.Components
{
    public class SmfaConfigurationDataPointAdminComponent : SmfaConfigurationDataPointAdminBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // An exception thrown while rendering the form or the table shows ErrContent in place
            // of the broken content.
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", new RenderFragment(builder2 =>
            {
                builder2.OpenElement(3, "div");
                builder2.AddAttribute(4, "class", "col-md-12");
                builder2.OpenElement(5, "h4");
                builder2.AddAttribute(6, "class", "mt-4 mb-3 text-uppercase text-primary");
                builder2.AddContent(7, (string)Loc["SMFA_TITLE_ChooseDPs"]);
                builder2.CloseElement();
                builder2.AddMarkupContent(8, "\n    ");

                builder2.OpenComponent<EditForm>(9);
                // The component itself is the form model, so the EditContext that EditForm creates
                // tracks this instance.
                builder2.AddComponentParameter(10, "Model", (object)this);
                builder2.AddComponentParameter(11, "class", "container-fluid");
                // The EditContext parameter is not used; the form only lays out the security type
                // picker.
                builder2.AddAttribute(12, "ChildContent", new RenderFragment<EditContext>(context => builder3 =>
                {
                    builder3.OpenElement(13, "div");
                    builder3.AddAttribute(14, "class", "row");
                    builder3.OpenElement(15, "div");
                    builder3.AddAttribute(16, "class", "col parent-col");
                    builder3.OpenElement(17, "div");
                    builder3.AddAttribute(18, "class", "row");
                    builder3.OpenElement(19, "div");
                    builder3.AddAttribute(20, "class", "col-4");
                    builder3.OpenElement(21, "label");
                    builder3.AddAttribute(22, "class", "form-label fw-bolder");
                    builder3.AddContent(23, (string)Loc["SMFA_LABEL_SelectSecurityType"]);
                    builder3.CloseElement();
                    builder3.CloseElement();
                    builder3.AddMarkupContent(24, "\n                    ");
                    builder3.OpenElement(25, "div");
                    builder3.AddAttribute(26, "class", "col-3");
                    builder3.AddAttribute(27, "id", "SecurityTypePicker");
                    builder3.OpenComponent<BlazoredTypeaheadComponent>(28);
                    builder3.AddComponentParameter(29, "DisableClear", true);
                    // The picker offers SearchValuesSecurityTypes, and DisableClear stops the user
                    // from clearing the choice back to nothing.
                    builder3.AddComponentParameter(30, "SearchValues", (IEnumerable<SearchValues>)SearchValuesSecurityTypes);
                    builder3.AddComponentParameter(31, "EnableDropDown", true);
                    builder3.AddComponentParameter(32, "SelectedSearchValue", SelectedSecurityType);
                    builder3.AddComponentParameter(33, "SelectedSearchValueChanged",
                        EventCallback.Factory.Create<SearchValues>(this, new Action<SearchValues>(value => SelectedSecurityType = value)));
                    builder3.CloseComponent();
                    builder3.CloseElement();
                    builder3.AddMarkupContent(34, "\n                    <div class=\"col-5\"></div>");
                    builder3.CloseElement();
                    builder3.CloseElement();
                    builder3.CloseElement();
                }));
                builder2.CloseComponent();

                // When the list is null, the table and both buttons are left out. An empty list
                // still shows the headers and the buttons, but no rows.
                if (SmfaConfigurationDataPoints != null)
                {
                    builder2.OpenElement(35, "div");
                    builder2.AddAttribute(36, "class", "row");
                    builder2.AddMarkupContent(37, "<div class=\"col-4\"></div>\n        ");
                    builder2.OpenElement(38, "div");
                    builder2.AddAttribute(39, "class", "col-4");
                    builder2.OpenElement(40, "table");
                    builder2.AddAttribute(41, "class", "display table");
                    builder2.AddAttribute(42, "style", "width:100%");
                    builder2.OpenElement(43, "thead");
                    builder2.OpenElement(44, "tr");
                    builder2.OpenElement(45, "th");
                    builder2.AddAttribute(46, "style", "width:75% !important");
                    builder2.AddContent(47, (string)Loc["SMFA_COLHDR_DataPoint"]);
                    builder2.CloseElement();
                    builder2.AddMarkupContent(48, "\n                        ");
                    builder2.OpenElement(49, "th");
                    builder2.AddAttribute(50, "style", "width:25% !important;text-align:center");
                    builder2.AddContent(51, (string)Loc["SMFA_COLHDR_Delete"]);
                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.AddMarkupContent(52, "\n                ");
                    builder2.OpenElement(53, "tbody");

                    // Tagging each entry with its index lets a typeahead pick in any row report
                    // which row it belongs to.
                    var indexedDataPoints = SmfaConfigurationDataPoints.Select((availableDataPoint, index) =>
                        new AvailableDataPointIndexed { AvailableDataPoint = availableDataPoint, Index = index });

                    foreach (var adpi in indexedDataPoints)
                    {
                        builder2.OpenElement(54, "tr");
                        // A blank or whitespace-only DataPointName marks the row as an unfilled
                        // slot. Such a row gets a search box, and any other row shows plain text.
                        if (!string.IsNullOrWhiteSpace(adpi.AvailableDataPoint.DataPointName))
                        {
                            builder2.OpenElement(55, "td");
                            builder2.AddAttribute(56, "style", "width:75% !important");
                            builder2.AddContent(57, adpi.AvailableDataPoint.DataPointName);
                            builder2.CloseElement();
                        }
                        else
                        {
                            builder2.OpenElement(58, "td");
                            builder2.AddAttribute(59, "style", "width:75% !important");
                            builder2.AddAttribute(60, "class", "td-form");
                            builder2.OpenComponent<BlazoredTypeahead<AvailableDataPoint, AvailableDataPointIndexed>>(61);
                            builder2.AddComponentParameter(62, "DisableClear", true);
                            // Suggestions come from SearchAvailableDataPoints, which receives the
                            // typed text and returns the matching data points.
                            builder2.AddComponentParameter(63, "SearchMethod", new Func<string, Task<IEnumerable<AvailableDataPoint>>>(SearchAvailableDataPoints));
                            // The chosen data point is wrapped with this row's index. For example,
                            // picking in row 2 passes an item with Index 2 to
                            // SelectedResultChanged, so the handler knows which slot to fill.
                            builder2.AddComponentParameter(64, "ConvertMethod", new Func<AvailableDataPoint, AvailableDataPointIndexed>(adp =>
                                new AvailableDataPointIndexed { AvailableDataPoint = adp, Index = adpi.Index }));
                            builder2.AddComponentParameter(65, "Value", adpi);
                            builder2.AddComponentParameter(66, "ValueChanged", EventCallback.Factory.Create<AvailableDataPointIndexed>(this, new Func<AvailableDataPointIndexed, Task>(SelectedResultChanged)));
                            // The typeahead is bound like an input through Value, ValueChanged and
                            // ValueExpression, and the expression points at this row's indexed
                            // item.
                            builder2.AddComponentParameter(67, "ValueExpression", (Expression<Func<AvailableDataPointIndexed>>)(() => adpi));
                            // Per the typeahead's settings, a search starts only after two
                            // characters have been typed. The suggestion limit of 100000 does not
                            // cut the list short in practice.
                            builder2.AddComponentParameter(68, "MinimumLength", 2);
                            builder2.AddComponentParameter(69, "MaximumSuggestions", 100000);
                            builder2.AddComponentParameter(70, "EnableDropDown", true);
                            builder2.AddComponentParameter(71, "ShowDropDownOnFocus", true);
                            builder2.AddComponentParameter(72, "spellcheck", "false");
                            // Once a value is chosen, the box shows only its display name.
                            builder2.AddAttribute(73, "SelectedTemplate", new RenderFragment<AvailableDataPointIndexed>(selected => builder3 =>
                            {
                                builder3.AddContent(74, selected.AvailableDataPoint.DisplayName);
                            }));
                            // Each suggestion shows the display name followed by the internal name
                            // in brackets. For example, a display name of Price with the name
                            // PRICE appears as "Price (PRICE)".
                            builder2.AddAttribute(75, "ResultTemplate", new RenderFragment<AvailableDataPoint>(result => builder3 =>
                            {
                                builder3.AddContent(76, result.DisplayName);
                                builder3.AddContent(77, " (");
                                builder3.AddContent(78, result.DataPointName);
                                builder3.AddContent(79, ")");
                            }));
                            builder2.CloseComponent();
                            builder2.CloseElement();
                        }

                        builder2.OpenElement(80, "td");
                        builder2.AddAttribute(81, "style", "width:25% !important;text-align:center");
                        // Only named rows get a delete button. Unfilled slots get an empty cell,
                        // so the columns still line up.
                        if (!string.IsNullOrWhiteSpace(adpi.AvailableDataPoint.DataPointName))
                        {
                            builder2.OpenElement(82, "a");
                            builder2.AddAttribute(83, "class", "btn btn-danger");
                            // The lambda captures this pass's adpi and passes the data point
                            // itself, not its index, to the delete handler.
                            builder2.AddAttribute(84, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(() => DeleteSmfaConfigurationDataPoint(adpi.AvailableDataPoint))));
                            builder2.AddContent(85, "-");
                            builder2.CloseElement();
                        }
                        builder2.CloseElement();
                        builder2.CloseElement();
                    }

                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.AddMarkupContent(86, "\n        <div class=\"col-4\"></div>");
                    builder2.CloseElement();
                    builder2.AddMarkupContent(87, "\n    ");
                    builder2.AddMarkupContent(88, "<div>&nbsp;</div>\n    ");

                    builder2.OpenElement(89, "div");
                    builder2.AddAttribute(90, "class", "row");
                    builder2.AddMarkupContent(91, "<div class=\"col-4\"></div>\n        ");
                    builder2.OpenElement(92, "div");
                    builder2.AddAttribute(93, "class", "col-4");
                    builder2.OpenElement(94, "button");
                    // Save is always enabled here; this view does not track whether anything has
                    // changed.
                    builder2.AddAttribute(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(SaveSmfaConfigurationDataPoints)));
                    builder2.AddAttribute(96, "class", "btn btn-primary");
                    builder2.AddContent(97, (string)Loc["BTN_Save"]);
                    builder2.CloseElement();
                    builder2.AddMarkupContent(98, "\n            ");
                    builder2.AddMarkupContent(99, "<span>&nbsp;&nbsp;&nbsp;</span>\n            ");
                    builder2.OpenElement(100, "button");
                    // Cancel runs RefreshData, so any unsaved edits are dropped by reloading the
                    // data.
                    builder2.AddAttribute(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(RefreshData)));
                    builder2.AddAttribute(102, "class", "btn btn-secondary");
                    builder2.AddContent(103, (string)Loc["BTN_Cancel"]);
                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.AddMarkupContent(104, "\n        <div class=\"col-4\"></div>");
                    builder2.CloseElement();
                    builder2.AddMarkupContent(105, "\n    ");
                    builder2.AddMarkupContent(106, "<div>&nbsp;</div>");
                }
                // This closes the outer col-md-12 div, which holds both the form and the table
                // section.
                builder2.CloseElement();
            }));
            // After rendering, the boundary instance is stored in _errBoundary so that code in the
            // base class can reach it.
            builder.AddComponentReferenceCapture(107, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }

}
