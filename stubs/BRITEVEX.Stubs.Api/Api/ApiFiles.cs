// Stand-in for the remote REST API: the files it returns. Excel workbooks (ClosedXML) of the shelf analyzer and shelf
// monitor rows, and the two compliance PDFs (PdfSharpCore) written from the posted compliance event.
using System.Globalization;
using BRITEVEX.PublicModels.V1_0.Api;
using ClosedXML.Excel;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace BRITEVEX.Stubs.Api.Api;

public static class ApiFiles
{
    private static void Put(IXLCell cell, object value)
    {
        cell.Value = value switch
        {
            null => Blank.Value,
            string text => text,
            bool b => b,
            DateTime d => d,
            // A float goes through its shortest text, so -0.21f is written as -0.21, not -0.209999993443489.
            float f => double.Parse(f.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture),
            IConvertible c => c.ToDouble(CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
    }

    private static int Table(IXLWorksheet ws, int row, IEnumerable<string> headers, IEnumerable<IEnumerable<object>> rows)
    {
        var c = 1;
        foreach (var h in headers)
        {
            Put(ws.Cell(row, c++), h);
        }
        ws.Row(row).Style.Font.Bold = true;
        foreach (var values in rows)
        {
            row++;
            c = 1;
            foreach (var v in values)
            {
                Put(ws.Cell(row, c++), v);
            }
        }
        return row + 2;
    }

    private static byte[] Save(XLWorkbook wb)
    {
        using var ms = new MemoryStream();
        wb.SaveAs(ms);
        return ms.ToArray();
    }

    /// <summary>Percentile shown on the chosen scale: 100 = percentile, 4/5/10 = quartile/quintile/decile (1 = best).</summary>
    private static double? Scale(double? percentile, int scale) =>
        percentile == null || scale == 100 || scale <= 0 ? percentile : Math.Clamp(scale - (int)Math.Floor(percentile.Value / 100 * scale), 1, scale);

    public static byte[] AnalyzerExcel(ApiStore s, ShelfAnalyzerExcelReportCreateRequest r, ShelfAnalyzerSet set, List<ShelfAnalyzerRow> rows)
    {
        using var wb = new XLWorkbook();
        var ws = wb.Worksheets.Add("Shelf Analyzer");
        var header = new List<(string, object)>
        {
            ("Security type", r.SecurityType ?? s.TypeName(r.SecurityTypeId)),
            ("Comparison type", r.ComparisonType ?? r.ComparisonTypeId.ToString()),
            ("Manufacturer", r.Manufacturer),
            ("Peer rating", $"{r.PeerRatingFrom} - {r.PeerRatingTo}"),
            ("Data provider", set.DataProvider ?? s.Data.DataProvider),
            ("As of", set.AsOf ?? s.AsOf)
        };
        header.AddRange((r.SearchFields ?? new()).Select(f => (f.Key, (object)f.Value)));
        var row = Table(ws, 1, new[] { "Filter", "Value" }, header.Select(h => new[] { h.Item1, h.Item2 }));
        var composite = (int)r.ComparisonTypeId == 3;
        var headers = (composite ? new[] { "On shelf" } : Array.Empty<string>())
            .Concat(set.IdentifierLabels ?? new()).Concat(set.PeerCompareFieldInfoMatchesLabels ?? new()).Concat(set.PercentileLabels ?? new())
            .Append("Peer rating").Concat((set.RevealLabels ?? new()).Select(l => l.Label));
        Table(ws, row, headers, rows.Select(x => (composite ? new object[] { x.OnShelf ? "Yes" : "No" } : Array.Empty<object>())
            .Concat(x.Identifiers).Concat(x.MatchValues)
            .Concat(r.PercentileScale == 0 ? x.PeerCompareRowMeasures.Select(m => (object)m.Value) : x.Percentiles.Select(p => (object)Scale(p, r.PercentileScale)))
            .Append(x.PeerRating).Concat(x.Reveals.Select(v => v.Value))));
        return Save(wb);
    }

    public static byte[] MonitorExcel(ApiStore s, ApiShelfMonitor.Filter r, ShelfMonitorSet set, List<string> identifiers, List<string> reveals,
        List<ShelfMonitorSetChange> changes, List<ShelfMonitorSetAddition> additions, List<ShelfMonitorSetDeletion> deletions)
    {
        using var wb = new XLWorkbook();
        var summary = wb.Worksheets.Add("Summary");
        var row = Table(summary, 1, new[] { "Filter", "Value" }, new[]
        {
            new object[] { "Security type", r.SecurityTypeName ?? s.TypeName(r.SecurityTypeId) },
            new object[] { "Start date", r.StartDate.Date },
            new object[] { "End date", r.EndDate.Date },
            new object[] { "Materiality", $"{r.MaterialityFrom} - {r.MaterialityTo}" },
            new object[] { "Manufacturer", r.Manufacturer },
            new object[] { "Alert level", r.ShelfMonitorAlertLevel.ToString() },
            new object[] { "Shelf date", set.ShelfDate },
            new object[] { "Securities", set.SecurityListCount },
            new object[] { "Data provider", set.DataProvider },
            new object[] { "As of", set.AsOf }
        });
        Table(summary, row, new[] { "Category", "Changes" }, set.ShelfMonitorSummaryValues.Select(v => new object[] { v.CategoryName, v.Value }));
        var market = set.DisplayMarketValueColumn ? new[] { "Market value" } : Array.Empty<string>();
        Table(wb.Worksheets.Add("Changes"), 1,
            identifiers.Concat(market).Concat(new[] { "Change date", "Field", "Materiality", "Before", "After", "Absolute change", "Percentage change" }).Concat(reveals),
            changes.Select(c => c.Identifiers.Cast<object>().Concat(set.DisplayMarketValueColumn ? new object[] { c.MarketValue } : Array.Empty<object>())
                .Concat(new object[] { c.ChangeDate, c.FieldName, c.Materiality, c.ValueBeforeChange, c.ValueAfterChange, c.AbsoluteChange, c.PercentageChange })
                .Concat(c.Reveals)));
        Table(wb.Worksheets.Add("Additions"), 1, identifiers.Append("Added").Concat(reveals),
            additions.Select(a => a.Identifiers.Cast<object>().Append(a.AddDate).Concat(a.Reveals)));
        Table(wb.Worksheets.Add("Deletions"), 1, identifiers.Append("Deleted").Concat(reveals),
            deletions.Select(d => d.Identifiers.Cast<object>().Append(d.DelDate).Concat(d.Reveals)));
        return Save(wb);
    }

    /// <summary>Writes lines of text top-down on A4 pages, wrapping long lines and adding pages as needed.</summary>
    private class PdfText
    {
        private readonly PdfDocument _doc = new();
        private XGraphics _gfx;
        private double _y;
        private readonly XFont _body = new("DejaVu Sans", 10, XFontStyle.Regular);
        private readonly XFont _head = new("DejaVu Sans", 13, XFontStyle.Bold);

        public PdfText Line(string text, bool heading = false)
        {
            var font = heading ? _head : _body;
            foreach (var part in Wrap(text ?? string.Empty, font))
            {
                if (_gfx == null || _y > 800)
                {
                    _gfx?.Dispose();
                    _gfx = XGraphics.FromPdfPage(_doc.AddPage());
                    _y = 50;
                }
                _gfx.DrawString(part, font, XBrushes.Black, new XRect(50, _y, 495, 20), XStringFormats.TopLeft);
                _y += font.Height + 4;
            }
            if (heading)
            {
                _y += 4;
            }
            return this;
        }

        private IEnumerable<string> Wrap(string text, XFont font)
        {
            var measure = _gfx ?? XGraphics.CreateMeasureContext(new XSize(595, 842), XGraphicsUnit.Point, XPageDirection.Downwards);
            var line = string.Empty;
            foreach (var word in text.Split(' '))
            {
                var next = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && measure.MeasureString(next, font).Width > 495)
                {
                    yield return line;
                    next = word;
                }
                line = next;
            }
            yield return line;
        }

        public byte[] Bytes()
        {
            _gfx?.Dispose();
            using var ms = new MemoryStream();
            _doc.Save(ms, false);
            return ms.ToArray();
        }
    }

    private static string N(double? v) => v?.ToString("0.##", CultureInfo.InvariantCulture) ?? "N/A";

    private static PdfText Parties(ComplianceEventCreateRequest r, string title)
    {
        var pdf = new PdfText().Line(title, true);
        pdf.Line($"Date: {r.Current_Date:yyyy-MM-dd}");
        pdf.Line($"Advisor: {r.Advisor?.FirstName} {r.Advisor?.LastName} {r.Advisor?.Email}".TrimEnd());
        if (r.Investor != null)
        {
            pdf.Line($"Investor: {r.Investor.FirstName} {r.Investor.LastName}");
        }
        if (!string.IsNullOrEmpty(r.Client_ID))
        {
            pdf.Line($"Client ID: {r.Client_ID}");
        }
        if (!string.IsNullOrEmpty(r.Account_Number))
        {
            pdf.Line($"Account number: {r.Account_Number}");
        }
        pdf.Line($"Security: {r.Security?.Name} ({r.Security?.SecurityCode}), {r.Security?.SecurityCompany}");
        pdf.Line($"Security type: {r.SecurityTypeName ?? r.Security?.Type}");
        if (r.PeerRatingEnabled)
        {
            pdf.Line($"Peer rating: {r.Security?.PeerRating}");
        }
        return pdf;
    }

    /// <summary>The investor letter: how the security compares with its peer group, measure by measure.</summary>
    public static byte[] InvestorLetter(ComplianceEventCreateRequest r)
    {
        var pdf = Parties(r, "Performance comparison");
        pdf.Line(string.Empty).Line($"Peer group ({r.PeerGroupCount} securities)", true);
        foreach (var m in r.PeerGroupMatches ?? new())
        {
            pdf.Line($"{m.MatchLabel}: {m.MatchValue}");
        }
        pdf.Line(string.Empty).Line("Measures", true);
        var names = r.SecurityMeasureNames ?? new();
        for (var i = 0; i < names.Count; i++)
        {
            var slider = r.SliderDataSets?.ElementAtOrDefault(i);
            var value = r.Security?.MeasureValues?.ElementAtOrDefault(i) ?? N(slider?.Value);
            pdf.Line($"{names[i]}: {value}   (low {N(slider?.LowValue)}, median {N(slider?.MedianValue)}, high {N(slider?.HighValue)})");
        }
        foreach (var sentence in r.AttributeComparisons ?? new())
        {
            pdf.Line(sentence);
        }
        if (r.Reveals?.Count > 0)
        {
            pdf.Line(string.Empty).Line("Details", true);
            foreach (var reveal in r.Reveals)
            {
                pdf.Line($"{reveal.Key}: {reveal.Value}");
            }
        }
        if (r.PeerGroupSecurities?.Count > 0)
        {
            pdf.Line(string.Empty).Line("Peer group securities", true);
            foreach (var p in r.PeerGroupSecurities)
            {
                pdf.Line($"{p.Name} ({p.SecurityCode}) {p.SecurityCompany}: {string.Join(", ", p.MeasureValues ?? new())}");
            }
        }
        return pdf.Bytes();
    }

    /// <summary>The reasons-why letter of a recommendation: checks, notes and comparisons.</summary>
    public static byte[] ReasonsWhyLetter(ComplianceEventCreateRequest r)
    {
        var pdf = Parties(r, "Reasons for recommendation");
        pdf.Line(string.Empty).Line("Reasons", true);
        foreach (var c in r.ComplianceChecks ?? new())
        {
            pdf.Line($"[{(c.CheckSelected ? "x" : " ")}] {c.CheckText}");
        }
        pdf.Line(string.Empty).Line("Advisor notes", true);
        foreach (var n in r.Notes ?? new())
        {
            pdf.Line($"{n.Heading}: {n.Content}");
        }
        pdf.Line(string.Empty).Line("Comparison with the peer group", true);
        foreach (var sentence in r.AttributeComparisons ?? new())
        {
            pdf.Line(sentence);
        }
        return pdf.Bytes();
    }
}
