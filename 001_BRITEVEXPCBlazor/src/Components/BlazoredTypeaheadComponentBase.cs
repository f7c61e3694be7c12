using Microsoft.AspNetCore.Components;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;
/// <summary>
/// Base for a typeahead picker that keeps its own copy of the selection so the inner control can
/// bind to it while the parent is told of each change.
/// </summary>
public class BlazoredTypeaheadComponentBase : BRITEVEX.PC.Blazor.Shared.ErrorBoundaryBaseComponent
{
    /// <summary>
    /// Get the list of values we will search over.
    /// </summary>
    [Parameter]
    public IEnumerable<SearchValues> SearchValues { get; set; } = Array.Empty<SearchValues>();

    /// <summary>
    /// Set to true to prevent the control from being cleared.
    /// </summary>
    [Parameter]
    public bool DisableClear { get; set; }

    /// <summary>
    /// Set to true to allow the typeahead to be a drop down if there are
    /// fewer than some set number of options to search in (defined in the control).
    /// </summary>
    [Parameter]
    public bool EnableDropDown { get; set; }

    /// <summary>
    /// The method to use to do the value searches.
    /// </summary>
    /// <remarks>
    /// SearchValues will be used if not provided.
    /// </remarks>
    [Parameter]
    public Func<string, Task<IEnumerable<SearchValues>>>? SearchMethod { get; set; }

    /// <summary>
    /// The currently selected <see cref="SearchValues"/>, if any.
    /// </summary>
    [Parameter]
    public SearchValues? SelectedSearchValue { get; set; }

    /// <summary>
    /// Event raised when the <see cref="SelectedSearchValue"/> changes.
    /// </summary>
    [Parameter]
    public EventCallback<SearchValues?> SelectedSearchValueChanged { get; set; }

    /// <summary>The containing div class name.</summary>
    [Parameter]
    public string ContainingDivClass { get; set; } = string.Empty;

    private SearchValues? IntSelectedValue { get; set; }

    /// <summary>
    /// The actual parameter binding value that we pass to our parent.
    /// </summary>
    protected SearchValues? SelectedValue
    {
        // The setter always raises SelectedSearchValueChanged, even when the value is unchanged,
        // so the parent hears about every assignment from the control.
        get { return IntSelectedValue; }
        set
        {
            if (IntSelectedValue != value)
            {
                IntSelectedValue = value;
            }
            // The callback is fired and not awaited, so a failure inside the parent's handler does
            // not surface here.
            _ = SelectedSearchValueChanged.InvokeAsync(value);
        }
    }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Each parameter pass overwrites the local copy with the parent's value, so the parent's
        // binding stays the source of truth.
        IntSelectedValue = SelectedSearchValue;
    }

    /// <summary>
    /// Perform the search, either using
    /// <see cref="SearchMethod"/> if provided, or by
    /// searching <see cref="SearchValues"/>.
    /// </summary>
    /// <param name="searchText">The current search string.</param>
    /// <returns>
    /// A collection <see cref="SearchValues"/> that match
    /// <paramref name="searchText"/>.</returns>
    public async Task<IEnumerable<SearchValues>> Searches(string? searchText)
    {
        // A supplied SearchMethod takes full precedence and gets the text as is, which may be null
        // or empty despite the non-null signature.
        if (SearchMethod is not null)
        {
            return await SearchMethod(searchText!);
        }
        
        if (SearchValues is not null)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                // Auto-complete list is not driven by user input, don't 
                // need to check
                return SearchValues;
            }
            // The filter is lazy and runs against the current culture, so it is re-evaluated each
            // time it is enumerated; for example "mar" matches "Marc" and "MARIE".
            return SearchValues
                .Where(sv => sv.SearchText.Contains(searchText,
                    StringComparison.CurrentCultureIgnoreCase));
        }

        // Reached only when SearchValues has been explicitly set to null, since it defaults to an
        // empty array.
        return Array.Empty<SearchValues>();
    }
}
