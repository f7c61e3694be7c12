/*
 * Builds the contact editor in code rather than markup, with everything inside an ErrorBoundary
 * whose error view comes from ErrContent. BuildContent draws the table only once Contacts is
 * non-null. Each row is built from the two cell helpers plus a delete button, and an add row and
 * the save and cancel buttons follow. Every input reads and writes through lambdas that close over
 * its row's contact, so edits land on the objects held in Contacts. The list and storage work is
 * left to the handlers inherited from ContactAdminBase.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Linq.Expressions;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// Hand-built render tree for editing the contacts who get the emails: one row per contact with
/// email, name, the To and CC flags for live and test, and the two ingestion email opt-ins; an add
/// button, and save and cancel.
/// </summary>
public class ContactAdminComponent : ContactAdminBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals per frame, so the render tree diff can match frames
        // between renders; they must stay constant and increasing within each builder.
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddAttribute(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        // The cast turns the BuildContent method group into the RenderFragment the boundary
        // renders as its child content.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildContent);
        // _errBoundary is only assigned when the ErrorBoundary instance is created during
        // rendering, so it is null before the first render.
        builder.AddComponentReferenceCapture(3, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "col-md-12");
        builder.AddMarkupContent(2, "<h4 class='mt-4 mb-3 text-uppercase text-primary'>MANAGE CONTACTS</h4>");
        // While Contacts is null only the heading is shown; there is no table and no add, save or
        // cancel control.
        if (Contacts != null)
        {
            builder.OpenElement(3, "table");
            builder.AddAttribute(4, "class", "display table");
            builder.AddAttribute(5, "style", "width:100%;font-size:12px");
            // Nine header columns match the nine cells each row gets: Email, Name, six check boxes
            // and Delete.
            builder.AddMarkupContent(6, "<thead><tr><th style='width:25% !important;text-align:center'>Email</th>\n                <th style='width:20% !important;text-align:center'>Name</th>\n                <th style='width:7% !important;text-align:center'>To Live</th>\n                <th style='width:7% !important;text-align:center'>CC Live</th>\n                <th style='width:7% !important;text-align:center'>To Test</th>\n                <th style='width:7% !important;text-align:center'>CC Test</th>\n                <th style='width:10% !important;text-align:center'>Ingestion Email</th>\n                <th style='width:12% !important;text-align:center'>Advisor Holdings Ingestion Email</th>\n                <th style='width:5% !important;text-align:center'>Delete</th></tr></thead>\n        ");
            builder.OpenElement(7, "tbody");
            // Rows carry no key, so between renders they are matched by position; frames 8 to 22
            // repeat for each contact.
            foreach (var contact in Contacts)
            {
                builder.OpenElement(8, "tr");
                // Each cell has its own region, so the cell helpers can number their frames from 0.
                AddTextCell(builder, 9, "width:25% !important;text-align:center", "Email", () => contact.Email, value => contact.Email = value, () => contact.Email);
                AddTextCell(builder, 10, "width:20% !important;text-align:center", "Name", () => contact.Name, value => contact.Name = value, () => contact.Name);
                // Changing a To or CC flag goes through Consistency, so CC always implies To.
                AddCheckCell(builder, 11, "width:7% !important;text-align:center", () => contact.ToLive, value => { contact.ToLive = value; Consistency(contact, nameof(Contact.ToLive)); }, () => contact.ToLive);
                AddCheckCell(builder, 12, "width:7% !important;text-align:center", () => contact.CcLive, value => { contact.CcLive = value; Consistency(contact, nameof(Contact.CcLive)); }, () => contact.CcLive);
                AddCheckCell(builder, 13, "width:7% !important;text-align:center", () => contact.ToTest, value => { contact.ToTest = value; Consistency(contact, nameof(Contact.ToTest)); }, () => contact.ToTest);
                AddCheckCell(builder, 14, "width:7% !important;text-align:center", () => contact.CcTest, value => { contact.CcTest = value; Consistency(contact, nameof(Contact.CcTest)); }, () => contact.CcTest);
                // The two ingestion opt-ins are set directly, without Consistency, so they are
                // independent of the To and CC flags.
                AddCheckCell(builder, 15, "width:10% !important;text-align:center", () => contact.ReceiveIngestionEmail, value => contact.ReceiveIngestionEmail = value, () => contact.ReceiveIngestionEmail);
                AddCheckCell(builder, 16, "width:12% !important;text-align:center", () => contact.ReceiveAdvisorHoldingsIngestionEmail, value => contact.ReceiveAdvisorHoldingsIngestionEmail = value, () => contact.ReceiveAdvisorHoldingsIngestionEmail);

                builder.OpenElement(17, "td");
                builder.AddAttribute(18, "style", "width:5% !important;text-align:center");
                builder.OpenElement(19, "a");
                builder.AddAttribute(20, "class", "btn btn-danger");
                // The lambda captures this iteration's contact, since each foreach pass has its
                // own variable, so every minus button deletes its own row.
                builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { DeleteContact(contact); }));
                builder.AddContent(22, "-");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            // The add row's blank cell spans the eight data columns, so the plus button sits under
            // the Delete column.
            builder.OpenElement(23, "tr");
            builder.AddMarkupContent(24, "<td colspan=\"8\"></td>\n                ");
            builder.OpenElement(25, "td");
            builder.AddAttribute(26, "style", "width:5% !important;text-align:center");
            builder.OpenElement(27, "a");
            builder.AddAttribute(28, "class", "btn btn-success");
            // Casting to Action picks the factory overload for a parameterless handler; the
            // callback's receiver is this component, so it re-renders after AddContact.
            builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)AddContact));
            builder.AddContent(30, "+");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Closes tbody, then the next line closes table.
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(31, "button");
            // SaveContacts takes the click arguments and returns a Task; with this overload the
            // component re-renders once the task completes.
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<MouseEventArgs, System.Threading.Tasks.Task>)SaveContacts));
            builder.AddAttribute(33, "class", "btn btn-primary");
            builder.AddContent(34, "SAVE");
            builder.CloseElement();

            builder.AddMarkupContent(35, "<span>&nbsp;&nbsp;&nbsp;</span>\n    ");

            builder.OpenElement(36, "button");
            // Cancel reloads the contacts, throwing away any unsaved edits, adds or deletes.
            builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<System.Threading.Tasks.Task>)RefreshData));
            builder.AddAttribute(38, "class", "btn btn-secondary");
            builder.AddContent(39, (string)Loc["BTN_Cancel"]);
            builder.CloseElement();
        }
        // Closes the outer div, which is opened whether or not Contacts is loaded.
        builder.CloseElement();
    }

    /// <summary>
    /// A text cell: an InputText in its own EditForm, whose model is the component itself.
    /// </summary>
    private void AddTextCell(RenderTreeBuilder builder, int sequence, string style, string placeholder, Func<string> getter, Action<string> setter, Expression<Func<string>> expression)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "td");
        builder.AddAttribute(1, "style", style);
        builder.AddAttribute(2, "class", "td-form");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "td-form-div");
        builder.OpenComponent<EditForm>(5);
        // EditForm needs a Model, and the component itself fills that role; the field the input
        // edits is identified by ValueExpression, which points at the contact's property.
        builder.AddAttribute(6, "Model", (object)this);
        builder.AddAttribute(7, "class", "td-form-editform");
        // The EditContext argument is unused; the inner builder belongs to the fragment's own
        // tree, so its numbers only need to be unique and increasing there.
        builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenComponent<InputText>(9);
            form.AddAttribute(10, "class", "form-control");
            form.AddAttribute(11, "placeholder", placeholder);
            // getter runs each time the fragment renders, so the box shows the contact's current
            // value.
            form.AddAttribute(12, "Value", getter());
            form.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
            // InputText throws if ValueExpression is missing, so all three of Value, ValueChanged
            // and ValueExpression must be passed together.
            form.AddAttribute(14, "ValueExpression", expression);
            form.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    /// <summary>
    /// A check box cell: an InputCheckbox in its own EditForm. The value is read on each render, so
    /// a flag changed by Consistency shows at once.
    /// </summary>
    private void AddCheckCell(RenderTreeBuilder builder, int sequence, string style, Func<bool> getter, Action<bool> setter, Expression<Func<bool>> expression)
    {
        // Unlike the text cell, the form sits straight in the td, with no wrapper div and no form
        // classes.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "td");
        builder.AddAttribute(1, "style", style);
        builder.OpenComponent<EditForm>(2);
        builder.AddAttribute(3, "Model", (object)this);
        builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenComponent<InputCheckbox>(5);
            form.AddAttribute(6, "Value", getter());
            // For the To and CC columns the setter also runs Consistency; because the callback's
            // receiver is this component, the re-render that follows shows any flag Consistency
            // changed.
            form.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, setter));
            form.AddAttribute(8, "ValueExpression", expression);
            form.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseRegion();
    }
}
