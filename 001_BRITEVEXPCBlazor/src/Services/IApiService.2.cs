namespace BRITEVEX.PC.Blazor.Services;

/// <summary>
/// Typed HTTP helper; T is the response type and B is the request body type.
/// </summary>
public interface IApiService
{
    /// <summary>
    /// Get, post and put may return null. Callers must handle a missing result.
    /// </summary>
    Task<T?> PostAsync<T, B>(string req, B body, ApiSettings apiSettings = ApiSettings.None);
    Task<T?> GetAsync<T>(string req, ApiSettings apiSettings = ApiSettings.None);
    Task<T?> PutAsync<T, B>(string req, B body, ApiSettings apiSettings = ApiSettings.None);
    /// <summary>
    /// Unlike the other methods, the result is not nullable.
    /// </summary>
    Task<T> DeleteAsync<T>(string req, ApiSettings apiSettings = ApiSettings.None);
}
