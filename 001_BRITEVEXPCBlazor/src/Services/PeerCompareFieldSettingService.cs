/*
 * Reads and saves the peer compare field settings for one security type through the shared api
 * service, on the "peercomparefieldsettings" route. GetMany passes the security type id as a query
 * parameter and returns the response's settings list. Save sends the id and the whole list in the
 * body of a PUT. Both methods log a warning on any exception and return an empty list or false
 * instead.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;


public class PeerCompareFieldSettingService : IPeerCompareFieldSettingService
{
    private readonly ILogger<TenantSettingsService> _logger;
    private readonly IApiService _apiService;
    public PeerCompareFieldSettingService(IApiService apiService, ILogger<TenantSettingsService> logger)
    {
        _apiService = apiService;
        _logger = logger;
    }
    public async Task<List<PeerCompareFieldSetting>> GetMany(int securityTypeId)
    {
        _logger.LogInformation("TenantSettingsService.Get");
        // The id goes in the query string here, so 3 gives
        // "peercomparefieldsettings?securityTypeId=3", while Save carries it in the request body.
        var route = $"peercomparefieldsettings?securityTypeId={securityTypeId}";
        List<PeerCompareFieldSetting> ret;
        try
        {
            var response = await _apiService.GetAsync<PeerCompareFieldSettingsReadResponse>(route);
            ret = response.PeerCompareFieldSettingList;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "TenantSettingsService.Get could not get settings");
            ret = new List<PeerCompareFieldSetting>();
        }
        return ret;
    }
    public async Task<bool> Save(int securityTypeId,List<PeerCompareFieldSetting> peerCompareFieldSettings)
    {
        _logger.LogInformation("TenantSettingsService.Save");
        const string route = "peercomparefieldsettings";
        bool ret;
        try
        {
            var request = new PeerCompareFieldSettingsUpdateRequest
            {
                SecurityTypeId = securityTypeId,
                PeerCompareFieldSettings = peerCompareFieldSettings
            };
            var response = await _apiService.PutAsync<PeerCompareFieldSettingsUpdateResponse,PeerCompareFieldSettingsUpdateRequest>(route, request);
            // The api's Success flag decides the result, and an exception returns false.
            ret = response.Success;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "TenantSettingsService.Save could not save settings");
            return false;
        }
        return ret;
    }
}
