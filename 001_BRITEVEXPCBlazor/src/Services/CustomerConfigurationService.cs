/*
 * Wraps the customer configuration endpoints of the api: getting and uploading a base64 logo,
 * reading admin options and the configuration languages, and upserting customer and configuration
 * codes. Each method builds a route under "customerconfiguration", calls the shared api service
 * and logs around the call. Exceptions from the api calls are caught and logged as warnings and
 * never rethrown. Each method then falls back to an empty string, an empty list or a default
 * object, so callers must read those values as failure.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services
{

    public class CustomerConfigurationService : ICustomerConfigurationService
    {
        private readonly ILogger<ICustomerConfigurationService> _logger;

        private readonly IApiService _apiService; 

        public CustomerConfigurationService(IApiService apiService, ILogger<ICustomerConfigurationService> logger)
        {
            _apiService = apiService;
            _logger = logger;
        }

        public async Task<string> GetConfigurationLogo(string? customercode = null, string configurationcode=null, string? culture=null)
        {
            
            try
            {
                _logger.LogInformation("CustomerConfigurationService.Get start");

                // The route gets more specific with each code given, and configurationcode is used
                // only when customercode is set. Customercode "ABC" with configurationcode "X1"
                // gives "customerconfiguration/logo/ABC/X1", and "ABC" alone gives
                // "customerconfiguration/logo/ABC". A blank customercode gives
                // "customerconfiguration/logo" whatever configurationcode holds.
                var route = string.IsNullOrWhiteSpace(customercode) ? "customerconfiguration/logo" : string.IsNullOrWhiteSpace(configurationcode) ? "customerconfiguration/logo/" + customercode : "customerconfiguration/logo/" + customercode + "/" + configurationcode;
                
                if (!string.IsNullOrWhiteSpace(culture))
                {
                    // The culture is appended as given, without encoding, so "en-US" gives
                    // "...?culture=en-US".
                    route += "?culture=" + culture;
                }

                var configurationLogoReadResponse = await _apiService.GetAsync<ConfigurationLogoReadResponse>(route);
                // A null response and an exception both give an empty string, so an empty result
                // means no logo was obtained.
                if (configurationLogoReadResponse == null)
                {
                    return string.Empty;
                }

                return configurationLogoReadResponse.ConfigurationLogoBase64;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Exception in CustomerConfigurationService.GetConfigurationLogo()");
                
                return string.Empty;
            }
        }


        public async Task<String> UploadConfigurationLogo(string ImageBytesAsBase64, System.Globalization.CultureInfo culture=null)
        {
            _logger.LogInformation("CustomerConfigurationService.UploadConfigurationLogo start");

            string ret;
            const string route = "customerconfiguration/logo";
            // The culture's Name, such as "en-US", is sent, and with no culture CultureString is
            // null.
            var configurationLogoCreateRequest = new ConfigurationLogoCreateRequest()
            {
                ConfigurationLogoBase64 = ImageBytesAsBase64,
                CultureString=culture?.Name,
            };

            try
            {
                var readResponse = await _apiService.PostAsync<ConfigurationLogoCreateResponse, ConfigurationLogoCreateRequest>(route, configurationLogoCreateRequest);
                // Success is a string on this response and is passed straight back to the caller.
                ret = readResponse.Success;
            }
            catch (Exception ex)
            {
                // On any exception the result is an empty string. Callers should treat empty as
                // failure.
                _logger.LogWarning(ex, "Exception in CustomerConfigurationService.UploadConfigurationLogo");
                ret = string.Empty;
            }

            _logger.LogInformation("CustomerConfigurationService.UploadConfigurationLogo stop");
            return ret;

        }

        public async Task<AdminOptionsReadResponse> GetAdminOptions()
        {
            _logger.LogInformation("CustomerConfigurationService.GetAdminOptions start");
            // Starting with an empty instance means an exception still returns an object. A null
            // from the api call itself replaces it and is returned as null.
            var ret = new AdminOptionsReadResponse();
            const string route = "customerconfiguration/adminoptions";
                
            try
            {
                ret = await _apiService.GetAsync<AdminOptionsReadResponse>(route);
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Exception in CustomerConfigurationService.GetAdminOptions");
            }

            _logger.LogInformation("CustomerConfigurationService.GetAdminOptions stop");
            return ret;
        }

        public async Task<List<string>> GetConfigurationLanguages()
        {
            _logger.LogInformation("CustomerConfigurationService.GetConfigurationClaims start");
            var ret = new List<string>();
            const string route = "customerconfiguration/languages";

            try
            {
                var result = await _apiService.GetAsync<ConfigurationLanguagesReadResponse>(route);
                // A null response and a null Languages list both become an empty list, as does an
                // exception below.
                ret = result?.Languages ?? new List<string>();
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Exception in CustomerConfigurationService.GetAdminOptions");
                ret = new List<string>();
            }

            _logger.LogInformation("CustomerConfigurationService.GetConfigurationClaims stop");
            return ret;
        }

        public async Task<string> UpsertCustomerConfigurationCodes(string customerCode, string configurationCode, string customerName, Jurisdiction jurisdiction, string language)
        {
            _logger.LogInformation("CustomerConfigurationService.UpsertCustomerConfigurationCodes start");
            const string route = "customerconfiguration/upsertcustomerconfigurationcodes";
            string ret;

            try
            {
                var request = new CustomerConfigurationCodesUpsertRequest
                {
                    CustomerCode = customerCode,
                    ConfigurationCode = configurationCode,
                    CustomerName = customerName,
                    Jurisdiction = jurisdiction,
                    Language = language,
                };
                var result = await _apiService.PostAsync<CustomerConfigurationCodesUpsertResponse,CustomerConfigurationCodesUpsertRequest>(route, request);
                // A missing response or Status becomes an empty string.
                ret = result?.Status ?? string.Empty;
            }
            catch (Exception ex)
            {
                // On an exception the returned string is the same text that is logged, so callers
                // see a non-empty status on failure too.
                ret = "Exception in CustomerConfigurationService.UpsertCustomerConfigurationCodes";
                _logger.LogWarning(ex, ret);
            }

            _logger.LogInformation("CustomerConfigurationService.UpsertCustomerConfigurationCodes stop");
            return ret;
        }

    }
}
