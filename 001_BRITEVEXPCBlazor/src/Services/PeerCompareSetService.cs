/*
 * Fetches the peer compare set for one security id from the "PeerCompareSets" route and returns it
 * from the read response.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;

public class PeerCompareSetService : IPeerCompareSetService
{
    private readonly ILogger<PeerCompareSetService> _logger;
    private readonly IApiService _apiService;
    public PeerCompareSetService(IApiService apiService, ILogger<PeerCompareSetService> logger)
    {
        _apiService = apiService;
        _logger = logger;
    }
    public async Task<PeerCompareSet> Get(int securityId)
    {
        _logger.LogInformation("PeerCompareSetService.Get");
        var route = $"PeerCompareSets?securityId={securityId}";
        // No exception is caught here, so api failures reach the caller. A null response also
        // reaches the caller as an exception when PeerCompareSet is read.
        var res = await _apiService.GetAsync<PeerCompareSetReadResponse>(route);

        return res.PeerCompareSet;
    }
}
