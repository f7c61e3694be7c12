// Stand-in for the remote REST API: the one in-memory store behind every route. It is loaded from seed.json,
// keeps what the client saves, and holds the shared data logic (fund data points, peer groups, percentiles,
// peer ratings, sorting by the client's column orders).
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.Stubs.Api.Api;

public class SeedSecurityType
{
    public int Id { get; set; }
    public string Name { get; set; }
}

public class SeedFund
{
    public int Id { get; set; }
    public int SecurityTypeId { get; set; }
    public string Name { get; set; }
    public string Manufacturer { get; set; }
    public string Cusip { get; set; }
    public string Ticker { get; set; }
    public string FundServCode { get; set; }
    public string MorningstarId { get; set; }
    public Dictionary<string, string> Values { get; set; } = new();
}

public class SeedDataPoint
{
    public int Id { get; set; }
    public string DataPointName { get; set; }
    public string DisplayName { get; set; }
    public string Category { get; set; }
}

public class SeedShelf
{
    public string Name { get; set; }
    public int DaysAgo { get; set; }
    public bool ApplyClientShelf { get; set; }
    public List<int> FundIds { get; set; } = new();
}

public class SeedEvent
{
    public int DaysAgo { get; set; }
    public int FundId { get; set; }
    public int DataPointId { get; set; }
    public string Before { get; set; }
    public string After { get; set; }
    public int Materiality { get; set; }
    public DateTime Date => DateTime.Today.AddDays(-DaysAgo);
}

public class SeedHistory
{
    public List<SeedEvent> Changes { get; set; } = new();
    public List<SeedEvent> Additions { get; set; } = new();
    public List<SeedEvent> Deletions { get; set; } = new();
}

public class SeedHolding
{
    public int FundId { get; set; }
    public decimal MarketValue { get; set; }
}

public class SeedData
{
    public string DataProvider { get; set; }
    public int AsOfDaysAgo { get; set; }
    public string ConfigurationName { get; set; }
    public bool ShelfMonitorForAdvisors { get; set; }
    public List<string> Languages { get; set; } = new();
    public List<SeedSecurityType> SecurityTypes { get; set; } = new();
    public List<PeerCompareFieldSetting> PeerCompareFieldSettings { get; set; } = new();
    public List<ShelfMonitorFieldSetting> ShelfMonitorFieldSettings { get; set; } = new();
    public List<SeedDataPoint> MonitorDataPoints { get; set; } = new();
    public Dictionary<string, string> CategoryColors { get; set; } = new();
    public List<string> SmfaSelectedDataPoints { get; set; } = new();
    public List<SeedFund> Funds { get; set; } = new();
    public SeedShelf Shelf { get; set; } = new();
    public SeedHistory ShelfHistory { get; set; } = new();
    public List<SeedHolding> Holdings { get; set; } = new();
    public List<EditableSetting> TenantSettings { get; set; } = new();
    public List<RecommendationReason> RecommendationReasons { get; set; } = new();
    public List<RecommendationReasonSecurityMapping> RecommendationReasonSecurityMappings { get; set; } = new();
    public List<ClientRequiredAdvisorNote> ClientRequiredAdvisorNotes { get; set; } = new();
    public List<Contact> Contacts { get; set; } = new();
    public List<string> NightlyRefreshProducts { get; set; } = new();
    public List<string> WeeklyRefreshProducts { get; set; } = new();
}

