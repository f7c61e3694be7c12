/*
 * Declares helpers that read a PeerCompareSet: measure names, peer group matches, the selected
 * row's measure values and peer rating, and the compared securities. PeerGroupMatches and
 * GetCurrentSecurityMeasureValues accept nullable inputs.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services.PeerGroupHelpers;

public interface IPeerGroupHelpersService
{ 
    List<string> GetPeerGroupMeasureNames(PeerCompareSet peerCompareSet);
    public List<PeerGroupMatch> PeerGroupMatches(PeerCompareSet? peerCompareSet);
    public List<string> GetCurrentSecurityMeasureValues(PeerCompareSet peerCompareSet, PeerCompareRow? selectedPeerCompareRow);
    public string GetCurrentSecurityPeerRating(PeerCompareSet peerCompareSet, PeerCompareRow selectedPeerCompareRow);
    List<EventSecurity> GetPeerGroupComparedSecurities(PeerCompareSet peerCompareSet, PeerCompareRow selectedPeerCompareRow);
}
