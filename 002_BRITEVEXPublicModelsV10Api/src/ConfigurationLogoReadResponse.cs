/*
 * Returns a logo as base64 text. The one-argument constructor copies its parameter into
 * ConfigurationLogoBase64, and the empty constructor leaves it null.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class ConfigurationLogoReadResponse
{
    public ConfigurationLogoReadResponse()
    {
    }

    public ConfigurationLogoReadResponse(string ConfigurationLogo)
    {
        ConfigurationLogoBase64 = ConfigurationLogo;
    }

    public string ConfigurationLogoBase64 { get; set; }
}
