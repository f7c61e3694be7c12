using System.Globalization;
using System.Text;
using Bunit;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Services.ShelfIngestion;
using BRITEVEX.PublicModels.V1_0.Api;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace BRITEVEX.PC.Blazor.Tests;

public class ConfigAdminTests : StubApiTestContext
{
    // A fund of the stand-in's seed: Mutual Fund (type 1), CUSIP 68202938G, ticker MLX101.
    private const int MutualFund = 101;

    private sealed class TextFile(string name, string text) : IBrowserFile
    {
        private readonly byte[] _bytes = Encoding.UTF8.GetBytes(text);

        public string Name => name;
        public DateTimeOffset LastModified => DateTimeOffset.Now;
        public long Size => _bytes.Length;
        public string ContentType => "text/csv";

        public Stream OpenReadStream(long maxAllowedSize = 512000, CancellationToken cancellationToken = default) =>
            _bytes.Length > maxAllowedSize ? throw new IOException("Too large") : new MemoryStream(_bytes);
    }

    public ConfigAdminTests()
    {
        // The WebAssembly host registers the app's configuration; the shelf provider asks for it.
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder().Build());
    }

    private IRenderedComponent<T> RenderAdmin<T>() where T : Microsoft.AspNetCore.Components.IComponent
    {
        var notification = Render<UserNotificationComponent>();
        return Render<T>(parameters => parameters.AddCascadingValue(notification.Instance));
    }

    [Fact]
    public async Task ShelfUpload_CountsTheMatchesAndTheShelfIsTurnedOnAndOff()
    {
        var shelf = Get<IShelfIngestionProvider>();
        var csv = "CUSIP,Ticker,FundServCode\n68202938G,MLX101,\n16655764D,MLX101,\n,,NOPE99\n";

        var response = await shelf.IngestDataFileAsync("Core", new DateTimeOffset(2024, 5, 1, 0, 0, 0, TimeSpan.Zero),
            new TextFile("Core.csv", csv), false, _ => { });

        Assert.Equal((2L, 1L, 1L), (response.ResultSummary.SuccessCount, response.ResultSummary.WarningCount, response.ResultSummary.FailureCount));
        var state = await shelf.ReadShelfStateAsync();
        Assert.Equal(("Core", new DateTime(2024, 5, 1), false), (state.ShelfName, state.ShelfDate.Date, state.ApplyClientShelf));

        await shelf.ShelfApplyUpdate(true);
        Assert.True((await shelf.ReadShelfStateAsync()).ApplyClientShelf);
        await shelf.ShelfApplyUpdate(false);
        Assert.False((await shelf.ReadShelfStateAsync()).ApplyClientShelf);
    }

    [Theory]
    [InlineData("", "No header record was found")]
    [InlineData("Ticker\nAAPL\n", "Field with name 'CUSIP' does not exist")]
    [InlineData("CUSIP,Ticker\n03783\"3100,AAPL\n", "Please check that it is a valid CSV file")]
    [InlineData("CUSIP,Ticker,FundServCode\n037833100,AAPL,ABC123\n594918104\n", "Field at index '2' does not exist")]
    [InlineData(null, "Please check that it is a valid CSV file")]
    public async Task BadShelfCsv_ShowsTheValidationMessageAndPostsNothing(string? csv, string message)
    {
        // No text stands for a file past the 2,000,000-byte limit.
        csv ??= "CUSIP,Ticker\n" + new string('1', 2_000_000);
        var before = await Get<IShelfIngestionProvider>().ReadShelfStateAsync();
        var notification = Render<UserNotificationComponent>();
        var panel = Render<ShelfAdminComponent>(parameters => parameters.AddCascadingValue(notification.Instance));
        panel.Instance.Files = [new TextFile("Bad.csv", csv)];
        panel.Instance.InputShelfName = "Bad";

        await panel.InvokeAsync(panel.Instance.UploadClientShelf);

        notification.WaitForAssertion(() => Assert.Contains("File error: ", notification.Find("div.alert-warning").TextContent));
        Assert.Contains(message, notification.Find("div.alert-warning").TextContent);
        Assert.Null(panel.Instance.ShelfIngestionResponse.ResultSummary);
        Assert.Equal(before.ShelfName, (await Get<IShelfIngestionProvider>().ReadShelfStateAsync()).ShelfName);
    }

    [Fact]
    public async Task ShelfUploadForm_SurvivesAClearedDateAndTakesTheFirstTenFiles()
    {
        var panel = RenderAdmin<ShelfAdminComponent>();
        panel.WaitForAssertion(() => panel.Find("#uploadclientshelf"));

        await panel.InvokeAsync(() => panel.Instance.InputShelfDate = null);
        panel.Render();
        Assert.NotNull(panel.Find("#uploadclientshelf"));

        var files = Enumerable.Range(1, 11).Select(i => (IBrowserFile)new TextFile($"Core{i}.csv", "")).ToList();
        await panel.InvokeAsync(() => panel.Instance.HandleFileSelected(new InputFileChangeEventArgs(files)));
        Assert.Equal(("Core1", 10), (panel.Instance.InputShelfName, panel.Instance.Files.Length));
        await panel.InvokeAsync(() => panel.Instance.HandleFileSelected(new InputFileChangeEventArgs([])));
        Assert.Empty(panel.Instance.Files);
    }

    [Fact]
    public async Task RecommendationReasons_AreAddedEditedAndDeletedInThePanel()
    {
        var panel = RenderAdmin<RecommendationReasonsAdminComponent>();
        panel.WaitForAssertion(() => Assert.Equal(3, panel.FindAll("input.reason-text-input").Count));

        On(panel, () => panel.Find("button.create-record-btn").Click());
        panel.WaitForAssertion(() => Assert.Equal(4, panel.FindAll("input.reason-text-input").Count));

        On(panel, () => panel.FindAll("tbody tr")[0].QuerySelectorAll("a.btn-primary")[0].Click());
        On(panel, () => panel.Find("input.reason-text-input").Change("Suits the investor's horizon"));
        On(panel, () => panel.FindAll("tbody tr")[0].QuerySelectorAll("a.btn-primary")[0].Click());
        panel.WaitForAssertion(() => Assert.True(panel.Find("input.reason-text-input").HasAttribute("disabled")));

        On(panel, () => panel.FindAll("tbody tr")[1].QuerySelector("a.btn-danger")!.Click());
        panel.WaitForAssertion(() => Assert.Equal(3, panel.FindAll("input.reason-text-input").Count));

        var reasons = (await Get<IRecommendationReasonsService>().GetRecommendationReasons()).recommendationReasonList;
        Assert.Equal(new[] { "Suits the investor's horizon", "Consistent long-term performance", "New reason: edit this text" },
            reasons.Select(r => r.ReasonText));
    }

    [Fact]
    public async Task ReasonSecurityType_TickedTwiceInThePanelIsMappedThenUnmapped()
    {
        var panel = RenderAdmin<RecommendationReasonsAdminComponent>();
        panel.WaitForAssertion(() => Assert.Equal(3, panel.FindAll("input.reason-text-input").Count));
        On(panel, () => panel.FindAll("tbody tr")[0].QuerySelectorAll("a.btn-primary")[1].Click());
        panel.WaitForAssertion(() => Assert.False(panel.Find("div.recommendation-reason-edit-panel").HasAttribute("hidden")));
        var service = Get<IRecommendationReasonsService>();

        On(panel, () => panel.Find("div.recommendation-reason-edit-panel input[value='3']").Change(true));
        await WaitFor(async () => (await service.GetRecommendationReasonSecurityMappings(1)).Any(m => m.SecurityTypeId == 3));

        On(panel, () => panel.Find("div.recommendation-reason-edit-panel input[value='3']").Change(false));
        await WaitFor(async () => !(await service.GetRecommendationReasonSecurityMappings(1)).Any(m => m.SecurityTypeId == 3));
    }

    [Fact]
    public async Task ComplianceChecksMandatory_TickedInTheReasonsPanelReachesThePeerCompareSet()
    {
        Assert.False((await Get<IPeerCompareSetService>().Get(MutualFund)).ComplianceChecksMandatory);
        var panel = RenderAdmin<RecommendationReasonsAdminComponent>();
        panel.WaitForAssertion(() => Assert.False(panel.Find("#ComplianceChecksMandatory").HasAttribute("disabled")));

        On(panel, () => panel.Find("#ComplianceChecksMandatory").Change(true));

        await WaitFor(async () => (await Get<IPeerCompareSetService>().Get(MutualFund)).ComplianceChecksMandatory);
        var setting = (await Get<ITenantSettingsService>().Get()).Single(s => s.SettingName == "ComplianceChecksMandatory");
        Assert.Equal("True", setting.EditedValue);
    }

    [Fact]
    public async Task Logo_IsUploadedForTheDefaultAndPerLanguage()
    {
        var service = Get<ICustomerConfigurationService>();
        var english = Convert.ToBase64String(Encoding.ASCII.GetBytes("<svg>en</svg>"));
        var french = Convert.ToBase64String(Encoding.ASCII.GetBytes("<svg>fr</svg>"));

        Assert.StartsWith("Logo saved", await service.UploadConfigurationLogo(english));
        Assert.StartsWith("Logo saved", await service.UploadConfigurationLogo(french, new CultureInfo("fr-CA")));

        Assert.Equal(english, await service.GetConfigurationLogo());
        Assert.Equal(french, await service.GetConfigurationLogo(culture: "fr-CA"));
        Assert.Equal(english, await service.GetConfigurationLogo(culture: "en-US"));
    }

    [Fact]
    public async Task SmfaConfigurationDataPoints_AreSavedPerSecurityType()
    {
        var service = Get<ISmfaConfigurationDataPointService>();
        var otherType = (await service.ReadMany(2)).SelectedDataPoints;
        var available = (await service.ReadMany(1)).AvailableDataPoints;
        var chosen = available.Take(2).Select(d => d.DataPointName).ToList();

        Assert.True(await service.UpdateMany(1, chosen));

        Assert.Equal(chosen, (await service.ReadMany(1)).SelectedDataPoints);
        Assert.Equal(otherType, (await service.ReadMany(2)).SelectedDataPoints);
    }

    [Fact]
    public async Task TenantSetting_IsSavedAndUsedByThePeerCompareSet()
    {
        var service = Get<ITenantSettingsService>();
        var settings = await service.Get();
        settings.Single(s => s.SettingName == "PriorityManufacturer").EditedValue = "Prairie Wealth";

        Assert.True(await service.Save(settings));

        Assert.Equal("Prairie Wealth", (await service.Get()).Single(s => s.SettingName == "PriorityManufacturer").CurrentValue);
        Assert.Equal("Prairie Wealth", (await Get<IPeerCompareSetService>().Get(MutualFund)).PriorityManufacturer);
    }

    private IRenderedComponent<ContactAdminComponent> RenderContactsWithANewRow()
    {
        var panel = RenderAdmin<ContactAdminComponent>();
        panel.WaitForAssertion(() => Assert.Equal(2, panel.FindAll("tbody tr").Count));
        On(panel, () => panel.Find("a.btn-success").Click());
        return panel;
    }

    private static AngleSharp.Dom.IElement Box(IRenderedComponent<ContactAdminComponent> panel, int row, int column) =>
        panel.FindAll("tbody tr")[row].QuerySelectorAll("input[type=checkbox]")[column];

    [Fact]
    public async Task Contacts_AreSavedWithCcTestImplyingToTest()
    {
        var panel = RenderContactsWithANewRow();
        On(panel, () => panel.FindAll("tbody tr")[1].QuerySelectorAll("input.form-control")[0].Change("desk@firm.example"));

        On(panel, () => Box(panel, 1, 3).Change(true));
        On(panel, () => panel.Find("button.btn-primary").Click());

        await WaitFor(async () => (await Get<IContactService>().GetMany()).Count == 2);
        var saved = (await Get<IContactService>().GetMany())[1];
        Assert.Equal(("desk@firm.example", true, true, false, false), (saved.Email, saved.ToTest, saved.CcTest, saved.ToLive, saved.CcLive));
    }

    private sealed class UnsavedContacts : IContactService
    {
        public Task<List<Contact>> GetMany() => Task.FromResult(new List<Contact> { new() { Email = "desk@firm.example" } });

        public Task<bool> Save(List<Contact> contacts) => Task.FromResult(false);
    }

    [Fact]
    public void Contacts_AFailedSaveKeepsTheEditsAndSaysSo()
    {
        Services.AddSingleton<IContactService>(new UnsavedContacts());
        var notification = Render<UserNotificationComponent>();
        var panel = Render<ContactAdminComponent>(parameters => parameters.AddCascadingValue(notification.Instance));
        panel.WaitForAssertion(() => Assert.Equal(2, panel.FindAll("tbody tr").Count));

        On(panel, () => panel.Find("tbody tr input.form-control").Change("help@firm.example"));
        On(panel, () => panel.Find("button.btn-primary").Click());

        notification.WaitForAssertion(() => Assert.NotNull(notification.Find("div.alert-danger")));
        Assert.Equal("help@firm.example", panel.Find("tbody tr input.form-control").GetAttribute("value"));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(2, 3)]
    public void ContactCc_SetsToAndClearingToClearsCc(int to, int cc)
    {
        var panel = RenderContactsWithANewRow();

        On(panel, () => Box(panel, 1, cc).Change(true));
        Assert.True(Box(panel, 1, to).HasAttribute("checked"));

        On(panel, () => Box(panel, 1, to).Change(false));
        Assert.False(Box(panel, 1, cc).HasAttribute("checked"));
    }

    [Fact]
    public async Task PeerCompareFieldSettingsAndSecurityGroup_AreSavedPerSecurityType()
    {
        var fields = Get<IPeerCompareFieldSettingService>();
        var mutual = await fields.GetMany(1);
        var etf = await fields.GetMany(2);
        mutual.First(f => f.PeerCompareFieldType == PeerCompareFieldType.Identifier).Label = "Fund name";

        Assert.True(await fields.Save(1, mutual));
        Assert.True(await Get<IPeerCompareClientSecurityGroupService>().Save(new PeerCompareClientSecurityGroup
        {
            PrimarySecurityTypeId = 1,
            PeerCompareClientSecurityGroupMembers = [new PeerCompareClientSecurityGroupMember { SecurityTypeId = 3 }]
        }));

        Assert.Contains("Fund name", (await Get<IPeerCompareSetService>().Get(MutualFund)).PeerCompareFieldInfoListIdentifiers.Select(i => i.Label));
        Assert.Equal(etf.Select(f => f.Label), (await fields.GetMany(2)).Select(f => f.Label));
        var group = Assert.Single(await Get<IPeerCompareClientSecurityGroupService>().GetMany());
        Assert.Equal(3, Assert.Single(group.PeerCompareClientSecurityGroupMembers).SecurityTypeId);
        var types = await Get<ISearchValuesService>().Get(SearchType.SecurityType, null, null, 0, true);
        Assert.Equal("Mutual Fund|Segregated Fund", types.Single(t => t.IdMatch == 1).SearchText);
    }

    [Fact]
    public async Task RequiredAdvisorNotes_AddedInThePanelAreInThePeerCompareSet()
    {
        var panel = RenderAdmin<AdvisorNoteAdminComponent>();
        panel.WaitForAssertion(() => panel.Find("a.btn-success"));

        On(panel, () => panel.Find("a.btn-success").Click());
        On(panel, () => panel.FindAll("textarea").Last().Change("Time horizon"));
        On(panel, () => panel.Find("button.btn-primary").Click());

        await WaitFor(async () => (await Get<IClientRequiredNoteService>().GetRequiredAdvisorNotesForClient()).Any(n => n.HeadingText == "Time horizon"));
        Assert.Contains("Time horizon", (await Get<IPeerCompareSetService>().Get(MutualFund)).ClientRequiredAdvisorNotes.Select(n => n.HeadingText));
    }

    [Fact]
    public async Task RequiredAdvisorNotes_CannotBeAddedPastFive()
    {
        await Get<IClientRequiredNoteService>().Save(Enumerable.Range(1, 4).Select(i => new ClientRequiredAdvisorNote { HeadingText = "Note " + i }).ToList());
        var panel = RenderAdmin<AdvisorNoteAdminComponent>();
        panel.WaitForAssertion(() => Assert.Equal(4, panel.FindAll("textarea").Count));

        On(panel, () => panel.Find("a.btn-success").Click());

        Assert.Equal(5, panel.FindAll("textarea").Count);
        Assert.Empty(panel.FindAll("a.btn-success"));
    }

    [Fact]
    public async Task ShelfMonitorFieldSettings_AreSavedPerSecurityType()
    {
        var service = Get<IShelfMonitorFieldSettingService>();
        var mutual = await service.GetMany(1);
        var etf = await service.GetMany(2);
        mutual[0].Label = "Fund";
        mutual.RemoveAt(mutual.Count - 1);

        Assert.True(await service.Save(1, mutual));

        Assert.Equal(mutual.Select(f => f.Label), (await service.GetMany(1)).Select(f => f.Label));
        Assert.Equal(etf.Select(f => f.Label), (await service.GetMany(2)).Select(f => f.Label));
    }

    [Fact]
    public async Task UberAdmin_UpsertCreatesThenUpdatesTheCodes()
    {
        var service = Get<ICustomerConfigurationService>();

        var created = await service.UpsertCustomerConfigurationCodes("ACME", "MAIN", "Acme Wealth", Jurisdiction.Canada, "en-CA");
        var updated = await service.UpsertCustomerConfigurationCodes("ACME", "MAIN", "Acme Wealth Inc.", Jurisdiction.Canada, "fr-CA");

        Assert.StartsWith("Created ACME/MAIN", created);
        Assert.StartsWith("Updated ACME/MAIN (Acme Wealth Inc.", updated);
    }

    // Finds and acts in one dispatcher turn, so no render from a pending load comes in between.
    private static void On<T>(IRenderedComponent<T> panel, Action action) where T : Microsoft.AspNetCore.Components.IComponent =>
        panel.InvokeAsync(action).GetAwaiter().GetResult();

    private static async Task WaitFor(Func<Task<bool>> condition)
    {
        for (var i = 0; i < 100 && !await condition(); i++)
        {
            await Task.Delay(50);
        }
        Assert.True(await condition());
    }
}
