/*
 * Reads and saves ShelfMonitor field settings for one security type through the API. Failures
 * become fallback values after a warning is logged: an empty list for reads and false for saves.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services
{
	public class ShelfMonitorFieldSettingService : IShelfMonitorFieldSettingService
	{
		private readonly ILogger<TenantSettingsService> _logger; // V1-7326
		private readonly IApiService _apiService;

		public ShelfMonitorFieldSettingService(IApiService apiService, ILogger<TenantSettingsService> logger) // V1-7326
		{
			_apiService = apiService;
			_logger = logger;
		}

		/// <returns>the ShelfMonitor field setting. If there is an error, an empty list will be returned</returns>
		public async Task<List<ShelfMonitorFieldSetting>> GetMany(int securityTypeId) //V1-7326
		{
			_logger.LogInformation($"TenantSettingsService.Get");
			var url = $"shelfmonitorfieldsettings?securityTypeId={securityTypeId}";
			var result = new List<ShelfMonitorFieldSetting>();
			try
			{ 
				// If the response itself is null, reading its list throws. The catch below handles
				// that, so the caller gets an empty list.
				result = (await _apiService.GetAsync<ShelfMonitorFieldSettingsReadResponse>(url)).ShelfMonitorFieldSettingList;
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"TenantSettingsService.Get could not get settings");
				return new List<ShelfMonitorFieldSetting>();
			}
			return result;
		}

		/// <returns>whether the settings were saved. If there is an error, false will be returned</returns>
		public async Task<bool> Save(int securityTypeId, List<ShelfMonitorFieldSetting> shelfMonitorFieldSettings) //V1-7326
		{
			_logger.LogInformation($"TenantSettingsService.Save");
			var url = "shelfmonitorfieldsettings";
			try
			{ 
				// The security type id travels in the body next to the settings list, not in the
				// URL.
				var data = new ShelfMonitorFieldSettingsUpdateRequest() { SecurityTypeId = securityTypeId, ShelfMonitorFieldSettings = shelfMonitorFieldSettings };
				// The response's Success value is returned as it is. A false from the server and a
				// caught exception therefore look the same to the caller.
				var result = await _apiService.PutAsync<ShelfMonitorFieldSettingsUpdateResponse, ShelfMonitorFieldSettingsUpdateRequest>(url, data);
				return result.Success;
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"TenantSettingsService.Save could not save settings");
				return false;
			}
		}
	}
}
