// Stand-in for the remote REST API: the peer compare routes. It builds the peer compare set of a security from its
// peer group in the store (row 0 is the security itself, then every member of its group, with low/median/high per
// measure), renders the slider SVG from the query values, and makes the compliance PDFs from the posted event.
using System.Globalization;
using System.Net;
using System.Text;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.Stubs.Api.Api;

public static class ApiPeerCompare
{
    public static void MapPeerCompareRoutes(this RouteGroupBuilder api)
    {
        api.MapGet("PeerCompareSets", (ApiStore s, int securityId) =>
        {
            lock (s)
            {
                var fund = s.Fund(securityId);
                return fund == null ? Results.NotFound() : Results.Json(new PeerCompareSetReadResponse { PeerCompareSet = BuildSet(s, fund) });
            }
        });

        api.MapGet("peercompareslider", (string label, string title, string value, string lowLabel, string highLabel, string medianLabel, string lowValue, string highValue, string medianValue) =>
            new PeerCompareSliderReadResponse
            {
                Svg = Slider(label, title, ApiStore.Number(value), lowLabel, highLabel, medianLabel, ApiStore.Number(lowValue), ApiStore.Number(highValue), ApiStore.Number(medianValue))
            });

        api.MapPost("GenerateCompliancePDFs", (ApiStore s, ILogger<ApiStore> logger, ComplianceEventCreateRequest r) =>
        {
            // A persisted request is a recorded compliance event.
            if (r.Persist)
            {
                lock (s)
                {
                    s.ComplianceEvents.Add(r);
                }
                logger.LogInformation("Compliance event {EventType} recorded for {Security} by {Advisor}", r.EventType, r.Security?.Name, r.Advisor?.Email);
            }
            return new ComplianceEventCreateResponse
            {
                // Both kinds of event get both letters; the page offers both downloads for either.
                ReasonsWhyLetterPDFByteData = ApiFiles.ReasonsWhyLetter(r),
                InvestorLetterPDFByteData = ApiFiles.InvestorLetter(r)
            };
        });
    }

