/*
 * Builds the peer compare field settings admin page in C# with RenderTreeBuilder instead of Razor
 * markup. BuildRenderTree wraps everything in an ErrorBoundary. Inside it, a security type picker
 * and an optional group checklist render first. Once a security type is selected, an editable
 * table with one row per PeerCompareFieldSettings entry follows. The page state
 * (SelectedSecurityType, SecurityCheckList, PeerCompareFieldSettings) and the handlers the buttons
 * call (save, refresh, add, delete, SaveCheckList) come from PeerCompareFieldSettingAdminBase.
 * Inputs write straight into those objects, and nothing is persisted until a save handler runs.
 */
using Blazored.Typeahead;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Extensions;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Text.Json;

namespace BRITEVEX.PC.Blazor.Components
{
    public class PeerCompareFieldSettingAdminComponent : PeerCompareFieldSettingAdminBase
    {
        /// <summary>
        /// Ten header columns. The add row at the bottom of the table spans nine empty cells plus
        /// one button cell to match them, so its "+" lands under Delete.
        /// </summary>
        private const string TableHeader =
            "<thead><tr><th style='width:15% !important;text-align:center'>Field Type</th>" +
            "<th style='width: 5% !important;text-align:center'>Order</th>" +
            "<th style='width:15% !important;text-align:center'>DataPoint</th>" +
            "<th style='width:15% !important;text-align:center'>Column Label</th>" +
            "<th style='width:15% !important;text-align:center'>Column Categorization</th>" +
            "<th style='width:15% !important;text-align:center'>Description</th>" +
            "<th style='width: 5% !important;text-align:center'>Is Name Id</th>" +
            "<th style='width: 5% !important;text-align:center'>Is Compliance Id</th>" +
            "<th style='width: 5% !important;text-align:center'>Column Width %</th>" +
            "<th style='width: 5% !important;text-align:center'>Delete</th></tr></thead>";

        /// <summary>
        /// Both chevron icons are emitted together on the group button as raw SVG markup.
        /// </summary>
        private const string ChevronUp =
            "<i class=\"bi-chevron-up\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"24\" height=\"24\" fill=\"currentColor\" class=\"bi bi-chevron-up\" viewBox=\"0 0 16 16\">" +
            "<path fill-rule=\"evenodd\" d=\"M7.646 4.646a.5.5 0 0 1 .708 0l6 6a.5.5 0 0 1-.708.708L8 5.707l-5.646 5.647a.5.5 0 0 1-.708-.708z\"></path></svg></i> ";

        private const string ChevronDown =
            "<i class=\"bi-chevron-down\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"24\" height=\"24\" fill=\"currentColor\" class=\"bi bi-chevron-down\" viewBox=\"0 0 16 16\">" +
            "<path fill-rule=\"evenodd\" d=\"M1.646 4.646a.5.5 0 0 1 .708 0L8 10.293l5.646-5.647a.5.5 0 0 1 .708.708l-6 6a.5.5 0 0 1-.708 0l-6-6a.5.5 0 0 1 0-.708\"></path></svg></i>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Any exception thrown while rendering BuildContent is caught here and the ErrContent
            // fragment is shown in its place.
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildContent);
            // Keeps the rendered ErrorBoundary instance in _errBoundary so other code can reach it
            // after rendering.
            builder.AddComponentReferenceCapture(3, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }

        private void BuildContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-12");
            builder.AddMarkupContent(2, "<h4 class='mt-4 mb-3 text-uppercase text-primary'>MANAGE PEER COMPARE</h4>");

