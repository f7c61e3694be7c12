/*
 * Fetches search values from the API by packing a search type, match text, secondary filter,
 * result limit and configuration flag into one GET query string, then returns the list from the
 * response.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Web;

namespace BRITEVEX.PC.Blazor.Services
{
	public class SearchValuesService : ISearchValuesService
	{
		private readonly ILogger<SearchValuesService> _logger;
		private readonly IApiService _apiService;

		public SearchValuesService(IApiService apiService, ILogger<SearchValuesService> logger)
		{ 
			_apiService = apiService;
			_logger = logger;
		}

		public async Task<List<SearchValues>> Get(SearchType searchType, string matchString, string secondaryFilter, int take, bool inConfiguration = false) // V1-7933 // V1-8571
		{
			_logger.LogInformation($"SearchValuesService.Get");
			// The two free-text values are URL-encoded so that a space, & or = in them cannot
			// break the query. The enum and the bool are written with their default ToString, so
			// inConfiguration false becomes inconfiguration=False.
			var url = $"searchvalues?" +
					  $"searchType={searchType}&" +
					  $"matchString={HttpUtility.UrlEncode(matchString)}&" +
					  $"secondaryFilter={HttpUtility.UrlEncode(secondaryFilter)}&" +
					  $"take={take}&" +
					  $"inconfiguration={inConfiguration}";
			// No try/catch here, so an exception from the call reaches the caller.
			var result = await _apiService.GetAsync<SearchValuesReadResponse>(url);
			return result.SearchValuesList;
		}
	}
}
