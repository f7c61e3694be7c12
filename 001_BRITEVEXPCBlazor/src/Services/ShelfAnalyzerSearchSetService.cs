/*
 * Reads the shelf analyzer search set for one security type and comparison type with a single GET,
 * and returns the set from the response.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services
{
	public class ShelfAnalyzerSearchSetService : IShelfAnalyzerSearchSetService
	{
		private readonly ILogger<ShelfAnalyzerSearchSetService> _logger;
		private readonly IApiService _apiService;

		public ShelfAnalyzerSearchSetService(IApiService apiService, ILogger<ShelfAnalyzerSearchSetService> logger)
		{ 
			_apiService = apiService;
			_logger = logger;
		}

		// V1-6520
		public async Task<ShelfAnalyzerSearchSet> Get(int securityTypeId, int comparisonTypeId)
		{
			// Both ids are ints, so they go into the query without encoding. API exceptions are
			// not caught here and reach the caller.
			var url = $"shelfanalyzersearchset?" +
					  $"securityTypeId={securityTypeId}&" +
					  $"comparisonTypeId={comparisonTypeId}";
			var result = await _apiService.GetAsync<ShelfAnalyzerSearchSetReadResponse>(url);
			return result.ShelfAnalyzerSearchSet;
		}
	}
}