    public static PeerCompareSet BuildSet(ApiStore s, SeedFund fund)
    {
        var t = fund.SecurityTypeId;
        var identifiers = s.Identifiers(t);
        var measures = s.Measures(t);
        var reveals = s.Reveals(t);
        var matches = s.Matches(t);
        var set = new PeerCompareSet
        {
            SecurityId = fund.Id,
            SecurityTypeId = t,
            SecurityTypeName = s.TypeName(t),
            ShelfCount = s.FundsOfType(t).Count(s.OnShelf),
            NameIdentifier = identifiers.FindIndex(i => i.IsNameIdentifier),
            ComplianceIdentifier = Math.Max(0, identifiers.FindIndex(i => i.IsComplianceIdentifier)),
            PriorityManufacturer = s.Setting("PriorityManufacturer") ?? string.Empty,
            AsOf = s.AsOf,
            DataProvider = s.Data.DataProvider,
            RecommendationReasons = s.Data.RecommendationReasons
                .Where(rr => s.Data.RecommendationReasonSecurityMappings.Any(m => m.RecommendationReasonId == rr.Id && m.SecurityTypeId == t)).ToList(),
            ClientRequiredAdvisorNotes = s.Data.ClientRequiredAdvisorNotes,
            PeerCompareFieldInfoMatches = matches.Select(m => new PeerCompareFieldInfoMatch { Id = m.Id, Label = m.Label, Categorization = m.Categorization, Description = m.Description, Order = m.Order, ColumnWidthPercent = m.ColumnWidthPercent, PeerCompareType = null }).ToList(),
            PeerCompareFieldInfoListIdentifiers = identifiers.Select(m => new PeerCompareFieldInfoIdentifier { Id = m.Id, Label = m.Label, Categorization = m.Categorization, Description = m.Description, Order = m.Order, ColumnWidthPercent = m.ColumnWidthPercent, PeerCompareType = null }).ToList(),
            PeerCompareFieldInfoListReveals = reveals.Select(m => new PeerCompareFieldInfoReveal { Id = m.Id, Label = m.Label, Categorization = m.Categorization, Description = m.Description, Order = m.Order, ColumnWidthPercent = m.ColumnWidthPercent, PeerCompareType = null }).ToList(),
            PeerCompareFieldInfoListMeasures = measures.Select(m => new PeerCompareFieldInfoMeasure { Id = m.Id, Label = m.Label, Categorization = m.Categorization, Description = m.Description, Order = m.Order, ColumnWidthPercent = m.ColumnWidthPercent, PeerCompareType = null }).ToList(),
            PeerCompareGroupMatchValues = s.MatchValues(fund)
        };
        // The tenant's booleans of the same names feed the set's flags.
        foreach (var p in typeof(PeerCompareSet).GetProperties().Where(p => p.PropertyType == typeof(bool) && p.Name != nameof(PeerCompareSet.RestrictPeerCompareToClientShelfOnly)))
        {
            p.SetValue(set, s.BoolSetting(p.Name));
        }
        set.PeerCompareIgnoreNA_LastQOD_DoNotEdit = set.PeerCompareIgnoreNA;
        set.RestrictPeerCompareToClientShelfOnly = s.ApplyClientShelf && s.BoolSetting(nameof(PeerCompareSet.RestrictPeerCompareToClientShelfOnly));

        var group = s.PeerGroup(fund);
        if (set.RestrictPeerCompareToClientShelfOnly)
        {
            group = group.Where(f => s.OnShelf(f) || f.Id == fund.Id).ToList();
        }
        if (set.PeerCompareIgnoreNA)
        {
            // Peers missing a measure are left out (the chosen security stays).
            group = group.Where(f => f.Id == fund.Id || measures.All(m => ApiStore.MeasureValue(f, m).HasValue)).ToList();
        }
        var shelfGroup = group.Where(s.OnShelf).ToList();
        var groupId = s.GroupId(fund);
        set.PeerCompareRows = new[] { fund }.Concat(group).Select(f => Row(s, f, group, shelfGroup, groupId, identifiers, measures, reveals)).ToList();
        foreach (var m in measures)
        {
            var values = group.Select(f => ApiStore.MeasureValue(f, m)).Where(v => v.HasValue).Select(v => v.Value).ToList();
            set.PeerCompareLowMeasures.Add(values.Count == 0 ? null : values.Min());
            set.PeerCompareMedianMeasures.Add(ApiStore.Median(values));
            set.PeerCompareHighMeasures.Add(values.Count == 0 ? null : values.Max());
        }
        return set;
    }

    private static PeerCompareRow Row(ApiStore s, SeedFund f, List<SeedFund> group, List<SeedFund> shelfGroup, Guid groupId,
        List<PeerCompareFieldSetting> identifiers, List<PeerCompareFieldSetting> measures, List<PeerCompareFieldSetting> reveals)
    {
        var all = s.Percentiles(f, group);
        var shelf = s.Percentiles(f, shelfGroup);
        var row = new PeerCompareRow
        {
            Id = Guid.NewGuid(),
            PeerCompareGroupId = groupId,
            SecurityId = f.Id,
            Manufacturer = f.Manufacturer,
            OnShelf = s.OnShelf(f),
            OverallPercentile = ApiStore.Overall(all),
            OverallPercentileShelf = ApiStore.Overall(shelf),
            PeerCompareGroup = null
        };
        row.PeerRating = ApiStore.Rating(row.OverallPercentile);
        row.PeerRatingShelf = ApiStore.Rating(row.OverallPercentileShelf);
        row.PeerCompareRowIdentifiers = identifiers.Select((m, i) => new PeerCompareRowIdentifier { Id = Guid.NewGuid(), PeerCompareRowId = row.Id, Order = i, Value = ApiStore.Value(f, m.DataPointName) }).ToList();
        row.PeerCompareRowReveals = reveals.Select((m, i) => new PeerCompareRowReveal { Id = Guid.NewGuid(), PeerCompareRowId = row.Id, Order = i, Value = ApiStore.Value(f, m.DataPointName) }).ToList();
        row.PeerCompareRowMeasures = measures.Select((m, i) => new PeerCompareRowMeasure { Id = Guid.NewGuid(), PeerCompareRowId = row.Id, Order = i, Value = ApiStore.MeasureValue(f, m) }).ToList();
        row.PeerCompareRowPercentilesAll = all.Select((p, i) => new PeerCompareRowPercentileAll { Id = Guid.NewGuid(), PeerCompareRowId = row.Id, Order = i, Value = p }).ToList();
        row.PeerCompareRowPercentilesShelf = shelf.Select((p, i) => new PeerCompareRowPercentileShelf { Id = Guid.NewGuid(), PeerCompareRowId = row.Id, Order = i, Value = p }).ToList();
        return row;
    }

