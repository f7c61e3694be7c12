/*
 * Builds the admin page for a client's product shelf by writing the render tree directly rather
 * than through markup. The whole page sits inside an ErrorBoundary, and the page content is chosen
 * from state held on the base class: CurrentShelfState, the security-type and refresh strings, the
 * input fields, Files and ShelfIngestionResponse. Small static helpers emit cards, paragraphs,
 * labels and summary rows. Each helper takes a base sequence number and uses fixed offsets from
 * it, so every call site keeps stable frame numbers across renders. The toggle and upload forms
 * use the component itself as their model and call TurnOff, TurnOn or UploadClientShelf when a
 * valid submit occurs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;
using System.Threading.Tasks;
using BlazorDateRangePicker;
using CsvHelper;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using System.Web;
using System.Text.Json;


namespace BRITEVEX.PC.Blazor.Components;

public class ShelfAdminComponent : ShelfAdminBase
{
    /// <summary>
    /// This value is added as a valueless attribute on every element, and it is repeated inside the
    /// literal markup strings, so styles scoped to it match all of the page's elements.
    /// </summary>
    private const string Scope = "b-do8yskjvay";

    /// <summary>
    /// Wraps the page in an ErrorBoundary so that an exception thrown while rendering the page
    /// shows ErrContent instead of the page. The boundary instance is captured into _errBoundary
    /// after it renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        builder.AddAttribute(2, "ChildContent", new RenderFragment(BuildPage));
        // The capture uses 322, which is above every sequence number used in the page, so it
        // cannot collide with any of them.
        builder.AddComponentReferenceCapture(322, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders nothing but the heading until CurrentShelfState is set. If no filtered security
    /// types are configured, only a message is shown, with no cards and no upload form.
    /// </summary>
    private void BuildPage(RenderTreeBuilder builder)
    {
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "col-md-12");
        builder.AddAttribute(5, Scope);
        builder.OpenElement(6, "h4");
        builder.AddAttribute(7, "class", "mt-4 mb-3 text-uppercase text-primary");
        builder.AddAttribute(8, Scope);
        builder.AddContent(9, Loc["SHELF_HEAD_ManageProductShelf"].Value);
        builder.CloseElement();

        if (CurrentShelfState is not null)
        {
            if (string.IsNullOrWhiteSpace(ShelfFilteredSecurityTypes))
            {
                builder.OpenElement(10, "p");
                builder.AddAttribute(11, Scope);
                builder.AddContent(12, Loc["SHELF_SENTENCE_NoShelfSecurityTypes"].Value);
                builder.CloseElement();
            }
            else
            {
                // Sequence numbers at this level resume from where the helper's block ends. The
                // notes card covers 13 to 39, so the next number is 40.
                BuildNotesCard(builder);
                builder.AddMarkupContent(40, "\n        ");
                builder.AddMarkupContent(41, "<div class='col' b-do8yskjvay>&nbsp;</div>\n        ");
                BuildCurrentShelfCard(builder);
                builder.AddMarkupContent(79, "\n        ");
                builder.OpenElement(80, "h4");
                builder.AddAttribute(81, "class", "mt-4 mb-3 text-uppercase text-primary");
                builder.AddAttribute(82, Scope);
                builder.AddContent(83, Loc["SHELF_HEAD_Actions"].Value);
                builder.CloseElement();
                // The toggle card is shown only when a shelf exists, meaning it has a name. The
                // upload card below is always shown.
                if (!string.IsNullOrWhiteSpace(CurrentShelfState.ShelfName))
                {
                    BuildToggleShelfCard(builder);
                }
                builder.AddMarkupContent(141, "<div class='col' b-do8yskjvay>&nbsp;</div>\n        ");
                BuildUploadCard(builder);
            }
        }

        // This check sits outside the CurrentShelfState test, so the summary can appear even when
        // no shelf state is loaded. ShelfIngestionResponse itself must be non-null here because it
        // is dereferenced unconditionally.
        if (ShelfIngestionResponse.ResultSummary is not null)
        {
            BuildIngestionSummary(builder);
        }

        // Closes the col-md-12 div opened at sequence 3, which wraps every branch above.
        builder.CloseElement();
    }

    /// <summary>
    /// OpenCard uses 11 numbers (13 to 23), so the first paragraph starts at 24. Each CardText call
    /// uses 4 numbers, which gives 24, 28, 32 and 36. The optional lines are left out when their
    /// value is blank.
    /// </summary>
    private void BuildNotesCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, 13, Loc["SHELF_HEAD_Notes"].Value);
        CardText(builder, 24, Loc["SHELF_SENTENCE_FilteredSecurityTypes", ShelfFilteredSecurityTypes].Value);
        if (!string.IsNullOrWhiteSpace(UnfilteredSecurityTypes))
        {
            CardText(builder, 28, Loc["SHELF_SENTENCE_UnfilteredSecurityTypes", UnfilteredSecurityTypes].Value);
        }
        if (!string.IsNullOrWhiteSpace(NightlyRefreshProducts))
        {
            CardText(builder, 32, Loc["SHELF_SENTENCE_NightlyRefreshProducts", NightlyRefreshProducts].Value);
        }
        if (!string.IsNullOrWhiteSpace(WeeklyRefreshProducts))
        {
            CardText(builder, 36, Loc["SHELF_SENTENCE_WeeklyRefreshProducts", WeeklyRefreshProducts].Value);
        }
        // OpenCard leaves two elements open, the card and its body. Every card builder must close
        // both of them, in this order.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Describes the current shelf. With no shelf name it shows the "no shelf" sentences. Otherwise
    /// it shows the shelf sentence, followed by text that depends on whether the shelf is currently
    /// applied.
    /// </summary>
    private void BuildCurrentShelfCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, 42, Loc["SHELF_HEAD_CurrentProductShelf"].Value);
        if (string.IsNullOrWhiteSpace(CurrentShelfState.ShelfName))
        {
            CardText(builder, 53, Loc["SHELF_SENTENCE_NoShelfCurrent1"].Value);
            builder.AddMarkupContent(57, "\n                ");
            CardText(builder, 58, Loc["SHELF_SENTENCE_NoShelfCurrent2", ShelfFilteredSecurityTypes].Value);
        }
        else
        {
            // ShelfSentence returns a MarkupString, so this overload of CardText is used and the
            // localized text's HTML is rendered rather than shown escaped.
            CardText(builder, 62, ShelfSentence("SHELF_SENTENCE_ShelfCurrent"));
            if (CurrentShelfState.ApplyClientShelf)
            {
                CardText(builder, 66, Loc["SHELF_SENTENCE_ShelfAppliedSecurityTypes", ShelfFilteredSecurityTypes].Value);
            }
            else
            {
                CardText(builder, 70, Loc["SHELF_SENTENCE_ShelfNotApplied1"].Value);
                builder.AddMarkupContent(74, "\n                    ");
                CardText(builder, 75, Loc["SHELF_SENTENCE_ShelfNotApplied2", ShelfFilteredSecurityTypes].Value);
            }
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Offers the opposite of the current ApplyClientShelf state. An applied shelf gets a turn-off
    /// form, and one that is not applied gets a turn-on form.
    /// </summary>
    private void BuildToggleShelfCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, 84, Loc["SHELF_HEAD_ToggleShelf"].Value);
        if (CurrentShelfState.ApplyClientShelf)
        {
            CardText(builder, 95, ShelfSentence("SHELF_SENTENCE_ShelfCurrentlyApplied1"));
            builder.AddMarkupContent(99, "\n                ");
            CardText(builder, 100, Loc["SHELF_SENTENCE_ShelfCurrentlyApplied2"].Value);
            builder.AddMarkupContent(104, "\n                    ");
            // BuildSwitchForm uses offsets 0 to 11, so base 105 occupies 105 to 116 and the branch
            // below starts at 117. Base 129 likewise ends at 140, just before the upload card's
            // 141.
            BuildSwitchForm(builder, 105, TurnOff, "TurnOff", "SHELF_BTN_TURNOFF");
        }
        else
        {
            CardText(builder, 117, ShelfSentence("SHELF_SENTENCE_ShelfNotCurrentlyApplied1"));
            builder.AddMarkupContent(123, "\n                ");
            CardText(builder, 124, Loc["SHELF_SENTENCE_ShelfNotCurrentlyApplied2"].Value);
            builder.AddMarkupContent(128, "\n                ");
            BuildSwitchForm(builder, 129, TurnOn, "TurnOn", "SHELF_BTN_TURNON");
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Emits an EditForm containing a single submit button whose label comes from buttonKey.
    /// onSubmit runs only through OnValidSubmit, meaning after validation of the component model
    /// passes.
    /// </summary>
    private void BuildSwitchForm(RenderTreeBuilder builder, int sequence, Func<Task> onSubmit, string formId, string buttonKey)
    {
        builder.OpenComponent<EditForm>(sequence);
        builder.AddComponentParameter(sequence + 1, "Model", this);
        builder.AddComponentParameter(sequence + 2, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, onSubmit));
        builder.AddComponentParameter(sequence + 3, "id", formId);
        // The child content ignores the EditContext. Its sequence numbers are derived from the
        // same base because the lambda captures the sequence parameter.
        builder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            form.OpenElement(sequence + 5, "div");
            form.AddAttribute(sequence + 6, Scope);
            form.OpenElement(sequence + 7, "input");
            form.AddAttribute(sequence + 8, "type", "submit");
            form.AddAttribute(sequence + 9, "value", Loc[buttonKey].Value);
            form.AddAttribute(sequence + 10, "class", "btn btn-primary");
            form.AddAttribute(sequence + 11, Scope);
            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Builds the upload card. The file picker sits outside the EditForm, and choosing a file calls
    /// HandleFileSelected. The shelf date, name, apply flag and submit button are inside the form,
    /// whose valid submit calls UploadClientShelf.
    /// </summary>
    private void BuildUploadCard(RenderTreeBuilder builder)
    {
        OpenCard(builder, 142, Loc["SHELF_HEAD_UploadShelf"].Value);
        CardText(builder, 153, Loc["SHELF_SENTENCE_UploadShelf"].Value);
        builder.AddMarkupContent(157, "\n                <br b-do8yskjvay>\n                ");

        builder.OpenElement(158, "div");
        builder.AddAttribute(159, Scope);
        builder.OpenElement(160, "div");
        builder.AddAttribute(161, "class", "container");
        builder.AddAttribute(162, Scope);
        builder.OpenElement(163, "div");
        builder.AddAttribute(164, "class", "row mb-4");
        builder.AddAttribute(165, Scope);
        builder.OpenElement(166, "div");
        builder.AddAttribute(167, "class", "col-3");
        builder.AddAttribute(168, Scope);
        builder.OpenElement(169, "label");
        builder.AddAttribute(170, "class", "form-label fw-bolder");
        builder.AddAttribute(171, Scope);
        builder.AddContent(172, Loc["SHELF_LBL_File"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(173, "\n                            ");
        builder.OpenElement(174, "div");
        builder.AddAttribute(175, "class", "col");
        builder.AddAttribute(176, Scope);
        builder.OpenComponent<InputFile>(177);
        builder.AddComponentParameter(178, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleFileSelected));
        builder.AddComponentParameter(179, "class", "form-control");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(180, "\n                ");

        // The form's model is the component itself, as in the switch forms, so a new or cleared
        // date keeps the same EditContext.
        builder.OpenComponent<EditForm>(181);
        builder.AddComponentParameter(182, "Model", this);
        builder.AddComponentParameter(183, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, UploadClientShelf));
        builder.AddComponentParameter(184, "id", "uploadclientshelf");
        // The context argument is unused. The lambda returns BuildUploadForm itself as the render
        // fragment for the form's body.
        builder.AddAttribute(185, "ChildContent", (RenderFragment<EditContext>)(context => BuildUploadForm));
        builder.CloseComponent();

        // These close the card body and the card that OpenCard opened at sequence 142.
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Renders four rows: the date, the name, the apply checkbox and the submit button. Each input
    /// writes its new value straight back to the matching Input property through its changed
    /// callback, which gives two-way binding.
    /// </summary>
    private void BuildUploadForm(RenderTreeBuilder form)
    {
        form.OpenElement(186, "div");
        form.AddAttribute(187, Scope);
        form.OpenElement(188, "div");
        form.AddAttribute(189, "class", "container");
        form.AddAttribute(190, Scope);

        form.OpenElement(191, "div");
        form.AddAttribute(192, "class", "row mb-4");
        form.AddAttribute(193, Scope);
        // FieldLabel uses offsets 0 to 6, so this label takes 194 to 200 and the markup that
        // follows uses 201.
        FieldLabel(form, 194, Loc["SHELF_LBL_ShelfDate"].Value);
        form.AddMarkupContent(201, "\n                            ");
        form.OpenElement(202, "div");
        form.AddAttribute(203, "class", "col");
        form.AddAttribute(204, Scope);
        form.OpenComponent<DateRangePickerComponent>(205);
        // The picker is used in single-date mode. Only StartDate is bound, and a selection or
        // clear is written to InputShelfDate as a nullable value.
        form.AddComponentParameter(206, "SingleDatePicker", true);
        form.AddComponentParameter(207, "StartDate", InputShelfDate);
        form.AddComponentParameter(208, "StartDateChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, value => InputShelfDate = value));
        form.CloseComponent();
        form.CloseElement();
        form.CloseElement();
        form.AddMarkupContent(209, "\n                        ");

        form.OpenElement(210, "div");
        form.AddAttribute(211, "class", "row mb-4");
        form.AddAttribute(212, Scope);
        FieldLabel(form, 213, Loc["SHELF_LBL_ShelfName"].Value);
        form.AddMarkupContent(220, "\n                            ");
        form.OpenElement(221, "div");
        form.AddAttribute(222, "class", "col");
        form.AddAttribute(223, Scope);
        form.OpenComponent<InputText>(224);
        form.AddComponentParameter(225, "placeholder", Loc["SHELF_LBL_ShelfName"]);
        form.AddComponentParameter(226, "id", "ShelfName");
        form.AddComponentParameter(227, "class", "form-control");
        form.AddComponentParameter(228, "Value", InputShelfName);
        form.AddComponentParameter(229, "ValueChanged", EventCallback.Factory.Create<string>(this, value => InputShelfName = value));
        // Input components derived from InputBase require a ValueExpression to identify their
        // field in the EditContext. Without it they throw when they first render.
        form.AddComponentParameter(230, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => InputShelfName));
        form.CloseComponent();
        form.CloseElement();
        form.CloseElement();
        form.AddMarkupContent(231, "\n                        ");

        form.OpenElement(232, "div");
        form.AddAttribute(233, "class", "row mb-4");
        form.AddAttribute(234, Scope);
        FieldLabel(form, 235, Loc["SHELF_LBL_ApplyProductShelf"].Value);
        form.AddMarkupContent(242, "\n                            ");
        form.OpenElement(243, "div");
        form.AddAttribute(244, "class", "col-1");
        form.AddAttribute(245, Scope);
        form.OpenComponent<InputCheckbox>(246);
        form.AddComponentParameter(247, "id", "ApplyClientShelf");
        form.AddComponentParameter(248, "class", "form-check-input");
        form.AddComponentParameter(249, "Value", InputApplyClientShelf);
        form.AddComponentParameter(250, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => InputApplyClientShelf = value));
        form.AddComponentParameter(251, "ValueExpression", (System.Linq.Expressions.Expression<Func<bool>>)(() => InputApplyClientShelf));
        form.CloseComponent();
        form.CloseElement();
        form.AddMarkupContent(252, "\n                            ");
        form.AddMarkupContent(253, "<div class=\"col\" b-do8yskjvay>&nbsp;</div>");
        form.CloseElement();
        form.AddMarkupContent(254, "\n                        ");

        form.OpenElement(255, "div");
        form.AddAttribute(256, "class", "row mb-4");
        form.AddAttribute(257, Scope);
        form.AddMarkupContent(258, "<div class=\"col-3\" b-do8yskjvay><label class=\"form-label fw-bolder\" b-do8yskjvay>&nbsp;</label></div>\n                            ");
        form.OpenElement(259, "div");
        form.AddAttribute(260, "class", "col");
        form.AddAttribute(261, Scope);
        form.OpenElement(262, "input");
        form.AddAttribute(263, "type", "submit");
        form.AddAttribute(264, "value", Loc["ADMIN_BTN_UploadFile"].Value);
        form.AddAttribute(265, "class", "btn btn-primary");
        // Files must be non-null at render time. A true value renders the disabled attribute and a
        // false value omits it. For example, with no files chosen, Length is 0 and the button is
        // disabled.
        form.AddAttribute(266, "disabled", Files.Length == 0);
        form.AddAttribute(267, Scope);
        form.CloseElement();
        form.CloseElement();
        form.CloseElement();

        form.CloseElement();
        form.CloseElement();
    }

    /// <summary>
    /// Shows the matched, duplicated and unmatched counts from the last ingestion response in a
    /// small table, followed by a Done link.
    /// </summary>
    private void BuildIngestionSummary(RenderTreeBuilder builder)
    {
        var summary = ShelfIngestionResponse.ResultSummary;

        builder.OpenElement(268, "div");
        builder.AddAttribute(269, "class", "d-flex flex-row justify-content-around");
        builder.AddAttribute(270, Scope);
        builder.OpenElement(271, "div");
        builder.AddAttribute(272, "class", "p-3 m-3");
        builder.AddAttribute(273, Scope);
        builder.OpenElement(274, "table");
        builder.AddAttribute(275, Scope);
        // Each SummaryRow uses 11 numbers, so the rows start at 276, 288 and 300. The markup
        // between rows takes the numbers left in the gaps, 287 and 299.
        SummaryRow(builder, 276, summary.SuccessCount, Loc["SHELF_LBL_MatchedSecurities"].Value);
        builder.AddMarkupContent(287, "\n                    ");
        SummaryRow(builder, 288, summary.WarningCount, Loc["SHELF_LBL_DuplicatedSecurities"].Value);
        builder.AddMarkupContent(299, "\n                    ");
        SummaryRow(builder, 300, summary.FailureCount, Loc["SHELF_LBL_UnmatchedSecurities"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(311, "\n        ");
        builder.OpenElement(312, "form");
        builder.AddAttribute(313, Scope);
        builder.OpenElement(314, "div");
        builder.AddAttribute(315, "class", "d-flex flex-row");
        builder.AddAttribute(316, Scope);
        // A plain link to the site root with no submit handler, so leaving the page is a normal
        // navigation.
        builder.OpenElement(317, "a");
        builder.AddAttribute(318, "href", "/");
        builder.AddAttribute(319, "class", "btn btn-primary ml-auto");
        builder.AddAttribute(320, Scope);
        builder.AddContent(321, Loc["SHELF_BTN_Done"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The shelf name is HTML-encoded before it is put into the localized format, because the
    /// result is wrapped as a MarkupString and rendered as raw HTML. The shelf date is passed as
    /// the second format argument.
    /// </summary>
    private MarkupString ShelfSentence(string key)
    {
        return new MarkupString(Loc[key, HttpUtility.HtmlEncode(CurrentShelfState.ShelfName), CurrentShelfState.ShelfDate].Value);
    }

    /// <summary>
    /// Opens the card div, writes a header with the given text, and then opens the card-body div,
    /// leaving both the card and the body open. The caller adds content and then calls CloseElement
    /// twice. Offsets 0 to 10 are used, so the caller's next number is the base plus 11.
    /// </summary>
    private static void OpenCard(RenderTreeBuilder builder, int sequence, string header)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "card");
        builder.AddAttribute(sequence + 2, Scope);
        builder.OpenElement(sequence + 3, "div");
        builder.AddAttribute(sequence + 4, "class", "card-header");
        builder.AddAttribute(sequence + 5, Scope);
        builder.AddContent(sequence + 6, header);
        builder.CloseElement();
        builder.AddMarkupContent(sequence + 7, "\n            ");
        builder.OpenElement(sequence + 8, "div");
        builder.AddAttribute(sequence + 9, "class", "card-body");
        builder.AddAttribute(sequence + 10, Scope);
    }

    /// <summary>
    /// The string overload adds its text as text content, so any HTML in it is escaped and shown
    /// literally.
    /// </summary>
    private static void CardText(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenElement(sequence, "p");
        builder.AddAttribute(sequence + 1, "class", "card-text");
        builder.AddAttribute(sequence + 2, Scope);
        builder.AddContent(sequence + 3, text);
        builder.CloseElement();
    }

    /// <summary>
    /// The MarkupString overload inserts its content as raw HTML. Callers must encode any
    /// user-supplied parts first, as ShelfSentence does for the name.
    /// </summary>
    private static void CardText(RenderTreeBuilder builder, int sequence, MarkupString markup)
    {
        builder.OpenElement(sequence, "p");
        builder.AddAttribute(sequence + 1, "class", "card-text");
        builder.AddAttribute(sequence + 2, Scope);
        builder.AddContent(sequence + 3, markup);
        builder.CloseElement();
    }

    /// <summary>
    /// Emits the left col-3 column of a form row holding a bold label. It uses offsets 0 to 6.
    /// </summary>
    private static void FieldLabel(RenderTreeBuilder builder, int sequence, string text)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", "col-3");
        builder.AddAttribute(sequence + 2, Scope);
        builder.OpenElement(sequence + 3, "label");
        builder.AddAttribute(sequence + 4, "class", "form-label fw-bolder");
        builder.AddAttribute(sequence + 5, Scope);
        builder.AddContent(sequence + 6, text);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Count is taken as an object so that any numeric type from the summary can be passed. It is
    /// rendered as text content. One table row uses offsets 0 to 10.
    /// </summary>
    private static void SummaryRow(RenderTreeBuilder builder, int sequence, object count, string label)
    {
        builder.OpenElement(sequence, "tr");
        builder.AddAttribute(sequence + 1, Scope);
        builder.OpenElement(sequence + 2, "td");
        builder.AddAttribute(sequence + 3, "class", "colnumproducts");
        builder.AddAttribute(sequence + 4, Scope);
        builder.AddContent(sequence + 5, count);
        builder.CloseElement();
        builder.AddMarkupContent(sequence + 6, "\n                        ");
        builder.OpenElement(sequence + 7, "td");
        builder.AddAttribute(sequence + 8, "class", "pl-3");
        builder.AddAttribute(sequence + 9, Scope);
        builder.AddContent(sequence + 10, label);
        builder.CloseElement();
        builder.CloseElement();
    }
}
