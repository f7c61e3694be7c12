using Microsoft.AspNetCore.Components;

namespace BRITEVEX.PC.Blazor.Components;
/// <summary>
/// Base for the date range picker; it mirrors the start and end dates locally so they can be
/// two-way bound to the parent.
/// </summary>
public class DateRangePickerBase : BRITEVEX.PC.Blazor.Shared.ErrorBoundaryBaseComponent
{
    /// <summary>
    /// The parent div class names.
    /// </summary>
    [Parameter]
    public string ContainingDivClass { get; set; } = string.Empty;

    /// <summary>Event raised when a date range has been selected.</summary>
    [Parameter]
    public EventCallback OnRangeSelect { get; set; }

    /// <summary>
    /// Set to true to only allow choosing one date.
    /// </summary>
    [Parameter]
    public bool SingleDatePicker { get; set; }

    /// <summary>
    /// The currently selected start date.
    /// </summary>
    [Parameter]
    public DateTimeOffset? StartDate { get; set; }

    /// <summary>
    /// Event raised when the <see cref="StartDate"/> changes.
    /// </summary>
    [Parameter]
    public EventCallback<DateTimeOffset?> StartDateChanged { get; set; }

    /// <summary>
    /// The currently selected end date.
    /// </summary>
    [Parameter]
    public DateTimeOffset? EndDate { get; set; }

    /// <summary>
    /// Event raised when the <see cref="EndDate"/> changes.
    /// </summary>
    [Parameter]
    public EventCallback<DateTimeOffset?> EndDateChanged { get; set; }

    /// <summary>
    /// The minimum date that can be picked.
    /// </summary>
    [Parameter]
    public DateTimeOffset? MinDate { get; set; }

    /// <summary>
    /// The maximum date that can be picked.
    /// </summary>
    [Parameter]
    public DateTimeOffset? MaxDate { get; set; }

    private DateTimeOffset? IntStartDate { get; set; }

    /// <summary>
    /// The actual parameter binding value that we pass to our parent.
    /// </summary>
    protected DateTimeOffset? MappedStartDate
    {
        get { return IntStartDate; }
        set
        {
            // The setter always raises StartDateChanged, even when the date is unchanged; the call
            // is not awaited.
            if (IntStartDate != value)
            {
                IntStartDate = value;
            }
            _ = StartDateChanged.InvokeAsync(value);
        }
    }

    private DateTimeOffset? IntEndDate { get; set; }

    /// <summary>
    /// The actual parameter binding value that we pass to our parent.
    /// </summary>
    protected DateTimeOffset? MappedEndDate
    {
        get { return IntEndDate; }
        set
        {
            if (IntEndDate != value)
            {
                IntEndDate = value;
            }
            // The callback always fires and is not awaited, the same way as for the start date.
            _ = EndDateChanged.InvokeAsync(value);
        }
    }

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Each parameter pass overwrites any locally picked dates with the parent's values.
        IntStartDate = StartDate;
        IntEndDate = EndDate;
    }
}
