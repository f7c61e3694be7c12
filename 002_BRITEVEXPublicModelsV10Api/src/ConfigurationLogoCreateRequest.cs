/*
 * Sends a logo as base64 text, together with a culture string.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class ConfigurationLogoCreateRequest
{
    public string ConfigurationLogoBase64 { get; set; }
    public string CultureString { get; set; }
}
