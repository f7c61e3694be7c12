// Stand-in for the remote REST API: the shelf monitor routes. They read the shelf history in the store (data changes,
// shelf additions and deletions over dates) and filter it by the request: security type, date range, materiality,
// data point, security, manufacturer and alert level (Dealer: the shelf; Advisor: the shelf, the firm's SMFA data
// points; Holdings: the advisor's holdings with market values; SmfaAlert: the holdings, the advisor's data points, no market values).
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.Stubs.Api.Api;

public static class ApiShelfMonitor
{
    public static readonly string[] AlertLevelKeys = { "SM_ALERT_Dealer", "SM_ALERT_Advisor", "SM_ALERT_Holdings", "SM_ALERT_SmfaAlert" };

    public class Filter
    {
        public int SecurityTypeId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? MaterialityFrom { get; set; }
        public int? MaterialityTo { get; set; }
        public int? DataPointMappingId { get; set; }
        public int? SecurityId { get; set; }
        public string Manufacturer { get; set; }
        public ShelfMonitorAlertLevel ShelfMonitorAlertLevel { get; set; }
        public string AdvisorEmail { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
        public ColumnOrder[] ColumnOrders { get; set; }
        public string SecurityTypeName { get; set; }
    }

    public static void MapShelfMonitorRoutes(this RouteGroupBuilder api)
    {
        api.MapGet("shelfmonitorsearchset", (ApiStore s, int securityTypeId, string shelfMonitorAlertLevel, string advisorEmail) =>
        {
            lock (s)
            {
                Enum.TryParse<ShelfMonitorAlertLevel>(shelfMonitorAlertLevel, true, out var level);
                if (level < ShelfMonitorAlertLevel.Dealer || level > ShelfMonitorAlertLevel.SmfaAlert)
                {
                    level = ShelfMonitorAlertLevel.Dealer;
                }
                var funds = Securities(s, securityTypeId, level);
                var points = DataPoints(s, securityTypeId, level, advisorEmail);
                return new ShelfMonitorSearchSetReadResponse
                {
                    ShelfMonitorAlertLevel = level,
                    ShelfMonitorSearchSet = new ShelfMonitorSearchSet
                    {
                        ManufacturerLabel = "Manufacturer",
                        SmfaUserPreferences = s.BoolSetting("SmfaUserPreferences"),
                        SearchValuesManufacturers = ApiStore.TextSearchValues(funds.Select(f => f.Manufacturer)),
                        SearchValuesDataPoints = points.Select(d => new SearchValues { Id = d.Id, IdMatch = d.Id, SearchText = d.DisplayName, SecondaryFilterText = d.Category }).ToList(),
                        SearchValuesSecurities = funds.OrderBy(f => f.Name).Select(ApiStore.FundSearchValue).ToList(),
                        SearchValuesAlertLevels = AlertLevelKeys.Select((k, i) => new SearchValues { Id = i + 1, IdMatch = i + 1, SearchText = k }).ToList()
                    }
                };
            }
        });

        api.MapPost("shelfmonitorset", (ApiStore s, Filter r) =>
        {
            lock (s)
            {
                return new ShelfMonitorSetReadResponse(Set(s, r));
            }
        });
        api.MapPost("shelfmonitorsetchangerows", (ApiStore s, Filter r) =>
        {
            lock (s)
            {
                return new ShelfMonitorChangeRowsReadResponse(Page(Changes(s, r), r));
            }
        });
        api.MapPost("shelfmonitorsetadditionrows", (ApiStore s, Filter r) =>
        {
            lock (s)
            {
                return new ShelfMonitorAdditionRowsReadResponse(Page(Additions(s, r), r));
            }
        });
        api.MapPost("shelfmonitorsetdeletionrows", (ApiStore s, Filter r) =>
        {
            lock (s)
            {
                return new ShelfMonitorDeletionRowsReadResponse(Page(Deletions(s, r), r));
            }
        });
        api.MapPost("shelfmonitorexcelreport", (ApiStore s, Filter r) =>
        {
            lock (s)
            {
                var set = Set(s, r);
                var identifierLabels = set.ShelfMonitorFieldInfoListIdentifiers.Select(i => i.Label).ToList();
                var revealLabels = set.ShelfMonitorFieldInfoListReveals.Select(i => i.Label).ToList();
                return new ShelfMonitorExcelReportCreateResponse(ApiFiles.MonitorExcel(s, r, set, identifierLabels, revealLabels, Sort(Changes(s, r), r).ToList(), Additions(s, r), Deletions(s, r)));
            }
        });
    }

    private static bool HoldingsLevel(ShelfMonitorAlertLevel level) => level is ShelfMonitorAlertLevel.Holdings or ShelfMonitorAlertLevel.SmfaAlert;

