/*
 * Declares fetching a ShelfAnalyzerSearchSet for one security type and comparison type.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IShelfAnalyzerSearchSetService
{
    Task<ShelfAnalyzerSearchSet> Get(int securityTypeId, int comparisonTypeId);
}
