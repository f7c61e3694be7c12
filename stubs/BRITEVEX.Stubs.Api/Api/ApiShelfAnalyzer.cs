// Stand-in for the remote REST API: the shelf analyzer routes. Rows are the funds of a security type (the shelf's, or
// the whole universe for comparison type 3), each ranked against its peer group (the shelf members of the group for
// comparison type 1); the routes filter, count, sort and page them, and export them to Excel.
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.Stubs.Api.Api;

public static class ApiShelfAnalyzer
{
    public class AnalyzerRow
    {
        public SeedFund Fund { get; set; }
        public Guid Group { get; set; }
        public ShelfAnalyzerRow Row { get; set; }
    }

    public static void MapShelfAnalyzerRoutes(this RouteGroupBuilder api)
    {
        api.MapGet("shelfanalyzersearchset", (ApiStore s, int securityTypeId, int comparisonTypeId) =>
        {
            lock (s)
            {
                var funds = Universe(s, securityTypeId, comparisonTypeId);
                var matches = s.Matches(securityTypeId);
                return new ShelfAnalyzerSearchSetReadResponse
                {
                    ShelfAnalyzerSearchSet = new ShelfAnalyzerSearchSet
                    {
                        ManufacturerLabel = "Manufacturer",
                        FilterCount = matches.Count,
                        Labels = matches.Select(m => m.Label).ToList(),
                        ListOfSearchValuesLists = matches.Select(m => ApiStore.TextSearchValues(funds.Select(f => ApiStore.Value(f, m.DataPointName)))).ToList(),
                        SearchValuesManufacturers = ApiStore.TextSearchValues(funds.Select(f => f.Manufacturer)),
                        SearchValuesSecurities = funds.OrderBy(f => f.Name).Select(ApiStore.FundSearchValue).ToList()
                    }
                };
            }
        });

        api.MapPost("shelfanalyzerset", (ApiStore s, ShelfAnalyzerSetReadRequest r) =>
        {
            lock (s)
            {
                var selected = r.SelectedSearchValuesList ?? new();
                var rows = Filter(Rows(s, r.SecurityTypeId, (int)r.ComparisonTypeId), r.Manufacturer, r.SecurityId, r.PeerRatingFrom, r.PeerRatingTo)
                    .Where(x => selected.Select((v, i) => string.IsNullOrEmpty(v) || (i < x.Row.MatchValues.Count && x.Row.MatchValues[i] == v)).All(ok => ok))
                    .ToList();
                return new ShelfAnalyzerSetReadResponse(Set(s, r.SecurityTypeId, rows));
            }
        });

        api.MapPost("shelfanalyzerrows", (ApiStore s, ShelfAnalyzerRowsReadRequest r) =>
        {
            lock (s)
            {
                var rows = Sorted(s, r.SecurityTypeId, (int)r.ComparisonTypeId, r.SortMeasuresByValue, r.Manufacturer, r.SecurityId, r.PeerRatingFrom, r.PeerRatingTo, r.GroupList, r.ColumnOrders);
                return new ShelfAnalyzerRowsReadResponse(rows.Skip(Math.Max(0, r.Skip)).Take(r.Take > 0 ? r.Take : int.MaxValue).Select(x => x.Row).ToList());
            }
        });

        api.MapPost("shelfanalyzerexcelreport", (ApiStore s, ShelfAnalyzerExcelReportCreateRequest r) =>
        {
            lock (s)
            {
                var rows = Sorted(s, r.SecurityTypeId, (int)r.ComparisonTypeId, r.SortMeasuresByValue, r.Manufacturer, r.SecurityId, r.PeerRatingFrom, r.PeerRatingTo, r.GroupList, r.ColumnOrders);
                var set = r.ShelfAnalyzerSet ?? Set(s, r.SecurityTypeId, rows);
                return new ShelfAnalyzerExcelReportCreateResponse(ApiFiles.AnalyzerExcel(s, r, set, rows.Select(x => x.Row).ToList()));
            }
        });
    }

    private static List<SeedFund> Universe(ApiStore s, int securityTypeId, int comparisonTypeId) =>
        s.FundsOfType(securityTypeId).Where(f => comparisonTypeId == 3 || s.OnShelf(f)).ToList();

