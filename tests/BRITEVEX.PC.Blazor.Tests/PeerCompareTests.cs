using System.ComponentModel.DataAnnotations;
using Bunit;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Pages;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;
using Microsoft.Extensions.DependencyInjection;

namespace BRITEVEX.PC.Blazor.Tests;

public class PeerCompareTests : StubApiTestContext
{
    private async Task<IRenderedComponent<PeerCompare>> LoadPeerGroup(string typed)
    {
        Authorization.SetClaims(new System.Security.Claims.Claim("act_as_sub", "advisor-1"), new System.Security.Claims.Claim("auth_as_sub", "advisor-1"));
        var notification = Render<UserNotificationComponent>();
        var page = Render<PeerCompare>(parameters => parameters.AddCascadingValue(notification.Instance));
        var found = await page.Instance.SearchSecurities(typed);
        await page.InvokeAsync(async () =>
        {
            page.Instance.SelectedSecurity = found.First();
            await page.Instance.FindPeerGroup();
        });
        return page;
    }

    [Fact]
    public async Task FindSecurity_LoadsItsPeerGroupWithTheSecurityFirst()
    {
        var found = await Get<ISearchValuesService>().Get(SearchType.FindForPeerCompare, "a");
        var pick = found.First();

        var set = await Get<IPeerCompareSetService>().Get(pick.IdMatch);

        Assert.All(found, sv => Assert.Contains("a", sv.SearchText, StringComparison.OrdinalIgnoreCase));
        Assert.StartsWith(set.PeerCompareRows[0].PeerCompareRowIdentifiers[set.NameIdentifier].Value, pick.SearchText);
        Assert.Equal(set.PeerCompareFieldInfoListMeasures.Count, set.PeerCompareMedianMeasures.Count);
    }

    [Fact]
    public async Task PeerRow_ShowsSlidersDetailsAndDownloadsTheLetterWithoutAnEvent()
    {
        var page = await LoadPeerGroup("a");
        var set = page.Instance.PeerCompareSet!;
        var row = set.PeerCompareRows[1];

        await page.InvokeAsync(() => page.Instance.ShowPerformanceForRow(row.Id));
        page.WaitForAssertion(() => Assert.Equal(set.PeerCompareFieldInfoListMeasures.Count, page.FindAll("svg").Count));

        await page.InvokeAsync(() => page.Instance.RenderMoreDetails(row.PeerCompareRowReveals, set.PeerCompareFieldInfoListReveals));
        Assert.Contains(set.PeerCompareFieldInfoListReveals[0].Label, page.Markup);

        await page.InvokeAsync(page.Instance.DownloadInvestorLetterNoEvent);
        page.WaitForAssertion(() => Assert.EndsWith("_performance_comparison.pdf",
            (string)JSInterop.Invocations["DownloadFileFromStream"].Single().Arguments[0]!));
    }

    [Fact]
    public async Task Recommendation_CarriesTheRequiredNotesAndSucceeds()
    {
        await Get<IClientRequiredNoteService>().Save(new List<ClientRequiredAdvisorNote> { new() { HeadingText = "Suitability" } });
        var page = await LoadPeerGroup("a");
        var row = page.Instance.PeerCompareSet!.PeerCompareRows[0];
        await page.InvokeAsync(() => page.Instance.ShowPerformanceForRow(row.Id));

        // Cancel on the investor form and on the event details leaves the form, not submits it.
        await page.InvokeAsync(page.Instance.BeginComplianceEvent);
        page.Render();
        Assert.Equal("button", page.Find("#recommendationCancel").GetAttribute("type"));
        await page.InvokeAsync(() =>
        {
            page.Instance.ComplianceModel.FirstName = "Pat";
            page.Instance.GetInvestor();
        });
        page.Render();
        Assert.Equal("button", page.Find("#eventDetailsCancel").GetAttribute("type"));
        await page.InvokeAsync(() =>
        {
            foreach (var check in page.Instance.ComplianceModel.ComplianceCheckResponses)
            {
                check.Checked = true;
            }
            page.Instance.SubmitComplianceEvent();
        });

        Assert.Equal(new[] { "Suitability" }, page.Instance.ComplianceModel.Notes.Select(n => n.Heading));
        page.WaitForAssertion(() => Assert.Equal(ComplianceEntryState.Success, page.Instance.ComplianceEntryState));
    }

    [Fact]
    public async Task Letter_ClientWithoutAValueGetsTheNotAvailableSentenceAndNoRowOrSetIsAccepted()
    {
        var set = await Get<IPeerCompareSetService>().Get(101);
        var row = set.PeerCompareRows[0];
        row.PeerCompareRowMeasures[0].Value = null;
        set.PeerCompareLowMeasures[0] = 0;
        set.PeerCompareMedianMeasures[0] = 0;

        var sentences = Get<IGeneratePeerGroupComparisonsService>().GeneratePeerGroupAttributeComparisons(set, row);
        var helpers = Get<BRITEVEX.PC.Blazor.Services.PeerGroupHelpers.IPeerGroupHelpersService>();

        Assert.Contains("no value is available", sentences[0]);
        Assert.Empty(helpers.PeerGroupMatches(null));
        Assert.All(helpers.GetCurrentSecurityMeasureValues(set, null), value => Assert.Equal("N/A", value));
    }

    [Fact]
    public void ComplianceChecks_WhenMandatoryNeedOneTicked()
    {
        var model = new ComplianceModel { ComplianceChecksMandatory = true };
        model.ComplianceCheckResponses.Add(new ComplianceCheckResponseModel { CheckValue = "Fits the goals" });
        var context = new ValidationContext(model);

        Assert.False(Validator.TryValidateObject(model, context, new List<ValidationResult>(), true));
        model.ComplianceCheckResponses[0].Checked = true;
        Assert.True(Validator.TryValidateObject(model, context, new List<ValidationResult>(), true));
    }
}
