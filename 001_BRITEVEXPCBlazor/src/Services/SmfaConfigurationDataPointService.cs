/*
 * Reads and updates the data point name list configured for a security type through the injected
 * API service. ReadMany sends the security type as a URL-encoded query string on a GET. UpdateMany
 * sends it with the names in a PUT body. Both methods catch any exception, log a warning and fall
 * back to an empty response or false, so a failure never reaches the caller as an exception.
 * Unlike the advisor variant, nothing here is keyed by advisor.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Web;

#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously

namespace BRITEVEX.PC.Blazor.Services
{
    public class SmfaConfigurationDataPointService : ISmfaConfigurationDataPointService
    {
        private readonly IApiService _apiService;
        private readonly ILogger<SmfaConfigurationDataPointService> _logger;

        public SmfaConfigurationDataPointService(IApiService apiService, ILogger<SmfaConfigurationDataPointService> logger)
        {
            _apiService = apiService;
            _logger = logger;
        }

        public async Task<SmfaConfigurationDataPointReadManyResponse> ReadMany(int securityTypeId)
        {
            try
            {
                _logger.LogInformation("SmfaConfigurationDataPointService.ReadMany {@securityTypeId}", securityTypeId);

                // An empty parsed collection serialises to an encoded query; for example, id 7
                // gives "smfaconfigurationdatapoint?securityTypeId=7".
                var queryString = HttpUtility.ParseQueryString(string.Empty);
                queryString["securityTypeId"] = securityTypeId.ToString();
                var relativeUrl = "smfaconfigurationdatapoint" + '?' + queryString.ToString();
                var response = await _apiService.GetAsync<SmfaConfigurationDataPointReadManyResponse>(relativeUrl, ApiSettings.None);

                // Whatever GetAsync returns is passed on unchanged; only an exception leads to the
                // empty response.
                return response;
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "SmfaConfigurationDataPointService.ReadMany Error {@securityTypeId}", securityTypeId);
            }

            return new SmfaConfigurationDataPointReadManyResponse();
        }

        public async Task<bool> UpdateMany(int securityTypeId, List<string> dataPointNames)
        {
            try
            {
                _logger.LogInformation("SmfaConfigurationDataPointService.UpdateMany {@securityTypeId}", securityTypeId);

                var apiRequest = new SmfaConfigurationDataPointUpdateManyRequest { SecurityTypeId = securityTypeId, DataPointNames = dataPointNames };
                var relativeUrl = "smfaconfigurationdatapoint";
                var apiResponse = await _apiService.PutAsync<SmfaConfigurationDataPointUpdateManyResponse, SmfaConfigurationDataPointUpdateManyRequest>(relativeUrl, apiRequest, ApiSettings.None);
                // Both a null response and a null Success value map to false.
                return apiResponse?.Success ?? false;
            }
            catch (Exception e)
            {
                // The caught exception is attached to the warning, so its details go to the log
                // while the caller only sees false.
                _logger.LogWarning(e, "SmfaConfigurationDataPointService.UpdateMany Error {@securityTypeId}", securityTypeId);
            }

            return false;
        }
    }
}
