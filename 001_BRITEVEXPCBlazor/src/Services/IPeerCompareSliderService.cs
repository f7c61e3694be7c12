/*
 * Declares building a slider as a MarkupString, which Blazor renders as raw HTML. All numeric
 * inputs are nullable.
 */
using Microsoft.AspNetCore.Components;

namespace BRITEVEX.PC.Blazor.Services;

public interface IPeerCompareSliderService
{
    Task<MarkupString> GetSlider(string Label, string Title, double? Value, string LowLabel, string HighLabel, string MedianLabel, double? LowValue, double? HighValue, double? MedianValue);
}
