/*
 * Declares building a list of attribute comparison strings from a peer compare set and one
 * selected row.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IGeneratePeerGroupComparisonsService
{
    List<string> GeneratePeerGroupAttributeComparisons(PeerCompareSet peerCompareSet, PeerCompareRow selectedPeerCompareRow);
}