            // With no security types to choose from, only the page heading renders: no picker,
            // table or buttons.
            if (SearchValuesSecurityTypes.Count() > 0)
            {
                builder.OpenComponent<EditForm>(3);
                builder.AddComponentParameter(4, "Model", this);
                builder.AddComponentParameter(5, "class", "container-fluid");
                // The EditContext argument is ignored. The lambda just hands back
                // BuildSecurityTypeForm as the form's body.
                builder.AddAttribute(6, "ChildContent", (RenderFragment<EditContext>)(context => BuildSecurityTypeForm));
                builder.CloseComponent();

                // The table and the SAVE/Cancel buttons appear only after a security type has been
                // picked in the typeahead.
                if (SelectedSecurityType != null)
                {
                    // The region gives BuildFieldSettingsTable its own sequence-number space, so
                    // its numbers starting at 0 cannot collide with this method's 0 to 16.
                    builder.OpenRegion(7);
                    BuildFieldSettingsTable(builder);
                    builder.CloseRegion();

                    builder.OpenElement(8, "button");
                    // Creating the callback with this as receiver makes the component re-render
                    // after the handler completes.
                    builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SavePeerCompareFieldSettings));
                    builder.AddAttribute(10, "class", "btn btn-primary");
                    builder.AddContent(11, "SAVE");
                    builder.CloseElement();
                    builder.AddMarkupContent(12, " <span>&nbsp;&nbsp;&nbsp;</span> ");
                    builder.OpenElement(13, "button");
                    // Cancel calls RefreshData, which is expected to discard in-memory edits by
                    // reloading.
                    builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RefreshData));
                    builder.AddAttribute(15, "class", "btn btn-secondary");
                    builder.AddContent(16, (string)Loc["BTN_Cancel"]);
                    builder.CloseElement();
                }
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Lays out two rows. The first holds the type picker, the group toggle button and a save
        /// reminder. The second holds the collapsible group checklist whose id, searchCriteria, the
        /// toggle button targets.
        /// </summary>
        private void BuildSecurityTypeForm(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col parent-col");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            builder.AddMarkupContent(6, "<div class=\"col-2 right\"><label class=\"form-label fw-bolder\">Security Type:</label></div>");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col-4");
            builder.AddAttribute(9, "id", "SecurityTypePicker");
            builder.OpenComponent<BlazoredTypeaheadComponent>(10);
            builder.AddComponentParameter(11, "DisableClear", true);
            builder.AddComponentParameter(12, "SearchValues", SearchValuesSecurityTypes);
            builder.AddComponentParameter(13, "EnableDropDown", true);
            // Together with SelectedSearchValueChanged below, this binds the typeahead two ways. A
            // pick assigns SelectedSecurityType, and the re-render then shows or hides the table
            // in BuildContent.
            builder.AddComponentParameter(14, "SelectedSearchValue", SelectedSecurityType);
            builder.AddComponentParameter(15, "SelectedSearchValueChanged",
                EventCallback.Factory.Create<SearchValues>(this, value => SelectedSecurityType = value));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "col-1 center");
            builder.OpenElement(18, "button");
            builder.AddAttribute(19, "class", "btn btn-primary");
            builder.AddAttribute(20, "type", "button");
            // Opening and closing the group panel is left to Bootstrap's collapse script through
            // data-bs-target. No C# state tracks whether it is open.
            builder.AddAttribute(21, "data-bs-toggle", "collapse");
            builder.AddAttribute(22, "data-bs-target", "#searchCriteria");
            builder.AddAttribute(23, "aria-expanded", "false");
            builder.AddAttribute(24, "aria-controls", "searchCriteria");
            // When SecurityCheckList is null, SecurityCheckList?.Count is null and null > 0 is
            // false, so the button is disabled both for a null list and for an empty one.
            builder.AddAttribute(25, "disabled", !(SecurityCheckList?.Count > 0));
            builder.OpenElement(26, "span");
            builder.AddAttribute(27, "class", "text-nowrap");
            builder.AddContent(28, (string)Loc["PC_LBL_Group"]);
            // Both chevrons are always rendered. Nothing in C# chooses between them based on
            // whether the panel is open.
            builder.AddMarkupContent(29, " " + ChevronUp + ChevronDown);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(30, "div");
            builder.AddAttribute(31, "class", "col-1 right");
            builder.OpenElement(32, "label");
            builder.AddAttribute(33, "class", "form-label fw-bolder");
            builder.AddContent(34, (string)Loc["LBL_Note"]);
            builder.CloseElement();
            builder.CloseElement();
            // Edits in the table live only in memory, hence the reminder to save before picking
            // another type.
            builder.AddMarkupContent(35, "<div class=\"col-4\"><p>If you make any changes, be sure to click SAVE before switching Security Types.</p></div>");
            builder.CloseElement();

            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "row");
            builder.AddMarkupContent(38, "<div class=\"col-5\"></div>");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-2");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "collapse");
            builder.AddAttribute(43, "id", "searchCriteria");
            builder.OpenElement(44, "div");
            builder.AddAttribute(45, "class", "row p-3");
            builder.OpenElement(46, "div");
            builder.AddAttribute(47, "class", "col parent-col");

            // Same null-or-empty test as the disabled flag, so the panel renders no checkboxes
            // whenever the toggle button is disabled.
            if (SecurityCheckList?.Count > 0)
            {
                // The index makes element ids unique. The third item, for example, gets
                // securitychecklistitem2, and its label's for points at that id, so clicking the
                // name toggles that box.
                foreach (var (item, index) in SecurityCheckList.Select((item, index) => (item, index)))
                {
                    builder.OpenElement(48, "div");
                    builder.OpenComponent<InputCheckbox>(49);
                    builder.AddComponentParameter(50, "id", "securitychecklistitem" + index);
                    builder.AddComponentParameter(51, "Value", item.IsChecked);
                    // Ticking a box writes straight into the list item. The change reaches the
                    // server only when Save Group runs SaveCheckList.
                    builder.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => item.IsChecked = value));
                    // InputBase components such as InputCheckbox throw when ValueExpression is
                    // missing, because they derive the field identifier from it.
                    builder.AddComponentParameter(53, "ValueExpression", (Expression<Func<bool>>)(() => item.IsChecked));
                    builder.CloseComponent();
                    builder.OpenElement(54, "label");
                    builder.AddAttribute(55, "id", "securitychecklistlabel" + index);
                    builder.AddAttribute(56, "for", "securitychecklistitem" + index);
                    builder.AddContent(57, item.Name);
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }

            builder.OpenElement(58, "div");
            builder.AddAttribute(59, "class", "d-flex form-group justify-content-center pt-3");
            builder.OpenElement(60, "button");
            builder.AddAttribute(61, "class", "btn btn-primary");
            builder.AddAttribute(62, "type", "button");
            // Saving the group is separate from the SAVE button below the table, which only stores
            // field settings.
            builder.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveCheckList));
            builder.AddContent(64, "Save Group");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(65, "<div class=\"col-5\"></div>");
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders one row of editable cells per setting, then a final row holding the add button.
        /// Each cell is produced through AddFormCell, which gives each input its own EditForm.
        /// </summary>
        private void BuildFieldSettingsTable(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "display table");
            builder.AddAttribute(2, "style", "width:100%;font-size:12px");
            builder.AddMarkupContent(3, TableHeader);
            builder.OpenElement(4, "tbody");

            // Each iteration gets a fresh setting variable, so the lambdas built for a row,
            // including the delete handler, stay tied to that row's object.
            foreach (var setting in PeerCompareFieldSettings)
            {
                builder.OpenElement(5, "tr");
                // The select cell passes formCell true and wrapped false, so it gets the td-form
                // class but no wrapping div.
                AddFormCell(builder, 6, "width: 5% !important;text-align:center", true, false,
                    FieldTypeSelect(setting));
                AddFormCell(builder, 7, "width: 5% !important;text-align:center", true, true,
                    BoundInput<InputNumber<int>, int>(() => setting.Order, value => setting.Order = value, () => setting.Order));
                AddFormCell(builder, 8, "width:15% !important;text-align:center", true, true,
                    BoundInput<InputTextArea, string>(() => setting.DataPointName, value => setting.DataPointName = value, () => setting.DataPointName));
                AddFormCell(builder, 9, "width:15% !important;text-align:center", true, true,
                    BoundInput<InputTextArea, string>(() => setting.Label, value => setting.Label = value, () => setting.Label));
                AddFormCell(builder, 10, "width:15% !important;text-align:center", true, true,
                    BoundInput<InputTextArea, string>(() => setting.Categorization, value => setting.Categorization = value, () => setting.Categorization));
                AddFormCell(builder, 11, "width:25% !important;text-align:center", true, true,
                    BoundInput<InputTextArea, string>(() => setting.Description, value => setting.Description = value, () => setting.Description));
                // The checkbox cells pass false for both flags, giving a bare td with no class and
                // no wrapping div around the EditForm.
                AddFormCell(builder, 12, "width: 5% !important;text-align:center", false, false,
                    BoundInput<InputCheckbox, bool>(() => setting.IsNameIdentifier, value => setting.IsNameIdentifier = value, () => setting.IsNameIdentifier));
                AddFormCell(builder, 13, "width: 5% !important;text-align:center", false, false,
                    BoundInput<InputCheckbox, bool>(() => setting.IsComplianceIdentifier, value => setting.IsComplianceIdentifier = value, () => setting.IsComplianceIdentifier));
                AddFormCell(builder, 14, "width:10% !important;text-align:center", true, true,
                    BoundInput<InputNumber<int>, int>(() => setting.ColumnWidthPercent, value => setting.ColumnWidthPercent = value, () => setting.ColumnWidthPercent));

                builder.OpenElement(15, "td");
                builder.AddAttribute(16, "style", "width: 5% !important;text-align:center");
                builder.OpenElement(17, "a");
                builder.AddAttribute(18, "class", "btn btn-danger");
                // Deletes the specific setting captured for this row; the row disappears on the
                // re-render that follows.
                builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeletePeerCompareFieldSetting(setting)));
                builder.AddContent(20, "-");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(21, "tr");
            builder.AddMarkupContent(22, "<td colspan=\"9\"></td>");
            builder.OpenElement(23, "td");
            builder.AddAttribute(24, "style", "width:5% !important;text-align:center");
            builder.OpenElement(25, "a");
            builder.AddAttribute(26, "class", "btn btn-success");
            // AddPeerCompareFieldSetting adds a new entry, which then appears as a new editable
            // row.
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPeerCompareFieldSetting));
            builder.AddContent(28, "+");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Every cell opens its own region at the caller's sequence number, so the fixed inner
        /// numbers 0 to 8 can repeat across all nine cells of a row. The formCell flag controls the
        /// td-form class. The wrapped flag controls both the extra div and the EditForm class, so
        /// it must gate the matching CloseElement below as well.
        /// </summary>
        private void AddFormCell(RenderTreeBuilder builder, int sequence, string style, bool formCell, bool wrapped, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "td");
            builder.AddAttribute(1, "style", style);
            if (formCell)
            {
                builder.AddAttribute(2, "class", "td-form");
            }
            if (wrapped)
            {
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "td-form-div");
            }
            // Every cell gets a separate EditForm with this page as model, so each input sits in
            // its own EditContext rather than sharing one form.
            builder.OpenComponent<EditForm>(5);
            builder.AddComponentParameter(6, "Model", this);
            if (wrapped)
            {
                builder.AddComponentParameter(7, "class", "td-form-editform");
            }
            builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => content));
            builder.CloseComponent();
            if (wrapped)
            {
                // Closes the div that was opened only when wrapped is true. Without the matching
                // condition, the wrong element would be closed.
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Produces a fragment for any Blazor input component bound to one value. The getter runs
        /// at each render to supply Value, the setter becomes ValueChanged, and the expression
        /// supplies the ValueExpression that input components require. Row 7, for example, passes
        /// InputNumber&lt;int&gt; with getters and setters on setting.Order.
        /// </summary>
        private RenderFragment BoundInput<TComponent, TValue>(Func<TValue> getter, Action<TValue> setter, Expression<Func<TValue>> expression)
            where TComponent : IComponent
        {
            return builder =>
            {
                builder.OpenComponent<TComponent>(0);
                builder.AddComponentParameter(1, "Value", getter());
                // Using this as the receiver means each edit triggers a re-render of the whole
                // page, not just the input.
                builder.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setter));
                builder.AddComponentParameter(3, "ValueExpression", expression);
                builder.CloseComponent();
            };
        }

        /// <summary>
        /// Builds a drop-down bound to the setting's PeerCompareFieldType, listing every member of
        /// that enum.
        /// </summary>
        private RenderFragment FieldTypeSelect(PeerCompareFieldSetting setting)
        {
            return builder =>
            {
                builder.OpenComponent<InputSelect<PeerCompareFieldType>>(0);
                builder.AddComponentParameter(1, "Value", setting.PeerCompareFieldType);
                builder.AddComponentParameter(2, "ValueChanged",
                    EventCallback.Factory.Create<PeerCompareFieldType>(this, value => setting.PeerCompareFieldType = value));
                builder.AddComponentParameter(3, "ValueExpression", (Expression<Func<PeerCompareFieldType>>)(() => setting.PeerCompareFieldType));
                builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(options =>
                {
                    // Enum.GetValues yields every member in order, so adding an enum member adds
                    // an option without changes here.
                    foreach (object fieldType in Enum.GetValues(typeof(PeerCompareFieldType)))
                    {
                        options.OpenElement(0, "option");
                        // Both the value and the text become the enum member's name. InputSelect
                        // parses the chosen name back into PeerCompareFieldType before
                        // ValueChanged fires.
                        options.AddAttribute(1, "value", fieldType);
                        options.AddContent(2, fieldType);
                        options.CloseElement();
                    }
                }));
                builder.CloseComponent();
            };
        }
    }
}
