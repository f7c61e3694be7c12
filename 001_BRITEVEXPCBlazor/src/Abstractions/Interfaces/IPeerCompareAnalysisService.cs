namespace BRITEVEX.PC.Blazor.Abstractions.Interfaces
{
    /// <summary>
    /// Peer compare analysis; it has no members yet.
    /// </summary>
    public interface IPeerCompareAnalysisService
    {
    }
}
