/*
 * Asks the API to generate compliance PDFs by posting a ComplianceEventCreateRequest to the
 * GenerateCompliancePDFs endpoint, and returns the response unchanged. This service has no catch,
 * so any exception from IApiService reaches the caller.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace BRITEVEX.PC.Blazor.Services
{
    public class ComplianceEventService(
        IApiService apiService,
        ILogger<ComplianceEventService> logger) : IComplianceEventService
    {
        private readonly ILogger<ComplianceEventService> _logger = logger;
        private readonly IApiService _apiService = apiService;
        
        public async Task<ComplianceEventCreateResponse> GenerateCompliancePDFs(ComplianceEventCreateRequest readRequestComplianceEvent)
        {
            _logger.LogInformation("GenerateCompliancePDFs.Post");
            NameValueCollection qs = HttpUtility.ParseQueryString(string.Empty);
            string query = "GenerateCompliancePDFs?" + qs.ToString();
            var result = await _apiService.PostAsync<ComplianceEventCreateResponse, ComplianceEventCreateRequest>(query, readRequestComplianceEvent);
            // Logs the size of each returned PDF; both byte arrays must be non-null here, because
            // their Length is read before the result is returned.
            _logger.LogInformation("Lengths of PDF bytes from ComplianceEventService.GenerateCompliancePDFs {rwlLength}; {ilLength}"
                , result.ReasonsWhyLetterPDFByteData.Length, result.InvestorLetterPDFByteData.Length);
            return result;
        }
    }  
}
