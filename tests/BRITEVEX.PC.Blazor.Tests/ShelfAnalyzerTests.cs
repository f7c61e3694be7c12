using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Tests;

public class ShelfAnalyzerTests : StubApiTestContext
{
    private const ComparisonType.Id ShelfShelf = ComparisonType.Id.ComparisonTypeShelfShelf;

    private async Task<(int TypeId, ShelfAnalyzerSet Set)> LoadMutualFunds(int peerRatingFrom = 0, int peerRatingTo = 10)
    {
        var types = await Get<ISearchValuesService>().Get(SearchType.ShelfAnalyzerSecurityType);
        var typeId = types.First(t => t.SearchText.Contains("Mutual Fund")).IdMatch;
        var set = await Get<IShelfAnalyzerSetService>().Get(typeId, ShelfShelf, null, 0, peerRatingFrom, peerRatingTo, new List<string>());
        return (typeId, set!);
    }

    private Task<List<ShelfAnalyzerRow>?> Rows(int typeId, ShelfAnalyzerSet set, int skip, int take, string dir, int peerRatingFrom = 0, int peerRatingTo = 10) =>
        Get<IShelfAnalyzerSetService>().GetRows(typeId, ShelfShelf, false, null, 0, peerRatingFrom, peerRatingTo, skip, take,
            new[] { new ColumnOrder { Column = 0, Dir = dir } }, set.GroupList, set.IdentifierLabels.Count,
            set.PeerCompareFieldInfoMatchesLabels.Count, set.PercentileLabels.Count);

    [Fact]
    public async Task Analyzer_PagesAndSortsTheShelfRows()
    {
        var (typeId, set) = await LoadMutualFunds();

        var ascending = await Rows(typeId, set, 0, set.CountRowsTotal, "asc");
        var secondPage = await Rows(typeId, set, 5, 5, "desc");

        Assert.Equal(set.CountRowsTotal, ascending!.Count);
        var names = ascending.Select(r => r.Identifiers[0]).ToList();
        Assert.Equal(names.OrderBy(n => n, StringComparer.OrdinalIgnoreCase), names);
        Assert.Equal(Enumerable.Reverse(names).Skip(5).Take(5), secondPage!.Select(r => r.Identifiers[0]));
    }

    [Fact]
    public async Task Analyzer_PeerRatingRangeFiltersTheRows()
    {
        var (typeId, set) = await LoadMutualFunds(5, 7);

        var rows = await Rows(typeId, set, 0, 100, "asc", 5, 7);

        Assert.Equal(set.CountRowsTotal, rows!.Count);
        Assert.All(rows, r => Assert.InRange(r.PeerRating ?? 0, 5, 7));
    }

    [Fact]
    public async Task AnalyzerExcel_IsAnXlsxFile()
    {
        var (typeId, set) = await LoadMutualFunds();

        var file = await Get<IShelfAnalyzerSetService>().GenerateExcelReport(set, typeId, ShelfShelf, false, null, 0, 0, 10,
            new[] { new ColumnOrder { Column = 0, Dir = "asc" } }, set.GroupList, set.IdentifierLabels.Count,
            set.PeerCompareFieldInfoMatchesLabels.Count, set.PercentileLabels.Count, "Mutual Fund", "Shelf vs. shelf",
            new Dictionary<string, string>(), 100);

        Assert.Equal("PK", System.Text.Encoding.ASCII.GetString(file, 0, 2));
    }
}