    /// <summary>A horizontal scale from the lowest to the highest peer value with the median and the security's value marked.</summary>
    public static string Slider(string label, string title, double? value, string lowLabel, string highLabel, string medianLabel, double? low, double? high, double? median)
    {
        string E(string text) => WebUtility.HtmlEncode(text ?? string.Empty);
        string N(double? v) => v?.ToString("0.##", CultureInfo.InvariantCulture) ?? "N/A";
        const double left = 40, right = 560, barY = 60;
        var known = new[] { low, high, median, value }.Where(v => v.HasValue).Select(v => v.Value).ToList();
        var min = known.Count > 0 ? known.Min() : 0;
        var max = known.Count > 0 ? known.Max() : 1;
        if (max - min < 1e-9)
        {
            min -= 1;
            max += 1;
        }
        string X(double v) => (left + (v - min) / (max - min) * (right - left)).ToString("0.#", CultureInfo.InvariantCulture);
        // A label starts at a point in the left third and ends at one in the right third, so it stays inside the picture.
        string A(double v) => (v - min) / (max - min) is var f && f < 1 / 3.0 ? "start" : f > 2 / 3.0 ? "end" : "middle";
        var svg = new StringBuilder();
        svg.Append("<svg xmlns=\"http://www.w3.org/2000/svg\" class=\"peer-compare-slider\" viewBox=\"0 0 600 120\" width=\"100%\" role=\"img\">");
        svg.Append($"<title>{E(title)}</title>");
        svg.Append($"<text x=\"{left}\" y=\"20\" font-size=\"15\" font-weight=\"bold\">{E(label)}</text>");
        svg.Append($"<line x1=\"{left}\" y1=\"{barY}\" x2=\"{right}\" y2=\"{barY}\" stroke=\"#adb5bd\" stroke-width=\"8\" stroke-linecap=\"round\"/>");
        if (low.HasValue)
        {
            svg.Append($"<line x1=\"{X(low.Value)}\" y1=\"{barY - 10}\" x2=\"{X(low.Value)}\" y2=\"{barY + 10}\" stroke=\"#dc3545\" stroke-width=\"3\"/>");
            svg.Append($"<text x=\"{X(low.Value)}\" y=\"{barY + 28}\" font-size=\"11\" text-anchor=\"{A(low.Value)}\">{E(lowLabel)}: {N(low)}</text>");
        }
        if (high.HasValue)
        {
            svg.Append($"<line x1=\"{X(high.Value)}\" y1=\"{barY - 10}\" x2=\"{X(high.Value)}\" y2=\"{barY + 10}\" stroke=\"#198754\" stroke-width=\"3\"/>");
            svg.Append($"<text x=\"{X(high.Value)}\" y=\"{barY + 44}\" font-size=\"11\" text-anchor=\"{A(high.Value)}\">{E(highLabel)}: {N(high)}</text>");
        }
        if (median.HasValue)
        {
            svg.Append($"<line x1=\"{X(median.Value)}\" y1=\"{barY - 12}\" x2=\"{X(median.Value)}\" y2=\"{barY + 12}\" stroke=\"#495057\" stroke-width=\"2\" stroke-dasharray=\"3,2\"/>");
            svg.Append($"<text x=\"{X(median.Value)}\" y=\"{barY - 18}\" font-size=\"11\" text-anchor=\"{A(median.Value)}\">{E(medianLabel)}: {N(median)}</text>");
        }
        if (value.HasValue)
        {
            svg.Append($"<circle cx=\"{X(value.Value)}\" cy=\"{barY}\" r=\"9\" fill=\"#0d6efd\" stroke=\"#fff\" stroke-width=\"2\"><title>{N(value)}</title></circle>");
        }
        svg.Append($"<text x=\"{right}\" y=\"20\" font-size=\"15\" text-anchor=\"end\">{N(value)}</text>");
        svg.Append("</svg>");
        return svg.ToString();
    }
}
