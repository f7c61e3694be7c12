/*
 * Reads and updates per-advisor data point name lists for a security type through the injected API
 * service. ReadMany sends the security type and advisor email as a URL-encoded query string on a
 * GET. UpdateMany sends them, with the name list, in a PUT body. Both catch any exception, log a
 * warning and return a neutral result: an empty response or false. Callers therefore cannot tell a
 * failed call apart from an empty or unsuccessful answer.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Web;

#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously

namespace BRITEVEX.PC.Blazor.Services
{
    public class SmfaAdvisorDataPointService : ISmfaAdvisorDataPointService
    {
        private readonly IApiService _apiService;
        private readonly ILogger<SmfaAdvisorDataPointService> _logger;

        public SmfaAdvisorDataPointService(IApiService apiService, ILogger<SmfaAdvisorDataPointService> logger)
        {
            _apiService = apiService;
            _logger = logger;
        }

        public async Task<SmfaAdvisorDataPointReadManyResponse> ReadMany(int securityTypeId, string advisorEmail)
        {
            try
            {
                _logger.LogInformation("SmfaAdvisorDataPointService.ReadMany {@securityTypeId}", securityTypeId);

                // Parsing an empty string gives an empty collection whose ToString URL-encodes
                // keys and values. For example, id 3 with advisorEmail "a b" yields
                // "securityTypeId=3&advisorEmail=a+b".
                var queryString = HttpUtility.ParseQueryString(string.Empty);
                queryString["securityTypeId"] = securityTypeId.ToString();
                queryString["advisorEmail"] = advisorEmail;
                var relativeUrl = "smfaadvisordatapoint" + '?' + queryString.ToString();
                var response = await _apiService.GetAsync<SmfaAdvisorDataPointReadManyResponse>(relativeUrl, ApiSettings.None);

                // Returned as-is; the empty-response fallback below applies only after an
                // exception.
                return response;
            }
            catch (Exception e)
            {
                // Only the security type id is logged; the advisor email stays out of the log.
                _logger.LogWarning(e, "SmfaAdvisorDataPointService.ReadMany Error {@securityTypeId}", securityTypeId);
            }

            return new SmfaAdvisorDataPointReadManyResponse();
        }

        public async Task<bool> UpdateMany(int securityTypeId, string advisorEmail, List<string> dataPointNames)
        {
            try
            {
                _logger.LogInformation("SmfaAdvisorDataPointService.UpdateMany {@securityTypeId}", securityTypeId);

                var apiRequest = new SmfaAdvisorDataPointUpdateManyRequest { SecurityTypeId = securityTypeId, AdvisorEmail = advisorEmail, DataPointNames = dataPointNames };
                var relativeUrl = "smfaadvisordatapoint";
                var apiResponse = await _apiService.PutAsync<SmfaAdvisorDataPointUpdateManyResponse, SmfaAdvisorDataPointUpdateManyRequest>(relativeUrl, apiRequest, ApiSettings.None);
                // A null response or a null Success flag both count as failure.
                return apiResponse?.Success ?? false;
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "SmfaAdvisorDataPointService.UpdateMany Error {@securityTypeId}", securityTypeId);
            }

            return false;
        }
    }
}
