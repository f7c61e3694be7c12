/*
 * Renders a modal dialog inside an error boundary that lists data points as checkboxes and lets
 * the user save or cancel the selection. State comes from the base class: Visible switches the
 * modal between shown and hidden, Processing disables the close buttons, and Dirty together with
 * Processing gates Save. Ticking a box sends that item to CheckboxClicked, and the footer shows
 * StatusText styled by StatusClass. The captured ErrorBoundary reference is stored in
 * _errBoundary.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace BRITEVEX.PC.Blazor.Components
{
    public partial class SmfaAdvisorDataPointComponent : SmfaAdvisorDataPointBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Everything below is the boundary's ChildContent, so an exception thrown while
            // rendering the dialog shows ErrContent instead of the page breaking.
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", new RenderFragment(builder2 =>
            {
                builder2.OpenElement(3, "div");
                // The modal is always in the markup and only its CSS changes: Visible true gives
                // "modal show d-block", false gives "modal d-none".
                builder2.AddAttribute(4, "class", "modal " + (Visible ? "show d-block" : "d-none"));
                builder2.AddAttribute(5, "tabindex", "-1");
                builder2.AddAttribute(6, "role", "dialog");
                builder2.AddAttribute(7, "aria-labelledby", "SmfaAdvisorDataPointComponent");
                builder2.AddAttribute(8, "aria-hidden", "true");

                builder2.OpenElement(9, "div");
                builder2.AddAttribute(10, "class", "modal-dialog modal-lg modal-dialog-scrollable");
                builder2.OpenElement(11, "div");
                builder2.AddAttribute(12, "class", "modal-content");

                builder2.OpenElement(13, "div");
                builder2.AddAttribute(14, "class", "modal-header");
                builder2.OpenElement(15, "h3");
                builder2.AddAttribute(16, "class", "modal-title");
                // The title key is formatted with the selected security type's search text, and an
                // empty string is used when no type is selected so the format still gets its
                // argument.
                builder2.AddContent(17, (string)Loc["SMFA_TITLE_SelectDPs", SelectedSecurityType?.SearchText ?? string.Empty]);
                builder2.CloseElement();
                builder2.AddMarkupContent(18, "\n                ");
                builder2.OpenElement(19, "button");
                builder2.AddAttribute(20, "type", "button");
                builder2.AddAttribute(21, "class", "btn-close");
                builder2.AddAttribute(22, "aria-label", "Close");
                // While Processing is true the header close button is disabled, so the dialog
                // cannot be dismissed halfway through a save.
                builder2.AddAttribute(23, "disabled", Processing);
                builder2.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(CloseModal)));
                builder2.CloseElement();
                builder2.CloseElement();
                builder2.AddMarkupContent(25, "\n            ");

                builder2.OpenElement(26, "div");
                builder2.AddAttribute(27, "class", "modal-body");
                builder2.OpenElement(28, "p");
                builder2.AddAttribute(29, "class", "fw-bolder");
                builder2.AddContent(30, (string)Loc["SMFA_Intro_Sentence"]);
                builder2.CloseElement();
                builder2.AddMarkupContent(31, "\n                ");
                builder2.OpenElement(32, "div");
                builder2.AddAttribute(33, "class", "container px-5");
                builder2.OpenElement(34, "div");
                builder2.AddAttribute(35, "class", "row fw-bolder mt-4 mb-2 border-bottom");
                builder2.OpenElement(36, "div");
                builder2.AddAttribute(37, "class", "col");
                builder2.AddContent(38, (string)Loc["SMFA_COLHDR_DataPoint"]);
                builder2.CloseElement();
                builder2.CloseElement();

                // Each item is paired with its zero-based position. For example, three items get
                // the ids checkbox-0, checkbox-1 and checkbox-2, which tie each label to its box.
                foreach (var (sdp, index) in SmfaAdvisorSelectableDataPoints.Select((d, idx) => (d, idx)))
                {
                    // The sequence numbers inside the loop repeat on every pass, so Blazor diffs
                    // the rows by position.
                    builder2.OpenElement(39, "div");
                    builder2.AddAttribute(40, "class", "row my-1");
                    builder2.OpenElement(41, "div");
                    builder2.AddAttribute(42, "class", "col");
                    builder2.OpenElement(43, "div");
                    builder2.AddAttribute(44, "class", "form-check");
                    builder2.OpenElement(45, "input");
                    builder2.AddAttribute(46, "class", "form-check-input");
                    builder2.AddAttribute(47, "type", "checkbox");
                    builder2.AddAttribute(48, "value");
                    builder2.AddAttribute(49, "id", $"checkbox-{index}");
                    // The box's checked state comes from the item's Selected flag on each render,
                    // not from the browser's own state.
                    builder2.AddAttribute(50, "checked", sdp.Selected);
                    // The lambda captures this pass's sdp; each foreach pass has its own variable,
                    // so every box reports its own item. The EventCallback's receiver is this
                    // component, which re-renders after the handler.
                    builder2.AddAttribute(51, "onchange", EventCallback.Factory.Create(this, () => CheckboxClicked(sdp)));
                    builder2.CloseElement();
                    builder2.AddMarkupContent(52, "\n                            ");
                    builder2.OpenElement(53, "label");
                    builder2.AddAttribute(54, "class", "form-check-label");
                    // The label's for value matches the input id built from the same index, so
                    // clicking the text toggles the box.
                    builder2.AddAttribute(55, "for", $"checkbox-{index}");
                    builder2.AddContent(56, sdp.AvailableDataPoint.DisplayName);
                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.CloseElement();
                    builder2.CloseElement();
                }

                builder2.AddMarkupContent(57, "<div class='row fw-bolder mt-2 border-top'><div class='col'>\n                            &nbsp;\n                        </div></div>");
                builder2.CloseElement();
                builder2.CloseElement();
                builder2.AddMarkupContent(58, "\n            ");

                builder2.OpenElement(59, "div");
                builder2.AddAttribute(60, "class", "modal-footer");
                builder2.OpenElement(61, "div");
                // StatusClass is appended to the fixed classes, so an empty value leaves the
                // status text with only the default bold styling.
                builder2.AddAttribute(62, "class", "col fw-bolder " + StatusClass);
                builder2.AddContent(63, StatusText);
                builder2.CloseElement();
                builder2.AddMarkupContent(64, "\n                ");
                builder2.OpenElement(65, "button");
                builder2.AddAttribute(66, "type", "button");
                builder2.AddAttribute(67, "class", "btn btn-primary");
                // Save is enabled only when Dirty is true and Processing is false; for example,
                // Dirty true with Processing false enables it, and any other combination disables
                // it.
                builder2.AddAttribute(68, "disabled", !Dirty || Processing);
                builder2.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(SaveSmfaAdvisorDataPoints)));
                builder2.AddContent(70, (string)Loc["BTN_Save"]);
                builder2.CloseElement();
                builder2.AddMarkupContent(71, "\n                ");
                builder2.OpenElement(72, "button");
                builder2.AddAttribute(73, "type", "button");
                builder2.AddAttribute(74, "class", "btn btn-secondary");
                builder2.AddAttribute(75, "disabled", Processing);
                // Cancel runs the same CloseModal handler as the header's close button and is
                // likewise blocked while Processing.
                builder2.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(CloseModal)));
                builder2.AddContent(77, (string)Loc["BTN_Cancel"]);
                builder2.CloseElement();
                builder2.CloseElement();

                builder2.CloseElement();
                builder2.CloseElement();
                builder2.CloseElement();
            }));
            // After rendering, the boundary instance is stored in _errBoundary so that code in the
            // base class can reach it.
            builder.AddComponentReferenceCapture(78, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }
}
