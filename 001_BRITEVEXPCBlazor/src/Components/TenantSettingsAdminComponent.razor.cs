/*
 * Renders a tenant-settings admin page inside an ErrorBoundary whose failure view is ErrContent.
 * The page is a table with one row per editable setting, showing its category, name, default value
 * and current value, a "use default" checkbox and an editor chosen by the setting's value type.
 * All state lives in the base class: IsDalbezaAdmin, ShowTech, EditableSettings and Loc are read
 * here, and input callbacks write back into ShowTech and each row's useDefault, boolValue,
 * intValue or strValue. The Save button runs SaveTenantSettings and the Cancel button runs
 * RefreshData, so those handlers work from whatever the inputs last wrote.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// Only the render tree is defined here; fields, handlers and localisation come from
    /// TenantSettingsAdminBase.
    /// </summary>
    public class TenantSettingsAdminComponent : TenantSettingsAdminBase
    {
        /// <summary>
        /// Sequence numbers are fixed constants tied to code positions, so the diff matches frames
        /// between renders. Inside the settings loop, every row reuses the same numbers, so rows
        /// are matched by their order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ErrorBoundary>(0);
            // When a descendant throws, the boundary stops showing ChildContent and renders
            // ErrContent with the exception.
            builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
            // The cast turns the lambda into a RenderFragment, which is what the boundary expects
            // as ChildContent.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "col-md-12");
                content.AddMarkupContent(5, "<h4 class='mt-4 mb-3 text-uppercase text-primary'>MANAGE TENANT SETTINGS</h4>");

                // The ShowTech toggle is rendered only for IsDalbezaAdmin, so other viewers have
                // no control in this UI that reveals tech rows.
                if (IsDalbezaAdmin)
                {
                    content.OpenComponent<EditForm>(6);
                    // The component itself is the Model. No validator is attached, so the form
                    // serves only to cascade the EditContext that InputBase-derived inputs
                    // require; without it they throw.
                    content.AddComponentParameter(7, "Model", (object)this);
                    content.AddComponentParameter(8, "class", "form-check");
                    content.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                    {
                        form.OpenComponent<InputCheckbox>(10);
                        form.AddComponentParameter(11, "class", "form-check-input");
                        form.AddComponentParameter(12, "id", "showtechsettings");
                        form.AddComponentParameter(13, "Value", ShowTech);
                        // Because the callback is created with this as receiver, the component
                        // re-renders after ShowTech changes, and tech rows appear or disappear on
                        // the next pass through the loop.
                        form.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => ShowTech = value));
                        // InputBase needs ValueExpression to identify the bound field in the
                        // EditContext and throws when it is missing.
                        form.AddComponentParameter(15, "ValueExpression", (Expression<Func<bool>>)(() => ShowTech));
                        form.CloseComponent();
                        form.AddMarkupContent(16, "\n        ");
                        form.AddMarkupContent(17, "<label class='form-check-label' for='showtechsettings'>Show Tech Settings</label>");
                    }));
                    content.CloseComponent();
                }

                // While EditableSettings is null, the table and both buttons are skipped; the
                // heading and the admin checkbox still render.
                if (EditableSettings != null)
                {
                    content.OpenElement(18, "table");
                    content.AddAttribute(19, "class", "display table");
                    content.AddAttribute(20, "style", "width:100%;font-size:12px");
                    content.AddMarkupContent(21, "<thead><tr><th style='width:10% !important'>Category</th>\n                <th style='width:10% !important'>Setting</th>\n                <th style='width:25% !important'>Default Value</th>\n                <th style='width:25% !important'>Current Value</th>\n                <th style='width:5% !important'>Use Default</th>\n                <th style='width:25% !important'>Edited Value</th></tr></thead>\n        ");
                    content.OpenElement(22, "tbody");

                    foreach (EditableSettingModel es in EditableSettings)
                    {
                        // Tech settings are skipped entirely rather than hidden, so their rows
                        // never reach the DOM unless ShowTech is on, and ShowTech can only be
                        // toggled when IsDalbezaAdmin is true.
                        if (es.editableSetting.DalbezaTechSetting && !ShowTech)
                            continue;

                        // A row is locked when it is a tech or admin setting and the viewer is not
                        // IsDalbezaAdmin; every input in the row receives this as its disabled
                        // parameter, so ordinary settings stay editable for everyone.
                        bool locked = (es.editableSetting.DalbezaTechSetting || es.editableSetting.DalbezaAdminSetting) && !IsDalbezaAdmin;
                        // Whitespace-only edits count as no edit. For example, an EditedValue of "
                        // " gives false, so the default value is shown bold and the current value
                        // is not.
                        bool hasEditedValue = !string.IsNullOrWhiteSpace(es.editableSetting.EditedValue);

                        content.OpenElement(23, "tr");

                        content.OpenElement(24, "td");
                        content.AddAttribute(25, "style", "width:10% !important");
                        content.AddContent(26, es.editableSetting.SettingCategory);
                        content.CloseElement();
                        content.AddMarkupContent(27, "\n                        ");

                        content.OpenElement(28, "td");
                        content.AddAttribute(29, "style", "width:10% !important");
                        content.AddContent(30, es.editableSetting.SettingName);
                        content.CloseElement();
                        content.AddMarkupContent(31, "\n                        ");

                        content.OpenElement(32, "td");
                        content.AddAttribute(33, "style", "width:25% !important");
                        content.OpenElement(34, "div");
                        // With no edited value, the style becomes "white-space:pre-line
                        // ;font-weight:bold". pre-line keeps line breaks inside multi-line values.
                        content.AddAttribute(35, "style", "white-space:pre-line  " + (!hasEditedValue ? ";font-weight:bold" : ""));
                        content.AddContent(36, es.editableSetting.DefaultValue);
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(37, "\n                        ");

                        content.OpenElement(38, "td");
                        content.AddAttribute(39, "style", "width:25% !important");
                        content.OpenElement(40, "div");
                        // With an edited value and HideSettingValue both true, the style becomes
                        // "white-space:pre-line ;font-weight:bold  ;font-style:italic". With
                        // neither, it is just "white-space:pre-line   ".
                        content.AddAttribute(41, "style", "white-space:pre-line " + (hasEditedValue ? ";font-weight:bold" : "") + "  " + (es.editableSetting.HideSettingValue ? ";font-style:italic" : ""));
                        content.AddContent(42, es.editableSetting.CurrentValue);
                        content.CloseElement();
                        content.CloseElement();
                        content.AddMarkupContent(43, "\n                        ");

                        content.OpenElement(44, "td");
                        content.AddAttribute(45, "style", "width:5% !important");
                        // Each row gets its own EditForm, so every input has a cascaded
                        // EditContext even though forms cannot nest across table cells.
                        content.OpenComponent<EditForm>(46);
                        content.AddComponentParameter(47, "Model", (object)this);
                        content.AddAttribute(48, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                        {
                            form.OpenComponent<InputCheckbox>(49);
                            form.AddComponentParameter(50, "disabled", locked);
                            form.AddComponentParameter(51, "Value", es.useDefault);
                            // The lambda captures es, and foreach gives each iteration its own
                            // variable, so each checkbox writes to its own row. Changing
                            // useDefault re-renders the component and shows or hides that row's
                            // editor cell content.
                            form.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => es.useDefault = value));
                            form.AddComponentParameter(53, "ValueExpression", (Expression<Func<bool>>)(() => es.useDefault));
                            form.CloseComponent();
                        }));
                        content.CloseComponent();
                        content.CloseElement();

                        // Type names are compared as exact strings: "Boolean" gets a checkbox,
                        // "Int32" gets a number box, and any other value, including null, falls
                        // through to a text area.
                        if (es.editableSetting.SettingValueType == "Boolean")
                        {
                            content.OpenElement(54, "td");
                            content.AddAttribute(55, "style", "width:25% !important");
                            // When useDefault is true, the cell is still emitted empty, so every
                            // row keeps six cells to match the header.
                            if (!es.useDefault)
                            {
                                content.OpenComponent<EditForm>(56);
                                content.AddComponentParameter(57, "Model", (object)this);
                                content.AddAttribute(58, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                                {
                                    form.OpenComponent<InputCheckbox>(59);
                                    form.AddComponentParameter(60, "disabled", locked);
                                    form.AddComponentParameter(61, "Value", es.boolValue);
                                    form.AddComponentParameter(62, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => es.boolValue = value));
                                    form.AddComponentParameter(63, "ValueExpression", (Expression<Func<bool>>)(() => es.boolValue));
                                    form.CloseComponent();
                                }));
                                content.CloseComponent();
                            }
                            content.CloseElement();
                        }
                        else if (es.editableSetting.SettingValueType == "Int32")
                        {
                            content.OpenElement(64, "td");
                            content.AddAttribute(65, "style", "width:25% !important");
                            content.AddAttribute(66, "class", "td-form");
                            if (!es.useDefault)
                            {
                                content.OpenElement(67, "div");
                                content.AddAttribute(68, "class", "td-form-div");
                                content.OpenComponent<EditForm>(69);
                                content.AddComponentParameter(70, "Model", (object)this);
                                content.AddComponentParameter(71, "class", "td-form-editform");
                                content.AddAttribute(72, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                                {
                                    // The input is typed to int. Text that fails to parse is not
                                    // written to es.intValue, which keeps its previous value.
                                    form.OpenComponent<InputNumber<int>>(73);
                                    form.AddComponentParameter(74, "disabled", locked);
                                    form.AddComponentParameter(75, "Value", es.intValue);
                                    form.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<int>(this, value => es.intValue = value));
                                    form.AddComponentParameter(77, "ValueExpression", (Expression<Func<int>>)(() => es.intValue));
                                    form.CloseComponent();
                                }));
                                content.CloseComponent();
                                content.CloseElement();
                            }
                            content.CloseElement();
                        }
                        else
                        {
                            content.OpenElement(78, "td");
                            content.AddAttribute(79, "style", "width:25% !important");
                            content.AddAttribute(80, "class", "td-form");
                            if (!es.useDefault)
                            {
                                content.OpenElement(81, "div");
                                content.AddAttribute(82, "class", "td-form-div");
                                content.OpenComponent<EditForm>(83);
                                content.AddComponentParameter(84, "Model", (object)this);
                                content.AddComponentParameter(85, "class", "td-form-editform");
                                content.AddAttribute(86, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                                {
                                    form.OpenComponent<InputTextArea>(87);
                                    form.AddComponentParameter(88, "disabled", locked);
                                    // For hidden settings, the current value text is shown as a
                                    // placeholder instead of being preloaded into the editable
                                    // value.
                                    form.AddComponentParameter(89, "placeholder", es.editableSetting.HideSettingValue ? es.editableSetting.CurrentValue : "");
                                    form.AddComponentParameter(90, "Value", es.strValue);
                                    form.AddComponentParameter(91, "ValueChanged", EventCallback.Factory.Create<string>(this, value => es.strValue = value));
                                    form.AddComponentParameter(92, "ValueExpression", (Expression<Func<string>>)(() => es.strValue));
                                    form.CloseComponent();
                                }));
                                content.CloseComponent();
                                content.CloseElement();
                            }
                            content.CloseElement();
                        }

                        // Closes the row opened for this setting; every branch above opens and
                        // closes exactly one final cell first.
                        content.CloseElement();
                    }

                    // Closes tbody, and the next line closes the table, before the buttons are
                    // emitted outside it.
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(93, "\n    <br>\n    ");

                    content.OpenElement(94, "button");
                    // The click callback has this as receiver, so the component re-renders after
                    // SaveTenantSettings returns. The handler sees the row fields as last set by
                    // the inputs.
                    content.AddAttribute(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(SaveTenantSettings)));
                    content.AddAttribute(96, "class", "btn btn-primary");
                    content.AddContent(97, "SAVE");
                    content.CloseElement();
                    content.AddMarkupContent(98, "\n    ");
                    content.AddMarkupContent(99, "<span>&nbsp;&nbsp;&nbsp;</span>\n    ");

                    content.OpenElement(100, "button");
                    // RefreshData returns a Task; the event callback awaits it before
                    // re-rendering. The button label is the localized "BTN_Cancel" string,
                    // converted through its implicit string conversion.
                    content.AddAttribute(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(RefreshData)));
                    content.AddAttribute(102, "class", "btn btn-secondary");
                    content.AddContent(103, (string)Loc["BTN_Cancel"]);
                    content.CloseElement();
                }

                // Closes the col-md-12 div outside the null check, so the div is closed whether or
                // not the table was rendered.
                content.CloseElement();
            }));
            // Stores the boundary instance in _errBoundary so base-class code can reach it.
            // Render-tree rules require the capture to come after the component's attributes and
            // before CloseComponent.
            builder.AddComponentReferenceCapture(104, value => _errBoundary = (ErrorBoundary)value);
            builder.CloseComponent();
        }
    }
}
