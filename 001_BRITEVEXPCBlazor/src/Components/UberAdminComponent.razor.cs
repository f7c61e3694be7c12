/*
 * Renders an administration page for entering a customer and a configuration by code and
 * submitting them. The page body sits inside an ErrorBoundary, which replaces it with ErrContent
 * if rendering throws. It holds a fixed explanatory note, an EditForm whose model is this
 * component, and an optional status panel. Each input writes straight back to the matching
 * property on the component, and the two buttons call the Submit and Cancel handlers. While
 * Processing is true, every input and both buttons are disabled, and StatusMessage is shown below
 * the form only when it holds non-blank text.
 */
using System;
using System.Linq.Expressions;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using BRITEVEX.PublicModels;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

public class UberAdminComponent : UberAdminBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildPage);
        // The reference capture uses sequence 124, which is above every number used by the child
        // content, so no frame numbers collide; the captured boundary is stored in _errBoundary.
        builder.AddComponentReferenceCapture(124, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildPage(RenderTreeBuilder page)
    {
        page.OpenElement(3, "div");
        page.AddAttribute(4, "class", "col-md-12");
        // Markup content is emitted as literal HTML, together with the line-break and indentation
        // text that follows each fragment.
        page.AddMarkupContent(5, "<h4 class='mt-4 mb-3 text-uppercase text-primary'>ADD CUSTOMER AND CONFIGURATION</h4>\n    ");

        page.OpenElement(6, "div");
        page.AddAttribute(7, "class", "alert alert-info mx-3");
        page.OpenElement(8, "p");
        page.OpenElement(9, "strong");
        page.AddContent(10, (string)Loc["LBL_Note"]);
        page.AddContent(11, "\u00A0");
        page.CloseElement();
        page.CloseElement();
        page.AddMarkupContent(12, "\n        ");
        page.AddMarkupContent(13, "<p>The customer code and configuration code must match what has been configured in the IDP.</p>\n        ");
        page.AddMarkupContent(14, "<p>Once the codes are entered here, you should be able to log in using {client_specific_user}@sample-firm.example and configure things.</p>\n        ");
        page.AddMarkupContent(15, "<p>Ultimately, the IDP will send the customer and configuration code to the application when a new customer and/or configuration is added to the IDP.</p>\n        ");
        page.AddMarkupContent(16, "<p>Once that is in place, this screen should be removed.</p>");
        page.CloseElement();
        page.AddMarkupContent(17, "\n    ");

        page.OpenComponent<EditForm>(18);
        // Passing the component itself as Model means the EditContext tracks fields on this
        // object, which is why each input's ValueExpression points at a property of this
        // component.
        page.AddComponentParameter(19, "Model", (object)this);
        // The EditContext handed to the child content is not used; the same BuildForm fragment is
        // returned for every context.
        page.AddAttribute(20, "ChildContent", (RenderFragment<EditContext>)(editContext => BuildForm));
        page.CloseComponent();

        // IsNullOrWhiteSpace treats null, empty and space-only messages alike, so the status panel
        // and its two spacer divs are left out in all of those cases.
        if (!string.IsNullOrWhiteSpace(StatusMessage))
        {
            page.AddMarkupContent(114, "<div>&nbsp;</div>\n    ");
            page.AddMarkupContent(115, "<div>&nbsp;</div>\n    ");
            page.OpenElement(116, "div");
            page.AddAttribute(117, "class", "alert alert-info mx-3");
            page.OpenElement(118, "div");
            page.AddAttribute(119, "class", "row");
            page.AddMarkupContent(120, "<div class='col-1'><strong>Status: </strong></div>\n            ");
            page.OpenElement(121, "div");
            page.AddAttribute(122, "class", "col-7");
            // Casting to MarkupString inserts the message as raw HTML, so any tags in it render as
            // elements rather than appearing as text.
            page.AddContent(123, (MarkupString)StatusMessage);
            page.CloseElement();
            page.CloseElement();
            page.CloseElement();
        }

        page.CloseElement();
    }

    /// <summary>
    /// Builds five rows of label, input and help text, then the two buttons. Because the rows share
    /// one pattern, a new field needs its own unique sequence numbers, a Value, a ValueChanged that
    /// assigns the property and a ValueExpression naming it.
    /// </summary>
    private void BuildForm(RenderTreeBuilder form)
    {
        // Customer code
        form.OpenElement(21, "div");
        form.AddAttribute(22, "class", "row");
        form.AddMarkupContent(23, "<div class='col-2'><label class='form-label fw-bolder'>Customer Code:</label></div>\n            ");
        form.OpenElement(24, "div");
        form.AddAttribute(25, "class", "col-2");
        form.OpenComponent<InputText>(26);
        form.AddComponentParameter(27, "placeholder", "Customer Code");
        form.AddComponentParameter(28, "class", "form-control");
        // Every input is disabled while Processing is true, so field values cannot be edited
        // during that time.
        form.AddComponentParameter(29, "disabled", Processing);
        form.AddComponentParameter(30, "Value", CustomerCode);
        // The callback assigns the new text to CustomerCode and, because it is created with this
        // component as receiver, triggers a re-render that re-evaluates the Submit button's
        // disabled state. InputText reports on change, so this happens when the field loses focus.
        form.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CustomerCode = value));
        form.AddComponentParameter(32, "ValueExpression", (Expression<Func<string>>)(() => CustomerCode));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(33, "\n            ");
        form.AddMarkupContent(34, "<div class='col-8'>\n                A customer code is required. If a customer with the entered code already exists, the customer will not be duplicated.\n                If there is no existing customer matching the entered code, the customer will be created.\n            </div>");
        form.CloseElement();
        form.AddMarkupContent(35, "\n        ");

        // Customer name
        form.OpenElement(36, "div");
        form.AddAttribute(37, "class", "row");
        form.AddMarkupContent(38, "<div class='col-2'><label class='form-label fw-bolder'>Customer Name:</label></div>\n            ");
        form.OpenElement(39, "div");
        form.AddAttribute(40, "class", "col-2");
        form.OpenComponent<InputText>(41);
        form.AddComponentParameter(42, "placeholder", "Customer Name");
        form.AddComponentParameter(43, "class", "form-control");
        form.AddComponentParameter(44, "disabled", Processing);
        form.AddComponentParameter(45, "Value", CustomerName);
        form.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<string>(this, value => CustomerName = value));
        form.AddComponentParameter(47, "ValueExpression", (Expression<Func<string>>)(() => CustomerName));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(48, "\n            ");
        form.AddMarkupContent(49, "<div class='col-8'>\n                Required for a new customer. For existing customer, leave blank for no change.\n            </div>");
        form.CloseElement();
        form.AddMarkupContent(50, "\n        ");

        // Configuration code
        form.OpenElement(51, "div");
        form.AddAttribute(52, "class", "row");
        form.AddMarkupContent(53, "<div class='col-2'><label class='form-label fw-bolder'>Configuration Code:</label></div>\n            ");
        form.OpenElement(54, "div");
        form.AddAttribute(55, "class", "col-2");
        form.OpenComponent<InputText>(56);
        form.AddComponentParameter(57, "placeholder", "Configuration Code");
        form.AddComponentParameter(58, "class", "form-control");
        form.AddComponentParameter(59, "disabled", Processing);
        form.AddComponentParameter(60, "Value", ConfigurationCode);
        form.AddComponentParameter(61, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ConfigurationCode = value));
        form.AddComponentParameter(62, "ValueExpression", (Expression<Func<string>>)(() => ConfigurationCode));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(63, "\n            ");
        form.AddMarkupContent(64, "<div class='col-8'>\n                A configuration code is required if the customer already has an existing configuration with a code, so that the configurations can be differentiated.\n                If the customer has an existing configuration with no code, the existing configuration will be updated with the code if entered.\n                If the customer has an existing configuration with the entered code, the configuration will not be duplicated.\n                Otherwise, a new configuration will be created.\n            </div>");
        form.CloseElement();
        form.AddMarkupContent(65, "\n        ");

        // Jurisdiction
        form.OpenElement(66, "div");
        form.AddAttribute(67, "class", "row");
        form.AddMarkupContent(68, "<div class='col-2'><label class='form-label fw-bolder'>Jurisdiction:</label></div>\n            ");
        form.OpenElement(69, "div");
        form.AddAttribute(70, "class", "col-2");
        // InputSelect of Jurisdiction parses the selected option's text back into the enum value,
        // so option values must be text the enum can parse, such as member names.
        form.OpenComponent<InputSelect<Jurisdiction>>(71);
        form.AddComponentParameter(72, "disabled", Processing);
        form.AddComponentParameter(73, "Value", Jurisdiction);
        form.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<Jurisdiction>(this, value => Jurisdiction = value));
        form.AddComponentParameter(75, "ValueExpression", (Expression<Func<Jurisdiction>>)(() => Jurisdiction));
        form.AddComponentParameter(76, "ChildContent", (RenderFragment)(options =>
        {
            // Options are generated from every value the enum defines, in the order Enum.GetValues
            // returns them, so a member added to Jurisdiction appears here with no other change.
            // Sequences 77 to 79 repeat on each pass, which the renderer permits inside a loop.
            foreach (object item in Enum.GetValues(typeof(Jurisdiction)))
            {
                options.OpenElement(77, "option");
                // The enum value is passed as an object, and its text form becomes both the option
                // value and the displayed label.
                options.AddAttribute(78, "value", item);
                options.AddContent(79, item);
                options.CloseElement();
            }
        }));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(80, "\n            ");
        form.AddMarkupContent(81, "<div class='col-8'>\n                Required for a new configuration. For existing configuration, use NotSet for no change.\n            </div>");
        form.CloseElement();
        form.AddMarkupContent(82, "\n        ");

        // Language
        form.OpenElement(83, "div");
        form.AddAttribute(84, "class", "row");
        form.AddMarkupContent(85, "<div class='col-2'><label class='form-label fw-bolder'>Language:</label></div>\n            ");
        form.OpenElement(86, "div");
        form.AddAttribute(87, "class", "col-2");
        form.OpenComponent<InputSelect<string>>(88);
        form.AddComponentParameter(89, "disabled", Processing);
        form.AddComponentParameter(90, "Value", Language);
        form.AddComponentParameter(91, "ValueChanged", EventCallback.Factory.Create<string>(this, value => Language = value));
        form.AddComponentParameter(92, "ValueExpression", (Expression<Func<string>>)(() => Language));
        form.AddComponentParameter(93, "ChildContent", (RenderFragment)(options =>
        {
            // The first option has an empty value so the field can be left blank, which the help
            // text describes as no change for an existing configuration.
            options.AddMarkupContent(94, "<option value></option>\n                    ");
            options.AddMarkupContent(95, "<option value=\"en-CA\">en-CA</option>\n                    ");
            options.AddMarkupContent(96, "<option value=\"en-US\">en-US</option>\n                    ");
            // The French option submits "FR-CA" in upper case while its label shows fr-CA, so
            // Language receives exactly "FR-CA" when it is chosen.
            options.AddMarkupContent(97, "<option value=\"FR-CA\">fr-CA</option>");
        }));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(98, "\n            ");
        form.AddMarkupContent(99, "<div class='col-8'>\n                Required for a new configuration. For existing configuration, leave blank for no change.\n            </div>");
        form.CloseElement();
        form.AddMarkupContent(100, "\n        ");

        // Buttons
        form.AddMarkupContent(101, "<div>&nbsp;</div>\n        ");
        form.OpenElement(102, "button");
        // Each button's onclick is wrapped in an EventCallback bound to this component, so the
        // component re-renders after Submit or Cancel finishes.
        form.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Submit));
        form.AddAttribute(104, "class", "btn btn-primary");
        // Submit stays disabled while Processing is true or while CustomerCode is null, empty or
        // only spaces; for example, a code of "  " keeps it disabled.
        form.AddAttribute(105, "disabled", Processing || string.IsNullOrWhiteSpace(CustomerCode));
        form.AddContent(106, "SUBMIT");
        form.CloseElement();
        form.AddMarkupContent(107, "\n        ");
        form.AddMarkupContent(108, "<span>&nbsp;&nbsp;&nbsp;</span>\n        ");
        form.OpenElement(109, "button");
        form.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        form.AddAttribute(111, "class", "btn btn-secondary");
        // Cancel ignores the customer code and is disabled only while Processing is true.
        form.AddAttribute(112, "disabled", Processing);
        // Button labels mix the hard-coded text SUBMIT with the localized BTN_Cancel entry.
        form.AddContent(113, (string)Loc["BTN_Cancel"]);
        form.CloseElement();
    }
}