    private static List<SeedFund> Securities(ApiStore s, int securityTypeId, ShelfMonitorAlertLevel level) =>
        s.FundsOfType(securityTypeId)
            .Where(f => HoldingsLevel(level) ? s.Data.Holdings.Any(h => h.FundId == f.Id) : !s.ApplyClientShelf || s.OnShelf(f))
            .ToList();

    private static List<SeedDataPoint> DataPoints(ApiStore s, int securityTypeId, ShelfMonitorAlertLevel level, string advisorEmail)
    {
        var names = level switch
        {
            ShelfMonitorAlertLevel.Advisor => s.SmfaConfigurationDataPoints.GetValueOrDefault(securityTypeId) ?? new(),
            ShelfMonitorAlertLevel.SmfaAlert => ApiAdmin.AdvisorDataPoints(s, securityTypeId, advisorEmail),
            _ => null
        };
        return s.Data.MonitorDataPoints.Where(d => names == null || names.Contains(d.DataPointName)).ToList();
    }

    private static IEnumerable<SeedEvent> InRange(IEnumerable<SeedEvent> events, ApiStore s, Filter r) =>
        events.Where(e => e.Date >= r.StartDate.Date && e.Date <= r.EndDate.Date)
            .Where(e => s.Fund(e.FundId)?.SecurityTypeId == r.SecurityTypeId)
            .Where(e => r.SecurityId is null or 0 || e.FundId == r.SecurityId)
            .Where(e => string.IsNullOrEmpty(r.Manufacturer) || s.Fund(e.FundId).Manufacturer == r.Manufacturer)
            .Where(e => !HoldingsLevel(r.ShelfMonitorAlertLevel) || s.Data.Holdings.Any(h => h.FundId == e.FundId));

    private static List<string> Fields(ApiStore s, Filter r, SeedFund f, ShelfMonitorFieldType type) =>
        (s.ShelfMonitorFieldSettings.GetValueOrDefault(r.SecurityTypeId) ?? new()).Where(x => x.ShelfMonitorFieldType == type).OrderBy(x => x.Order)
            .Select(x => ApiStore.Value(f, x.DataPointName)).ToList();

    public static List<ShelfMonitorSetChange> Changes(ApiStore s, Filter r)
    {
        var funds = Securities(s, r.SecurityTypeId, r.ShelfMonitorAlertLevel).Select(f => f.Id).ToHashSet();
        var points = DataPoints(s, r.SecurityTypeId, r.ShelfMonitorAlertLevel, r.AdvisorEmail).ToDictionary(d => d.Id);
        return InRange(s.Data.ShelfHistory.Changes, s, r)
            .Where(e => funds.Contains(e.FundId) && points.ContainsKey(e.DataPointId))
            .Where(e => r.DataPointMappingId is null or 0 || e.DataPointId == r.DataPointMappingId)
            .Where(e => (r.MaterialityFrom ?? 0) <= e.Materiality && e.Materiality <= (r.MaterialityTo is null or 0 ? int.MaxValue : r.MaterialityTo))
            .Select(e =>
            {
                var f = s.Fund(e.FundId);
                var before = ApiStore.Number(e.Before);
                var after = ApiStore.Number(e.After);
                return new ShelfMonitorSetChange
                {
                    Identifiers = Fields(s, r, f, ShelfMonitorFieldType.Identifier),
                    Reveals = Fields(s, r, f, ShelfMonitorFieldType.Reveal),
                    ChangeDate = e.Date,
                    FieldName = points[e.DataPointId].DisplayName,
                    Materiality = e.Materiality,
                    ValueBeforeChange = e.Before,
                    ValueAfterChange = e.After,
                    AbsoluteChange = before.HasValue && after.HasValue ? (float)Math.Round(after.Value - before.Value, 4) : null,
                    PercentageChange = before.HasValue && after.HasValue && before != 0 ? (float)Math.Round((after.Value - before.Value) / Math.Abs(before.Value) * 100, 2) : null,
                    MarketValue = r.ShelfMonitorAlertLevel == ShelfMonitorAlertLevel.Holdings ? s.Data.Holdings.Where(h => h.FundId == e.FundId).Sum(h => h.MarketValue) : 0
                };
            }).ToList();
    }

    public static List<ShelfMonitorSetAddition> Additions(ApiStore s, Filter r) =>
        InRange(s.Data.ShelfHistory.Additions, s, r).Select(e => new ShelfMonitorSetAddition
        {
            Identifiers = Fields(s, r, s.Fund(e.FundId), ShelfMonitorFieldType.Identifier),
            Reveals = Fields(s, r, s.Fund(e.FundId), ShelfMonitorFieldType.Reveal),
            AddDate = e.Date
        }).ToList();

