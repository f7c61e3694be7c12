/*
 * Fetches the ShelfMonitor search set for a security type, alert level and advisor email with a
 * GET. It returns the whole response object rather than one member of it.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Web;

namespace BRITEVEX.PC.Blazor.Services
{
	public class ShelfMonitorSearchSetService : IShelfMonitorSearchSetService
	{
		private readonly ILogger<ShelfMonitorSearchSetService> _logger;
		private readonly IApiService _apiService;

		public ShelfMonitorSearchSetService(IApiService apiService, ILogger<ShelfMonitorSearchSetService> logger)
		{ 
			_apiService = apiService;
			_logger = logger;
		}

		// V1-6520 // V1-6670
		public async Task<ShelfMonitorSearchSetReadResponse> Get(int securityTypeId, ShelfMonitorAlertLevel shelfMonitorAlertLevel, string advisorEmail)
		{
			_logger.LogInformation($"ShelfMonitorSearchSetService.Get");
			// Only the email is URL-encoded, so that a + in it is not read as a space. The alert
			// level is written with its enum ToString. Exceptions are not caught here.
			var url = $"shelfmonitorsearchset?" +
					  $"securityTypeId={securityTypeId}" +
					  $"&shelfMonitorAlertLevel={shelfMonitorAlertLevel}" +
					  $"&advisorEmail={HttpUtility.UrlEncode(advisorEmail)}";

			return await _apiService.GetAsync<ShelfMonitorSearchSetReadResponse>(url);
		}
	}
}
