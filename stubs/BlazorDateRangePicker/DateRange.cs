// Stand-in for the BlazorDateRangePicker library's DateRange: the start and end of a range picked in DateRangePicker,
// handed to its OnRangeSelect callback.
namespace BlazorDateRangePicker;

public class DateRange
{
    public DateTimeOffset Start { get; set; }

    public DateTimeOffset End { get; set; }
}
