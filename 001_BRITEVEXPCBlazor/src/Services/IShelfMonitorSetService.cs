/*
 * Declares shelf monitor queries over a security type and a date range from start to end, filtered
 * by alert level and advisor email. Get returns the whole set or null. GetChangeRows,
 * GetAdditionRows and GetDeletionRows each return one page of rows, selected by skip and take.
 * GenerateExcelReport turns an already loaded set into report bytes.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IShelfMonitorSetService
{
    Task<ShelfMonitorSet?> Get(int securityTypeId, DateTime startDate, DateTime endDate, int? materialityFrom, int? materialityTo, int? dataPointMappingId, int? securityId, string? manufacturer, ShelfMonitorAlertLevel selectedAlertLevel, string advisorEmail);

    /// <summary>
    /// Only the change rows take the materiality range and the data point mapping filter. The
    /// addition and deletion row queries do not accept them.
    /// </summary>
    Task<List<ShelfMonitorSetChange>?> GetChangeRows(int securityTypeId, DateTime startDate, DateTime endDate, int? materialityFrom, int? materialityTo, int? dataPointMappingId, int? securityId, string? manufacturer, int identifiersCount, int skip, int take, ColumnOrder[] order, ShelfMonitorAlertLevel selectedAlertLevel, string? advisorEmail);
    Task<List<ShelfMonitorSetAddition>?> GetAdditionRows(int securityTypeId, DateTime startDate, DateTime endDate, int? securityId, string? manufacturer, int identifiersCount, int skip, int take, ColumnOrder[] order, ShelfMonitorAlertLevel selectedAlertLevel, string? advisorEmail);
    Task<List<ShelfMonitorSetDeletion>?> GetDeletionRows(int securityTypeId, DateTime startDate, DateTime endDate, int? securityId, string? manufacturer, int identifiersCount, int skip, int take, ColumnOrder[] order, ShelfMonitorAlertLevel selectedAlertLevel, string? advisorEmail);
    /// <summary>
    /// Here the materiality bounds are plain ints, while Get and GetChangeRows take them as
    /// nullable ints.
    /// </summary>
    Task<byte[]> GenerateExcelReport(string securityTypeName, DateTime startDate, DateTime endDate, ShelfMonitorSet shelfMonitorSet, int MaterialityFrom, int MaterialityTo, int? dataPointMappingId, int? SecurityId, int SecurityTypeId, string? Manufacturer, int IdentifiersCount, ColumnOrder[] order, ShelfMonitorAlertLevel selectedAlertLevel, string? advisorEmail);
}
