/*
 * Renders a date picker inside an ErrorBoundary that swaps in ErrContent if the picker throws.
 * SingleDatePicker chooses between single-date and range mode, and choices are limited to MinDate
 * through MaxDate. Selections apply immediately. The chosen start and end are written back into
 * MappedStartDate and MappedEndDate, and each range is also passed to OnRangeSelect.
 */
using System;

using BlazorDateRangePicker;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

using BRITEVEX.PublicModels;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

public class DateRangePickerComponent : DateRangePickerBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ErrorBoundary>(0);
        builder.AddComponentParameter(1, "ErrorContent", new RenderFragment<Exception>(ErrContent));
        builder.AddAttribute(2, "ChildContent", (RenderFragment)BuildPicker);
        builder.AddComponentReferenceCapture(18, value => _errBoundary = (ErrorBoundary)value);
        builder.CloseComponent();
    }

    private void BuildPicker(RenderTreeBuilder content)
    {
        content.OpenElement(3, "div");
        content.AddAttribute(4, "class", ContainingDivClass);
        content.AddAttribute(5, "b-e7tu2jl8zw");

        content.OpenComponent<DateRangePicker>(6);
        content.AddComponentParameter(7, "SingleDatePicker", (bool?)SingleDatePicker);
        // The placeholder comes from localized resources: single-date mode shows the
        // DateRange_SelectDate entry, and range mode shows the DateRange_SelectEndDate entry.
        content.AddComponentParameter(8, "PlaceHolder", SingleDatePicker ? (string)Loc["DateRange_SelectDate"] : (string)Loc["DateRange_SelectEndDate"]);
        content.AddComponentParameter(9, "OnRangeSelect", EventCallback.Factory.Create<DateRange>(this, OnRangeSelect));
        content.AddComponentParameter(10, "MinDate", MinDate);
        content.AddComponentParameter(11, "MaxDate", MaxDate);
        content.AddComponentParameter(12, "AutoApply", (bool?)true);
        content.AddComponentParameter(13, "ShowOnlyOneCalendar", (bool?)true);
        content.AddComponentParameter(14, "StartDate", MappedStartDate);
        // The start and end callbacks each set only their own mapped property, so the two values
        // are updated independently as the user picks.
        content.AddComponentParameter(15, "StartDateChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, value => MappedStartDate = value));
        content.AddComponentParameter(16, "EndDate", MappedEndDate);
        content.AddComponentParameter(17, "EndDateChanged", EventCallback.Factory.Create<DateTimeOffset?>(this, value => MappedEndDate = value));
        content.CloseComponent();

        content.CloseElement();
    }
}
