/*
 * Implements IPeerCompareAnalysisService with only a parameterless constructor and holds no state.
 */
using System.Net.Http;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;

namespace BRITEVEX.PC.Blazor.Implementations
{
    public class PeerCompareAnalysisService : IPeerCompareAnalysisService
    {
        public PeerCompareAnalysisService()
        {
        }
    }
}
