/*
 * Returns a slider image as SVG markup text.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class PeerCompareSliderReadResponse
{
    public string Svg { get; set; }
}
