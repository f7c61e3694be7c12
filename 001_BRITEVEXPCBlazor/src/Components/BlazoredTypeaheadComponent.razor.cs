/*
 * Renders a typeahead search box for SearchValues items inside an ErrorBoundary, which shows the
 * ErrContent fragment instead if the wrapped content throws. Lookups go through the Searches
 * method, and the picked item is bound two-way to SelectedValue. The EnableDropDown flag controls
 * both the drop-down behaviour and how many characters start a search.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Blazored.Typeahead;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

public class BlazoredTypeaheadComponent : BlazoredTypeaheadComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers in these builder calls are fixed constants that the renderer uses to
        // match frames between renders, so each must stay unique and unchanged.
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildTypeahead);
        builder.AddComponentReferenceCapture(21, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildTypeahead(RenderTreeBuilder content)
    {
        content.OpenElement(3, "div");
        content.AddAttribute(4, "class", ContainingDivClass);
        content.AddAttribute(5, "b-is0py6ke93");

        content.OpenComponent<BlazoredTypeahead<SearchValues, SearchValues>>(6);
        content.AddComponentParameter(7, "DisableClear", DisableClear);
        content.AddComponentParameter(8, "SearchMethod", new Func<string, Task<IEnumerable<SearchValues>>>(Searches));
        // With the drop-down enabled, one typed character starts a search; otherwise two are
        // needed, so typing "a" searches only when EnableDropDown is true.
        content.AddComponentParameter(9, "MinimumLength", EnableDropDown ? 1 : 2);
        // Debounce is taken in milliseconds: searching starts 300 ms after typing stops.
        content.AddComponentParameter(10, "Debounce", 300);
        content.AddComponentParameter(11, "EnableDropDown", EnableDropDown);
        content.AddComponentParameter(12, "ShowDropDownOnFocus", EnableDropDown);
        content.AddComponentParameter(13, "autocomplete", "false");
        content.AddComponentParameter(14, "Value", SelectedValue);
        // Assigning the picked item back to SelectedValue makes the binding two-way, and
        // ValueExpression names the same property so form validation can locate the field.
        content.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<SearchValues>(this, value => SelectedValue = value));
        content.AddComponentParameter(16, "ValueExpression", (Expression<Func<SearchValues>>)(() => SelectedValue));
        // Both the selected-item template and the result-list template display only SearchText.
        content.AddComponentParameter(17, "SelectedTemplate", (RenderFragment<SearchValues>)(selected => template =>
        {
            template.AddContent(18, selected.SearchText);
        }));
        content.AddComponentParameter(19, "ResultTemplate", (RenderFragment<SearchValues>)(selected => template =>
        {
            template.AddContent(20, selected.SearchText);
        }));
        content.CloseComponent();

        content.CloseElement();
    }
}