    public static List<AnalyzerRow> Rows(ApiStore s, int securityTypeId, int comparisonTypeId)
    {
        var identifiers = s.Identifiers(securityTypeId);
        var measures = s.Measures(securityTypeId);
        var reveals = s.Reveals(securityTypeId);
        return Universe(s, securityTypeId, comparisonTypeId).Select(f =>
        {
            var group = s.PeerGroup(f);
            var percentiles = s.Percentiles(f, comparisonTypeId == 1 ? group.Where(s.OnShelf).ToList() : group);
            var overall = ApiStore.Overall(percentiles);
            return new AnalyzerRow
            {
                Fund = f,
                Group = s.GroupId(f),
                Row = new ShelfAnalyzerRow
                {
                    Identifiers = identifiers.Select(m => ApiStore.Value(f, m.DataPointName)).ToList(),
                    MatchValues = s.MatchValues(f),
                    Percentiles = percentiles,
                    PeerCompareRowMeasures = measures.Select((m, i) => new PeerCompareRowMeasure { Order = i, Value = ApiStore.MeasureValue(f, m) }).ToList(),
                    Reveals = reveals.Select((m, i) => new PeerCompareRowReveal { Order = i, Value = ApiStore.Value(f, m.DataPointName) }).ToList(),
                    OverallPercentile = overall,
                    PeerRating = ApiStore.Rating(overall),
                    OnShelf = s.OnShelf(f)
                }
            };
        }).ToList();
    }

    private static IEnumerable<AnalyzerRow> Filter(IEnumerable<AnalyzerRow> rows, string manufacturer, int securityId, int ratingFrom, int ratingTo) =>
        rows.Where(x => string.IsNullOrEmpty(manufacturer) || x.Fund.Manufacturer == manufacturer)
            .Where(x => securityId == 0 || x.Fund.Id == securityId)
            .Where(x => x.Row.PeerRating == null ? ratingFrom <= 0 : x.Row.PeerRating >= ratingFrom && x.Row.PeerRating <= ratingTo);

    private static ShelfAnalyzerSet Set(ApiStore s, int securityTypeId, List<AnalyzerRow> rows) => new()
    {
        IdentifierLabels = s.Identifiers(securityTypeId).Select(m => m.Label).ToList(),
        PeerCompareFieldInfoMatchesLabels = s.Matches(securityTypeId).Select(m => m.Label).ToList(),
        PercentileLabels = s.Measures(securityTypeId).Select(m => m.Label).ToList(),
        RevealLabels = s.Reveals(securityTypeId).Select(m => new PeerCompareFieldInfoReveal { Id = m.Id, Label = m.Label, Categorization = m.Categorization, Description = m.Description, Order = m.Order, ColumnWidthPercent = m.ColumnWidthPercent, PeerCompareType = null }).ToList(),
        CountRowsTotal = rows.Count,
        GroupList = rows.Select(x => x.Group).Distinct().ToList(),
        DataProvider = s.Data.DataProvider,
        AsOf = s.AsOf
    };

    /// <summary>Rows of the chosen groups, filtered and sorted by the table's columns: [on shelf (type 3)], identifiers, match values, percentiles (or values), peer rating.</summary>
    private static List<AnalyzerRow> Sorted(ApiStore s, int securityTypeId, int comparisonTypeId, bool byValue, string manufacturer, int securityId, int ratingFrom, int ratingTo, List<Guid> groups, ColumnOrder[] orders)
    {
        var rows = Filter(Rows(s, securityTypeId, comparisonTypeId), manufacturer, securityId, ratingFrom, ratingTo).Where(x => groups == null || groups.Contains(x.Group));
        return ApiStore.Sort(rows, orders, (x, column) =>
        {
            var r = x.Row;
            if (comparisonTypeId == 3 && column-- == 0)
            {
                return r.OnShelf;
            }
            if (column < r.Identifiers.Count)
            {
                return r.Identifiers[column];
            }
            column -= r.Identifiers.Count;
            if (column < r.MatchValues.Count)
            {
                return r.MatchValues[column];
            }
            column -= r.MatchValues.Count;
            if (column < r.Percentiles.Count)
            {
                return byValue ? r.PeerCompareRowMeasures[column].Value : r.Percentiles[column];
            }
            return r.PeerRating;
        }).ToList();
    }
}
