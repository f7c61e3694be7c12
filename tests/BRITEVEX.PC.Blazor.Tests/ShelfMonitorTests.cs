/*
 * Tests the shelf monitor services and summary chart through the in-process API that
 * StubApiTestContext sets up, so every result arrives over HTTP. Each test first looks up the
 * mutual fund type id from the search values. It then asks for a set over a fixed one-year window
 * for one advisor at dealer level. That set's counts and identifiers feed the next call or render,
 * while the materiality band passed in decides which change rows come back.
 */
using Bunit;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Tests;

public class ShelfMonitorTests : StubApiTestContext
{
    private const string Advisor = "alex.admin@calrerix.example";
    /// <summary>
    /// From and To are computed once when the class is first used, so every call shares the same
    /// window ending today.
    /// </summary>
    private static readonly DateTime From = DateTime.Today.AddYears(-1);
    private static readonly DateTime To = DateTime.Today;

    /// <summary>
    /// Takes the first shelf monitor search value whose text contains "Mutual Fund"; First throws
    /// if none does, which fails the test before any set is requested.
    /// </summary>
    private async Task<int> MutualFundTypeId() =>
        (await Get<ISearchValuesService>().Get(SearchType.ShelfMonitor)).First(t => t.SearchText.Contains("Mutual Fund")).IdMatch;

    /// <summary>
    /// Passes null for the three optional filters, and the alert level defaults to dealer.
    /// </summary>
    private Task<ShelfMonitorSet?> Find(int typeId, int materialityFrom, int materialityTo, ShelfMonitorAlertLevel level = ShelfMonitorAlertLevel.Dealer) =>
        Get<IShelfMonitorSetService>().Get(typeId, From, To, materialityFrom, materialityTo, null, null, null, level, Advisor);

    [Fact]
    public async Task Find_CountsTheChangesAndPagesThemByMateriality()
    {
        var typeId = await MutualFundTypeId();
        var all = await Find(typeId, 1, 100);
        var material = await Find(typeId, 50, 100);

        // Asks for the first page (start 0, length 5) of the 50–100 band, sorted ascending on
        // column 0, passing the identifier count from the material set.
        var page = await Get<IShelfMonitorSetService>().GetChangeRows(typeId, From, To, 50, 100, null, null, null,
            material!.ShelfMonitorFieldInfoListIdentifiers.Count, 0, 5, new[] { new ColumnOrder { Column = 0, Dir = "asc" } },
            ShelfMonitorAlertLevel.Dealer, Advisor);

        // The 50–100 band must hold at least one row but fewer than the 1–100 band, which proves
        // the lower bound really filters rows out.
        Assert.InRange(material.CountChangeRowsTotal, 1, all!.CountChangeRowsTotal - 1);
        // A page holds five rows unless fewer exist; for example, 3 material rows give a page of
        // 3.
        Assert.Equal(Math.Min(5, material.CountChangeRowsTotal), page!.Count);
        Assert.All(page, change => Assert.InRange(change.Materiality, 50, 100));
        Assert.NotEmpty(all.ShelfMonitorSummaryValues);
    }

    [Fact]
    public async Task Summary_DrawsABarPerSummaryValue()
    {
        var set = await Find(await MutualFundTypeId(), 1, 100);

        var summary = Render<ShelfMonitorSummaryComponent>(parameters => parameters
            .Add(p => p.ShelfMonitorSet, set)
            .Add(p => p.SelectedAlertLevel, ShelfMonitorAlertLevel.Dealer)
            .Add(p => p.StartDate, new DateTimeOffset(From))
            .Add(p => p.EndDate, new DateTimeOffset(To)));

        // Exactly one svg rect is expected per summary value, so the chart must draw no other
        // rectangles.
        Assert.Equal(set!.ShelfMonitorSummaryValues.Count, summary.FindAll("svg rect").Count);
        Assert.Contains(set.CountChangeRowsTotal.ToString(), summary.Markup);
    }

    [Fact]
    public async Task MonitorExcel_IsAnXlsxFile()
    {
        var typeId = await MutualFundTypeId();
        var set = await Find(typeId, 1, 100);

        var file = await Get<IShelfMonitorSetService>().GenerateExcelReport("Mutual Fund", From, To, set!, 1, 100, null, null, typeId, null,
            set!.ShelfMonitorFieldInfoListIdentifiers.Count, new[] { new ColumnOrder { Column = 0, Dir = "desc" } }, ShelfMonitorAlertLevel.Dealer, Advisor);

        // An xlsx file is a zip archive, and zip data starts with the ASCII bytes "PK".
        Assert.Equal("PK", System.Text.Encoding.ASCII.GetString(file, 0, 2));
    }

    [Fact]
    public async Task AdvisorDataPoints_AreSavedAndReadBack()
    {
        var typeId = await MutualFundTypeId();
        var service = Get<ISmfaAdvisorDataPointService>();
        var available = (await service.ReadMany(typeId, Advisor)).AvailableDataPoints;
        var chosen = new List<string> { available[0].DataPointName };

        // UpdateMany must report success, and reading back must return exactly the chosen list in
        // the same order.
        Assert.True(await service.UpdateMany(typeId, Advisor, chosen));

        Assert.Equal(chosen, (await service.ReadMany(typeId, Advisor)).SelectedDataPoints);
    }
}
