/*
 * Reports the logo result as text in Success rather than as a bool.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class ConfigurationLogoCreateResponse
{
    public string Success { get; set; }
}