    public static List<ShelfMonitorSetDeletion> Deletions(ApiStore s, Filter r) =>
        InRange(s.Data.ShelfHistory.Deletions, s, r).Select(e => new ShelfMonitorSetDeletion
        {
            Identifiers = Fields(s, r, s.Fund(e.FundId), ShelfMonitorFieldType.Identifier),
            Reveals = Fields(s, r, s.Fund(e.FundId), ShelfMonitorFieldType.Reveal),
            DelDate = e.Date
        }).ToList();

    private static ShelfMonitorSet Set(ApiStore s, Filter r)
    {
        var settings = s.ShelfMonitorFieldSettings.GetValueOrDefault(r.SecurityTypeId) ?? new();
        var changes = Changes(s, r);
        T Info<T>(ShelfMonitorFieldSetting x) where T : ShelfMonitorFieldInfo, new() => new()
        {
            Id = x.Id, ShelfMonitorTypeId = r.SecurityTypeId, Order = x.Order, Label = x.Label, Description = x.Description,
            ColumnWidthPercent = x.ColumnWidthPercent, ColumnWidthCharacters = x.ColumnWidthCharacters, ColumnAlignment = x.ColumnAlignment == 0 ? ShelfMonitorColumnAlignment.left : x.ColumnAlignment
        };
        return new ShelfMonitorSet
        {
            ShelfMonitorFieldInfoListIdentifiers = settings.Where(x => x.ShelfMonitorFieldType == ShelfMonitorFieldType.Identifier).OrderBy(x => x.Order).Select(Info<ShelfMonitorFieldInfoIdentifier>).ToList(),
            ShelfMonitorFieldInfoListReveals = settings.Where(x => x.ShelfMonitorFieldType == ShelfMonitorFieldType.Reveal).OrderBy(x => x.Order).Select(Info<ShelfMonitorFieldInfoReveal>).ToList(),
            ShelfDate = s.ShelfDate,
            SecurityListCount = Securities(s, r.SecurityTypeId, r.ShelfMonitorAlertLevel).Count,
            DataPointCount = DataPoints(s, r.SecurityTypeId, r.ShelfMonitorAlertLevel, r.AdvisorEmail).Count,
            CountChangeRowsTotal = changes.Count,
            CountAdditionRowsTotal = Additions(s, r).Count,
            CountDeletionRowsTotal = Deletions(s, r).Count,
            ShelfMonitorSummaryValues = s.Data.CategoryColors.Select((c, i) => new ShelfMonitorSummaryValue
            {
                Id = i + 1,
                ChartId = 1,
                CategoryName = c.Key,
                ColorString = c.Value,
                Value = changes.Count(ch => s.Data.MonitorDataPoints.Any(d => d.DisplayName == ch.FieldName && d.Category == c.Key))
            }).ToList(),
            DataProvider = s.Data.DataProvider,
            AsOf = s.AsOf,
            DisplayMarketValueColumn = r.ShelfMonitorAlertLevel == ShelfMonitorAlertLevel.Holdings
        };
    }

    /// <summary>Sorts change rows by the table's columns: identifiers, [market value], date, field, materiality, before, after, absolute, percentage.</summary>
    private static IEnumerable<ShelfMonitorSetChange> Sort(List<ShelfMonitorSetChange> rows, Filter r)
    {
        var marketValue = r.ShelfMonitorAlertLevel == ShelfMonitorAlertLevel.Holdings;
        return ApiStore.Sort(rows, r.ColumnOrders, (x, column) =>
        {
            if (column < x.Identifiers.Count)
            {
                return x.Identifiers[column];
            }
            column -= x.Identifiers.Count;
            if (marketValue && column-- == 0)
            {
                return x.MarketValue;
            }
            return column switch
            {
                0 => x.ChangeDate,
                1 => x.FieldName,
                2 => x.Materiality,
                3 => x.ValueBeforeChange,
                4 => x.ValueAfterChange,
                5 => x.AbsoluteChange,
                _ => x.PercentageChange
            };
        });
    }

    private static List<T> Page<T>(List<T> rows, Filter r)
    {
        IEnumerable<T> sorted = rows;
        if (rows is List<ShelfMonitorSetChange> changes)
        {
            sorted = (IEnumerable<T>)Sort(changes, r);
        }
        else
        {
            // Additions and deletions: identifiers, then the date.
            sorted = ApiStore.Sort(rows, r.ColumnOrders, (x, column) => x switch
            {
                ShelfMonitorSetAddition a => column < a.Identifiers.Count ? a.Identifiers[column] : a.AddDate,
                ShelfMonitorSetDeletion d => column < d.Identifiers.Count ? d.Identifiers[column] : d.DelDate,
                _ => null
            });
        }
        return sorted.Skip(Math.Max(0, r.Skip)).Take(r.Take > 0 ? r.Take : int.MaxValue).ToList();
    }
}
