/*
 * Declares three shelf analyzer operations that share one filter set: security type, comparison
 * type, manufacturer, security id and a peer rating range. Get returns the set or null, GetRows
 * returns one page of rows or null, and GenerateExcelReport turns an already loaded set into
 * report bytes.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IShelfAnalyzerSetService
{
    Task<ShelfAnalyzerSet?> Get(int securityTypeId, ComparisonType.Id comparisonTypeId, string? manufacturer, int securityId, int peerRatingFrom, int peerRatingTo, List<string> selectedSearchValuesList);
    /// <summary>
    /// The skip and take values select the page. The order, group list and the identifier, match
    /// and percentile counts are passed alongside the shared filters.
    /// </summary>
    Task<List<ShelfAnalyzerRow>?> GetRows(int securityTypeId, ComparisonType.Id comparisonTypeId, bool sortMeasuresByValue, string? manufacturer, int securityId, int peerRatingFrom, int peerRatingTo, int skip, int take, ColumnOrder[] order, List<Guid>? groupList, int identifiersCount, int matchesCount, int percentilesCount);
    Task<byte[]> GenerateExcelReport(ShelfAnalyzerSet shelfAnalyzerSet, int securityTypeId, ComparisonType.Id comparisonTypeId, bool sortMeasuresByValue, string? manufacturer, int securityId, int peerRatingFrom, int peerRatingTo, ColumnOrder[] order, List<Guid>? groupList, int identifiersCount, int matchesCount, int percentilesCount, string securityType, string comparisonType, Dictionary<string, string> searchFields, int percentileScale);
}
