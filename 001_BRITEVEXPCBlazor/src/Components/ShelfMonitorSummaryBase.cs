/*
 * Turns the summary values of the given ShelfMonitorSet into an SVG chart, held as UTF-8 bytes.
 * The bytes are rebuilt whenever parameters are set. Bars are grouped by ChartId, and each group
 * is scaled to its own largest value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Components;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// Base for the summary panel: the counts come from ShelfMonitorSet, and the chart is an SVG
    /// drawn here from its summary values, one horizontal bar per value, a group of bars per ChartId.
    /// </summary>
    public class ShelfMonitorSummaryBase : ErrorBoundaryBaseComponent
    {
        [Parameter]     public DateTimeOffset StartDate     { get; set; }
        [Parameter]     public DateTimeOffset EndDate       { get; set; }
        [Parameter]     public SearchValues? SelectedSecurityType   { get; set; }
        [Parameter]     public int MaterialityFrom         { get; set; }
        [Parameter]     public int MaterialityTo           { get; set; }
        [Parameter]     public SearchValues? SelectedField  { get; set; }
        [Parameter]     public SearchValues? SelectedSecurity   { get; set; }
        [Parameter]     public SearchValues? SelectedManufacturer   { get; set; }
        [Parameter]     public ShelfMonitorSet? ShelfMonitorSet     { get; set; }
        [Parameter]     public ShelfMonitorAlertLevel SelectedAlertLevel { get; set; }

        /// <summary>
        /// UTF-8 SVG markup of the summary chart (400 by 250).
        /// </summary>
        protected byte[] Utf8SVGChart { get; set; } = Array.Empty<byte>();

        private const int ChartWidth = 400;
        private const int ChartHeight = 250;
        private const int LabelWidth = 150;
        private const int BarMaxWidth = 190;

        protected override void OnParametersSet()
        {
            // A null set or a null value list gives an empty chart: only the svg element, with no
            // bars.
            Utf8SVGChart = Encoding.UTF8.GetBytes(BuildChart(ShelfMonitorSet?.ShelfMonitorSummaryValues ?? new List<ShelfMonitorSummaryValue>()));
        }

        private static string BuildChart(List<ShelfMonitorSummaryValue> values)
        {
            // Groups are ordered by ChartId; GroupBy keeps the input order of the bars within each
            // group.
            var charts = values.GroupBy(v => v.ChartId).OrderBy(g => g.Key).ToList();
            // One row per bar, plus one empty row between two charts.
            int rows = Math.Max(1, values.Count + charts.Count - 1);
            double rowHeight = Math.Min(30.0, (double)ChartHeight / rows);
            var svg = new StringBuilder();
            svg.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{ChartWidth}\" height=\"{ChartHeight}\" viewBox=\"0 0 {ChartWidth} {ChartHeight}\" font-size=\"11\">");
            int row = 0;
            foreach (var chart in charts)
            {
                // A floor of 1 keeps the division defined when every value in the chart is zero or
                // negative.
                int max = Math.Max(1, chart.Max(v => v.Value));
                foreach (var value in chart)
                {
                    double y = row * rowHeight;
                    // For example, a value of 10 in a chart whose largest value is 40 gets 190 ×
                    // 10 / 40 = 47.5 units; negative values draw as zero width.
                    double width = (double)BarMaxWidth * Math.Max(0, value.Value) / max;
                    string fill = string.IsNullOrWhiteSpace(value.ColorString) ? "#4e79a7" : value.ColorString;
                    // Invariant formatting keeps '.' as the decimal separator whatever the current
                    // culture; the label baseline sits at 65% of the row, and the bar spans 15% to
                    // 85%.
                    svg.Append(FormattableString.Invariant($"<text x=\"{LabelWidth - 4}\" y=\"{y + rowHeight * 0.65:0.##}\" text-anchor=\"end\">{WebUtility.HtmlEncode(value.CategoryName)}</text>"));
                    svg.Append(FormattableString.Invariant($"<rect x=\"{LabelWidth}\" y=\"{y + rowHeight * 0.15:0.##}\" width=\"{width:0.##}\" height=\"{rowHeight * 0.7:0.##}\" fill=\"{WebUtility.HtmlEncode(fill)}\"/>"));
                    // The number printed after the bar uses the current culture's group separator.
                    svg.Append(FormattableString.Invariant($"<text x=\"{LabelWidth + width + 4:0.##}\" y=\"{y + rowHeight * 0.65:0.##}\">")).Append(value.Value.ToString("n0")).Append("</text>");
                    row++;
                }
                // Leaves an empty row after each chart as a gap; the one after the last chart
                // falls outside the row count and draws nothing.
                row++;
            }
            svg.Append("</svg>");
            return svg.ToString();
        }
    }
}
