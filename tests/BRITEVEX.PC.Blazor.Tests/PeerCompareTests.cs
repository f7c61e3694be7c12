using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Tests;

public class PeerCompareTests : StubApiTestContext
{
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
}
