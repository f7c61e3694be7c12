/*
 * Declares customer configuration operations: getting and uploading a configuration logo, reading
 * admin options and configuration languages, and upserting customer and configuration codes with a
 * jurisdiction and language.
 */
using BRITEVEX.PublicModels.V1_0.Api;
using System.Globalization;

namespace BRITEVEX.PC.Blazor.Services;

public interface ICustomerConfigurationService
{
    Task<string> GetConfigurationLogo(string customercode = null, string configurationcode = null, string culture = null);
    /// <summary>
    /// The image arrives as a Base64 string, and the culture is optional, defaulting to null.
    /// </summary>
    Task<string> UploadConfigurationLogo(string ImageBytesAsBase64, CultureInfo culture = null);
    Task<AdminOptionsReadResponse> GetAdminOptions();
    Task<List<string>> GetConfigurationLanguages();
    Task<string> UpsertCustomerConfigurationCodes(string customerCode, string configurationCode, string customerName, Jurisdiction jurisdiction, string language);
}
