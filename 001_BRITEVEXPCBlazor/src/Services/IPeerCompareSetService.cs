/*
 * Declares fetching a PeerCompareSet for a single security id.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IPeerCompareSetService
{
    Task<PeerCompareSet> Get(int securityId);
}
