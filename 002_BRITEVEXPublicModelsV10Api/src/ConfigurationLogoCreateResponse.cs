namespace BRITEVEX.PublicModels.V1_0.Api;

public class ConfigurationLogoCreateResponse
{
    /// <summary>
    /// Private setter, so only deserialization through non-public setters can fill this.
    /// </summary>
    public string Success { get; private set; }
}
