/*
 * Wraps three POST calls for the shelf analyzer: one for the set, one for a page of its rows, and
 * one for an Excel report built from a set. Each method copies its arguments one-for-one into a
 * request object and returns a single member of the response. No method catches exceptions. Get
 * and GetRows replace a null response or a null payload with an empty object, while
 * GenerateExcelReport passes its result through unchanged.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services
{
	public class ShelfAnalyzerSetService : IShelfAnalyzerSetService
	{
		private readonly ILogger<IShelfAnalyzerSetService> _logger;
		private readonly IApiService _apiService;

		public ShelfAnalyzerSetService(IApiService apiService, ILogger<IShelfAnalyzerSetService> logger)
		{ 
			_apiService = apiService;
			_logger = logger;
		}

		// V1-6520 // V1-6670
		public async Task<ShelfAnalyzerSet> Get(
										int securityTypeId, ComparisonType.Id comparisonTypeId, 
										string manufacturer, int securityId, int peerRatingFrom, int peerRatingTo, 
										List<string> selectedSearchValuesList)
		{
			_logger.LogInformation($"ShelfAnalyzerSetService.Get start");
			var url = "shelfanalyzerset";
			// These are the filter fields: security type, comparison, manufacturer, security, peer
			// rating range and the selected search values. The list is assigned to the request by
			// reference, not copied.
			var data = new ShelfAnalyzerSetReadRequest
			{
				SecurityTypeId = securityTypeId, 
				ComparisonTypeId = comparisonTypeId,
				Manufacturer = manufacturer,
				SecurityId = securityId,
				PeerRatingFrom = peerRatingFrom,
				PeerRatingTo = peerRatingTo,
				SelectedSearchValuesList = selectedSearchValuesList
			};
			// The null-conditional handles a null response, and the check below handles a null
			// set. Either way the caller gets a non-null ShelfAnalyzerSet. Exceptions thrown by
			// PostAsync still propagate.
			var result = (await _apiService.PostAsync<ShelfAnalyzerSetReadResponse, ShelfAnalyzerSetReadRequest>(url, data))?.ShelfAnalyzerSet;
			if (result == null)
			{
				result = new ShelfAnalyzerSet();
			}
			_logger.LogInformation($"ShelfAnalyzerSetService.Get stop");
			return result;
		}

		// V1-6520 // V1-6670
		public async Task<List<ShelfAnalyzerRow>> GetRows(
										int securityTypeId, ComparisonType.Id comparisonTypeId, bool sortMeasuresByValue, 
										string manufacturer, int securityId, int peerRatingFrom, int peerRatingTo, 
										int skip, int take, ColumnOrder[] order, 
										List<Guid> groupList, int identifiersCount, int matchesCount, int percentilesCount)
		{
			_logger.LogInformation($"ShelfAnalyzerSetService.GetRows start");
			var url = "shelfanalyzerrows";
			// This request uses the same filters as Get, minus the selected search values. It adds
			// sort, paging, grouping and count fields, and skip and take are forwarded unchanged.
			var data = new ShelfAnalyzerRowsReadRequest
			{
				SecurityTypeId = securityTypeId, 
				ComparisonTypeId = comparisonTypeId,
				SortMeasuresByValue = sortMeasuresByValue,
				Manufacturer = manufacturer,
				SecurityId = securityId,
				PeerRatingFrom = peerRatingFrom,
				PeerRatingTo = peerRatingTo,
				Skip = skip,
				Take = take,
				ColumnOrders = order,
				GroupList = groupList,
				IdentifiersCount = identifiersCount,
				MatchesCount = matchesCount,
				PercentilesCount = percentilesCount

			};

			// Same null handling as in Get: a null response or a null row list becomes an empty
			// list, so callers can enumerate the result without a null check.
			var result = (await _apiService.PostAsync<ShelfAnalyzerRowsReadResponse, ShelfAnalyzerRowsReadRequest>(url, data))?.ShelfAnalyzerRows;
			if (result == null)
			{
				result = new List<ShelfAnalyzerRow>();
			}
			_logger.LogInformation($"ShelfAnalyzerSetService.GetRows stop");
			return result;
		}

		// V1-6928
		public async Task<byte [] ?> GenerateExcelReport(
										ShelfAnalyzerSet shelfAnalyzerSet,
										int securityTypeId, ComparisonType.Id comparisonTypeId, bool sortMeasuresByValue, 
										string manufacturer, int securityId, int peerRatingFrom, int peerRatingTo,
										ColumnOrder[] order, 
										List<Guid> groupList, int identifiersCount, int matchesCount, int percentilesCount,
										string securityType, string comparisonType, Dictionary<string, string> searchFields, int percentileScale)
		{
			_logger.LogInformation($"ShelfAnalyzerSetService.GenerateExcelReport start");
			var url = "shelfanalyzerexcelreport";
			// This request carries the whole set together with the GetRows filters, order and
			// grouping, but without skip and take. It also adds the display strings securityType,
			// comparisonType and searchFields, plus percentileScale.
			var data = new ShelfAnalyzerExcelReportCreateRequest
			{
				ShelfAnalyzerSet = shelfAnalyzerSet,
				SecurityTypeId = securityTypeId,
				ComparisonTypeId = comparisonTypeId,
				SortMeasuresByValue = sortMeasuresByValue,
				Manufacturer = manufacturer,
				SecurityId = securityId,
				PeerRatingFrom = peerRatingFrom,
				PeerRatingTo = peerRatingTo,
				ColumnOrders = order,
				GroupList = groupList,
				IdentifiersCount = identifiersCount,
				MatchesCount = matchesCount,
				PercentilesCount = percentilesCount,
				SecurityType = securityType,
				ComparisonType = comparisonType,
				SearchFields = searchFields,
				PercentileScale = percentileScale
			};
			// Of the three calls, only this one passes ApiSettings.LongRunning to PostAsync.
			var result = await _apiService.PostAsync<ShelfAnalyzerExcelReportCreateResponse, ShelfAnalyzerExcelReportCreateRequest>(url, data, ApiSettings.LongRunning);
			_logger.LogInformation($"ShelfAnalyzerSetService.GenerateExcelReport stop");
			// ExcelFile may be null, as the byte[]? return type allows, so callers must check it
			// before using it.
			return result.ExcelFile;
		}
	}
}
