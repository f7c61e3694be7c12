/*
 * Loads and saves the tenant's editable settings through the "tenantsettings" endpoint, using GET
 * to read and PUT to write. Both methods catch any exception, log a warning and return an empty
 * list or false instead of throwing.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services
{
    public class TenantSettingsService : ITenantSettingsService
    {
        private readonly ILogger<TenantSettingsService> _logger;
        private readonly IApiService _apiService;

        public TenantSettingsService(IApiService apiService, ILogger<TenantSettingsService> logger)
        {
            _apiService = apiService;
            _logger = logger;
        }

        public async Task<List<EditableSetting>> Get()
        {
            _logger.LogInformation("TenantSettingsService.Get");

            var relativeUrl = "tenantsettings";

            try
            {
                // A null response throws while reading EditableSettings, which lands in the catch
                // and yields an empty list. A response whose EditableSettings is null is returned
                // as null.
                var settings = (await _apiService.GetAsync<TenantSettingsReadResponse>(relativeUrl, ApiSettings.None)).EditableSettings;

                return settings;
            }
            catch (Exception e)
            {
                _logger.LogWarning(e, "TenantSettingsService.Get could not get settings");
            }

            return new List<EditableSetting>();
        }

        public async Task<bool> Save(List<EditableSetting> editableSettings)
        {
            _logger.LogInformation("TenantSettingsService.Save");

            var relativeUrl = "tenantsettings";

            try
            {
                var request = new TenantSettingsUpdateRequest { EditableSettings = editableSettings };
                var response = await _apiService.PutAsync<TenantSettingsUpdateResponse, TenantSettingsUpdateRequest>(relativeUrl, request, ApiSettings.None);
                // A null response throws here and is caught, so the method returns false.
                return response.Success;
            }
            catch (Exception e)
            {
                // Failures are logged only as warnings; the caller sees just false.
                _logger.LogWarning(e, "TenantSettingsService.Save could not save settings");
            }

            return false;
        }
    }
}
