/*
 * Reads all peer compare client security groups from the api and saves one group at a time, both
 * on the "peercompareclientsecuritygroup" route. GetMany returns the list from the read response,
 * or an empty list when the response is null or the call throws. Save wraps the group in an update
 * request and sends it with a PUT. It reports success by whether a group came back. Exceptions are
 * logged as errors with only their message and are never rethrown.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;

#pragma warning disable 1591
public class PeerCompareClientSecurityGroupService : IPeerCompareClientSecurityGroupService
{
    private readonly ILogger<TenantSettingsService> _logger;
    private readonly IApiService _apiService;
    public PeerCompareClientSecurityGroupService(IApiService apiService, ILogger<TenantSettingsService> logger)
    {
        _apiService = apiService;
        _logger = logger;
    }

    public async Task<List<PeerCompareClientSecurityGroup>> GetMany()
    {
        _logger.LogInformation("PeerCompareClientSecurityGroupService.GetMany");
        var route = $"peercompareclientsecuritygroup";
        // Starts empty so that a null response or an exception returns an empty list rather than
        // null.
        var ret = new List<PeerCompareClientSecurityGroup>();
        try
        {
            var response = await _apiService.GetAsync<ReadResponsePeerCompareClientSecurityGroup>(route);
            if (response != null)
            {
                // The list is taken exactly as the response holds it, and only a null response
                // keeps the empty default.
                ret = response.PeerCompareClientSecurityGroupList;
            }
        }
        catch (Exception ex) { _logger.LogError("PeerCompareClientSecurityGroupService.GetMany could not get values. Error: {0}", ex.Message); }
        return ret;
    }

    public async Task<bool> Save(PeerCompareClientSecurityGroup peerCompareClientSecurityGroup)
    {
        _logger.LogInformation("PeerCompareClientSecurityGroupService.Save");
        var route = $"peercompareclientsecuritygroup";
        // Starts true and is cleared on a response without the group or an exception.
        var ret = true;
        try
        {
            var request = new UpdateRequestPeerCompareClientSecurityGroup()
            {
                PeerCompareClientSecurityGroup= peerCompareClientSecurityGroup
            };

            var response = await _apiService.PutAsync<UpdateResponsePeerCompareClientSecurityGroup, UpdateRequestPeerCompareClientSecurityGroup>(route, request);
            // The api answers with the stored group, a fresh copy of the one sent; none back means
            // it was not saved.
            if (response?.PeerCompareClientSecurityGroup == null)
            {
                ret = false;
            }
            
        }
        catch (Exception ex) 
        { 
            _logger.LogError("PeerCompareClientSecurityGroupService.Save could not save values. Error: {0}", ex.Message);
            ret = false;
        }
        return ret;
    }
}
#pragma warning restore 1591