public class ApiStore
{
    public SeedData Data { get; private set; }
    public Dictionary<int, List<PeerCompareFieldSetting>> PeerCompareFieldSettings { get; } = new();
    public Dictionary<int, List<ShelfMonitorFieldSetting>> ShelfMonitorFieldSettings { get; } = new();
    public Dictionary<int, List<string>> SmfaConfigurationDataPoints { get; } = new();
    public Dictionary<string, List<string>> SmfaAdvisorDataPoints { get; } = new();
    public List<PeerCompareClientSecurityGroup> SecurityGroups { get; } = new();
    public Dictionary<string, string> Logos { get; } = new();
    public Dictionary<string, CustomerConfigurationCodesUpsertRequest> CustomerConfigurations { get; } = new();
    public List<ComplianceEventCreateRequest> ComplianceEvents { get; } = new();
    public string ShelfName { get; set; }
    public DateTime ShelfDate { get; set; }
    public bool ApplyClientShelf { get; set; }
    public HashSet<int> Shelf { get; set; } = new();
    public int ShelfId { get; set; } = 1;

    public static ApiStore Load(string path)
    {
        var options = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip };
        var data = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path), options);
        var store = new ApiStore { Data = data };
        var id = 1;
        foreach (var t in data.SecurityTypes)
        {
            store.PeerCompareFieldSettings[t.Id] = data.PeerCompareFieldSettings
                .Select(s => new PeerCompareFieldSetting
                {
                    Id = id++, SecurityTypeId = t.Id, PeerCompareFieldType = s.PeerCompareFieldType, DataPointName = s.DataPointName, Label = s.Label,
                    Categorization = s.Categorization, Description = s.Description, Order = s.Order, ColumnWidthPercent = s.ColumnWidthPercent,
                    IsNameIdentifier = s.IsNameIdentifier, IsComplianceIdentifier = s.IsComplianceIdentifier
                }).ToList();
            store.ShelfMonitorFieldSettings[t.Id] = data.ShelfMonitorFieldSettings
                .Select(s => new ShelfMonitorFieldSetting
                {
                    Id = id++, SecurityTypeId = t.Id, Language = s.Language, DataPointName = s.DataPointName, ShelfMonitorFieldType = s.ShelfMonitorFieldType,
                    Order = s.Order, Label = s.Label, Description = s.Description, ColumnWidthPercent = s.ColumnWidthPercent,
                    ColumnWidthCharacters = s.ColumnWidthCharacters, ColumnAlignment = s.ColumnAlignment
                }).ToList();
            store.SmfaConfigurationDataPoints[t.Id] = data.SmfaSelectedDataPoints.ToList();
        }
        store.ShelfName = data.Shelf.Name;
        store.ShelfDate = DateTime.Today.AddDays(-data.Shelf.DaysAgo);
        store.ApplyClientShelf = data.Shelf.ApplyClientShelf;
        store.Shelf = data.Shelf.FundIds.ToHashSet();
        return store;
    }

    public DateTime AsOf => DateTime.Today.AddDays(-Data.AsOfDaysAgo);

    public SeedFund Fund(int id) => Data.Funds.FirstOrDefault(f => f.Id == id);

    public string TypeName(int securityTypeId) => Data.SecurityTypes.FirstOrDefault(t => t.Id == securityTypeId)?.Name ?? string.Empty;

    public IEnumerable<SeedFund> FundsOfType(int securityTypeId) => Data.Funds.Where(f => f.SecurityTypeId == securityTypeId);

    public bool OnShelf(SeedFund f) => Shelf.Contains(f.Id);

    public string Setting(string name)
    {
        var s = Data.TenantSettings.FirstOrDefault(t => t.SettingName == name);
        return s == null ? null : s.EditedValue ?? s.DefaultValue;
    }

    public bool BoolSetting(string name) => string.Equals(Setting(name), "true", StringComparison.OrdinalIgnoreCase);

    /// <summary>The value of a data point of a fund: identifier fields by name, anything else from the fund's values.</summary>
    public static string Value(SeedFund f, string dataPointName)
    {
        switch (dataPointName?.ToLowerInvariant())
        {
            case "name": return f.Name;
            case "manufacturer": return f.Manufacturer;
            case "cusip": return f.Cusip;
            case "ticker": return f.Ticker;
            case "fundservcode": return f.FundServCode;
            case "morningstarid": return f.MorningstarId;
        }
        return dataPointName != null && f.Values.TryGetValue(dataPointName, out var v) ? v : string.Empty;
    }

    public static double? Number(string s) =>
        double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

    public static bool IsMeasure(PeerCompareFieldType t) => t >= PeerCompareFieldType.Measure;

    public static bool LessIsMore(PeerCompareFieldType t) => t == PeerCompareFieldType.MeasureLessIsMore || t == PeerCompareFieldType.MeasureTimes100LessIsMore;

    public List<PeerCompareFieldSetting> Fields(int securityTypeId, Func<PeerCompareFieldType, bool> kind) =>
        (PeerCompareFieldSettings.TryGetValue(securityTypeId, out var l) ? l : new()).Where(s => kind(s.PeerCompareFieldType)).OrderBy(s => s.Order).ToList();

    public List<PeerCompareFieldSetting> Matches(int t) => Fields(t, k => k == PeerCompareFieldType.Match);

    public List<PeerCompareFieldSetting> Identifiers(int t) => Fields(t, k => k == PeerCompareFieldType.Identifier);

    public List<PeerCompareFieldSetting> Reveals(int t) => Fields(t, k => k == PeerCompareFieldType.Reveal);

    public List<PeerCompareFieldSetting> Measures(int t) => Fields(t, IsMeasure);

    public static double? MeasureValue(SeedFund f, PeerCompareFieldSetting m)
    {
        var v = Number(Value(f, m.DataPointName));
        return m.PeerCompareFieldType is PeerCompareFieldType.MeasureTimes100 or PeerCompareFieldType.MeasureTimes100LessIsMore ? v * 100 : v;
    }

    /// <summary>The values of the match fields (of the fund's type unless another is given): funds with the same type and
    /// match values are peers.</summary>
    public List<string> MatchValues(SeedFund f, int? securityTypeId = null) =>
        Matches(securityTypeId ?? f.SecurityTypeId).Select(m => Value(f, m.DataPointName)).ToList();

    /// <summary>Funds of the security's type, and of its client security group's member types when it is the group's
    /// primary type, with the same values in the security type's match fields.</summary>
    public List<SeedFund> PeerGroup(SeedFund f)
    {
        var key = string.Join("|", MatchValues(f));
        var members = SecurityGroups.FirstOrDefault(g => g.PrimarySecurityTypeId == f.SecurityTypeId)?.PeerCompareClientSecurityGroupMembers ?? new();
        return new[] { f.SecurityTypeId }.Concat(members.Select(m => m.SecurityTypeId)).Distinct().SelectMany(FundsOfType)
            .Where(p => string.Join("|", MatchValues(p, f.SecurityTypeId)) == key).ToList();
    }

    public Guid GroupId(SeedFund f) =>
        new(MD5.HashData(Encoding.UTF8.GetBytes(f.SecurityTypeId + "|" + string.Join("|", MatchValues(f)))));

    /// <summary>Percent of the other members of the population that the value beats (ties count half); null without a value.</summary>
    public static double? Percentile(double? value, IEnumerable<double?> population, bool lessIsMore)
    {
        if (value == null)
        {
            return null;
        }
        var values = population.Where(p => p.HasValue).Select(p => p.Value).ToList();
        if (values.Count <= 1)
        {
            return 100;
        }
        var beaten = values.Count(p => lessIsMore ? p > value : p < value);
        var ties = values.Count(p => p == value) - 1;
        return Math.Round(100.0 * (beaten + ties / 2.0) / (values.Count - 1), 1);
    }

    /// <summary>Percentiles of a fund for each measure against a population (the fund itself included).</summary>
    public List<double?> Percentiles(SeedFund f, List<SeedFund> population)
    {
        var pop = population.Contains(f) ? population : population.Append(f).ToList();
        return Measures(f.SecurityTypeId).Select(m => Percentile(MeasureValue(f, m), pop.Select(p => MeasureValue(p, m)), LessIsMore(m.PeerCompareFieldType))).ToList();
    }

    public static double? Overall(List<double?> percentiles)
    {
        var values = percentiles.Where(p => p.HasValue).Select(p => p.Value).ToList();
        return values.Count == 0 ? null : Math.Round(values.Average(), 1);
    }

    /// <summary>Peer rating 1..10 from the overall percentile.</summary>
    public static int? Rating(double? overall) => overall == null ? null : Math.Clamp((int)Math.Ceiling(overall.Value / 10), 1, 10);

    public static double? Median(List<double> values)
    {
        if (values.Count == 0)
        {
            return null;
        }
        var s = values.OrderBy(v => v).ToList();
        return Math.Round(s.Count % 2 == 1 ? s[s.Count / 2] : (s[s.Count / 2 - 1] + s[s.Count / 2]) / 2, 4);
    }

    /// <summary>Sorts rows by the client's column orders; key(row, column) gives the sortable value of that column.</summary>
    public static IEnumerable<T> Sort<T>(IEnumerable<T> rows, ColumnOrder[] orders, Func<T, int, IComparable> key)
    {
        IOrderedEnumerable<T> sorted = null;
        foreach (var o in orders ?? Array.Empty<ColumnOrder>())
        {
            var column = o.Column;
            var desc = string.Equals(o.Dir, "desc", StringComparison.OrdinalIgnoreCase);
            Func<T, IComparable> k = r => key(r, column);
            sorted = sorted == null
                ? (desc ? rows.OrderByDescending(k, KeyComparer.Instance) : rows.OrderBy(k, KeyComparer.Instance))
                : (desc ? sorted.ThenByDescending(k, KeyComparer.Instance) : sorted.ThenBy(k, KeyComparer.Instance));
        }
        return sorted ?? rows;
    }

    private class KeyComparer : IComparer<IComparable>
    {
        public static readonly KeyComparer Instance = new();

        public int Compare(IComparable x, IComparable y)
        {
            if (x == null || y == null)
            {
                return x == null ? (y == null ? 0 : -1) : 1;
            }
            if (x is string sx && y is string sy)
            {
                return string.Compare(sx, sy, StringComparison.OrdinalIgnoreCase);
            }
            return x.GetType() == y.GetType() ? x.CompareTo(y) : string.Compare(x.ToString(), y.ToString(), StringComparison.Ordinal);
        }
    }

    public List<SearchValues> SecurityTypeSearchValues(bool inConfiguration) =>
        Data.SecurityTypes.Select(t =>
        {
            var text = t.Name;
            var group = SecurityGroups.FirstOrDefault(g => g.PrimarySecurityTypeId == t.Id);
            if (inConfiguration && group != null && !string.IsNullOrEmpty(group.GroupTextSeparator))
            {
                // A grouped type reads "<group name><sep><member name>..." (the client splits it).
                text = string.Join(group.GroupTextSeparator, new[] { t.Name }.Concat((group.PeerCompareClientSecurityGroupMembers ?? new()).Select(m => TypeName(m.SecurityTypeId))));
            }
            return new SearchValues { Id = t.Id, IdMatch = t.Id, SearchValuesSetId = 1, SecurityTypeId = t.Id, SearchText = text };
        }).ToList();

    public static SearchValues FundSearchValue(SeedFund f) =>
        new() { Id = f.Id, IdMatch = f.Id, SearchValuesSetId = f.SecurityTypeId, SecurityTypeId = f.SecurityTypeId, SearchText = f.Name, SecondaryFilterText = f.Manufacturer };

    public static List<SearchValues> TextSearchValues(IEnumerable<string> texts) =>
        texts.Where(s => !string.IsNullOrEmpty(s)).Distinct().OrderBy(s => s).Select((s, i) => new SearchValues { Id = i + 1, IdMatch = i + 1, SearchText = s }).ToList();
}
