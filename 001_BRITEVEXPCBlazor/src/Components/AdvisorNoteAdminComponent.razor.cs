/*
 * Renders an admin panel for required advisor notes inside an ErrorBoundary. It shows a table with
 * one editable heading text area and one delete link per note. While fewer than five notes exist,
 * a final row offers an add link. Save and cancel buttons follow the table. The notes list, the
 * add, delete, save and refresh handlers, Loc and _errBoundary all come from the base class
 * ClientRequiredAdvisorNoteAdminBase, so this class only builds markup and wires events to them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Linq.Expressions;

namespace BRITEVEX.PC.Blazor.Components;

public class AdvisorNoteAdminComponent : ClientRequiredAdvisorNoteAdminBase
{
    /// <summary>
    /// Wraps everything in an ErrorBoundary. A thrown exception renders through ErrContent instead
    /// of the notes, and the reference capture stores the live boundary in _errBoundary.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddAttribute(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildContent);
        builder.AddComponentReferenceCapture(52, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-md-12");
        builder.AddMarkupContent(5, "<h4 class='mt-4 mb-3 text-uppercase text-primary'>MANAGE REQUIRED ADVISOR NOTES</h4>");
        // With a null list, only the wrapper div and the heading render. There is no table and
        // there are no buttons.
        if (ClientRequiredAdvisorNotes != null)
        {
            builder.OpenElement(6, "table");
            builder.AddAttribute(7, "class", "display table");
            builder.AddAttribute(8, "style", "width:100%;font-size:12px");
            builder.AddMarkupContent(9, "<thead><tr><th style='width:95% !important;text-align:center'>Heading</th>\n                <th style='width:5% !important;text-align:center'>Delete</th></tr></thead>\n        ");
            builder.OpenElement(10, "tbody");
            // Each iteration reuses the same sequence numbers, and rows carry no key, so the
            // renderer matches rows by position when a note is added or removed.
            foreach (var note in ClientRequiredAdvisorNotes)
            {
                builder.OpenElement(11, "tr");

                builder.OpenElement(12, "td");
                builder.AddAttribute(13, "style", "width:95% !important;text-align:center");
                builder.AddAttribute(14, "class", "td-form");
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "td-form-div");
                builder.OpenComponent<EditForm>(17);
                // The form's model is the component itself, not the note. The EditForm exists to
                // cascade an EditContext, which InputTextArea requires in order to render.
                builder.AddAttribute(18, "Model", (object)this);
                builder.AddAttribute(19, "class", "td-form-editform");
                // The lambda captures the foreach variable. C# gives each iteration its own copy,
                // so every text area binds to its own note.
                builder.AddAttribute(20, "ChildContent", (RenderFragment<EditContext>)(context => formBuilder => BuildHeadingInput(formBuilder, note)));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(27, "td");
                builder.AddAttribute(28, "style", "width:5% !important;text-align:center");
                builder.OpenElement(29, "a");
                builder.AddAttribute(30, "class", "btn btn-danger");
                // Using this as the receiver makes the component re-render after the delete
                // handler runs.
                builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { DeleteClientRequiredAdvisorNote(note); }));
                builder.AddContent(32, "-");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.OpenElement(33, "tr");
            builder.AddMarkupContent(34, "<td style='width:95% !important;text-align:center'></td>\n                ");
            builder.OpenElement(35, "td");
            builder.AddAttribute(36, "style", "width:5% !important;text-align:center");
            // For example, with four notes the "+" shows. Adding one makes five, and the next
            // render hides it.
            if (ClientRequiredAdvisorNotes.Count < 5)
            {
                builder.OpenElement(37, "a");
                builder.AddAttribute(38, "class", "btn btn-success");
                builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)AddClientRequiredAdvisorNote));
                builder.AddContent(40, "+");
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(42, "button");
            // The cast selects the Task-returning overload, so the component re-renders after the
            // save task completes.
            builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<MouseEventArgs, System.Threading.Tasks.Task>)SaveClientRequiredAdvisorNotes));
            builder.AddAttribute(44, "class", "btn btn-primary");
            builder.AddContent(45, "SAVE");
            builder.CloseElement();

            builder.AddMarkupContent(47, "<span>&nbsp;&nbsp;&nbsp;</span>\n    ");

            builder.OpenElement(48, "button");
            // Cancel only calls RefreshData, so what it discards depends on that reload.
            builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<System.Threading.Tasks.Task>)RefreshData));
            builder.AddAttribute(50, "class", "btn btn-secondary");
            builder.AddContent(51, (string)Loc["BTN_Cancel"]);
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Binds HeadingText by hand. Value pushes the current text in, and ValueChanged writes each
    /// edit straight into the note object. ValueExpression lets the EditContext identify the field
    /// for validation.
    /// </summary>
    private void BuildHeadingInput(RenderTreeBuilder builder, ClientRequiredAdvisorNote note)
    {
        builder.OpenComponent<InputTextArea>(21);
        builder.AddAttribute(22, "class", "form-control");
        builder.AddAttribute(23, "Value", note.HeadingText);
        builder.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { note.HeadingText = value; }));
        builder.AddAttribute(25, "ValueExpression", (Expression<Func<string>>)(() => note.HeadingText));
        builder.CloseComponent();
    }
}
