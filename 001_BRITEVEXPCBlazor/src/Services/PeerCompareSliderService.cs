/*
 * Asks the api to render a peer compare slider as SVG from the given labels and values, and hands
 * the SVG to Blazor as markup.
 */
using System;
using System.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;

public class PeerCompareSliderService : IPeerCompareSliderService
{
    private readonly ILogger<PeerCompareSliderService> _logger;
    private readonly IApiService _apiService;
    public PeerCompareSliderService(IApiService apiService, ILogger<PeerCompareSliderService> logger)
    {
        _apiService = apiService;
        _logger = logger;
    }

    public async Task<MarkupString> GetSlider(string Label, string Title, double? Value, string LowLabel, string HighLabel, string MedianLabel, double? LowValue, double? HighValue, double? MedianValue)
    {
        _logger.LogInformation("PeerCompareSliderService.GetSlider");
        // Text values are URL encoded. Invariant formats the doubles with a dot decimal, so 1.5 is
        // sent as "1.5" under any culture. A null double leaves its parameter empty, as in
        // "Value=".
        var route = FormattableString.Invariant($"peercompareslider?Label={HttpUtility.UrlEncode(Label)}&Title={HttpUtility.UrlEncode(Title)}&Value={Value}&LowLabel={HttpUtility.UrlEncode(LowLabel)}&HighLabel={HttpUtility.UrlEncode(HighLabel)}&MedianLabel={HttpUtility.UrlEncode(MedianLabel)}&LowValue={LowValue}&HighValue={HighValue}&MedianValue={MedianValue}");
        var res = await _apiService.GetAsync<PeerCompareSliderReadResponse>(route);
        var svg = res?.Svg ?? string.Empty;

        // MarkupString makes Blazor render the SVG as raw markup rather than escaped text, and a
        // null response renders nothing.
        return (MarkupString)svg;
    }
}
