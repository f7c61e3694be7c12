using System.Net.Http;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;

/// <summary>
/// Typed HTTP helper; T is the response type and B is the request body type.
/// All methods throw on a non-success status or a null response body.
/// </summary>
public interface IApiService
{
    Task<T> DeleteAsync<T>(string req, ApiSettings apiSettings = ApiSettings.None);
    Task<T> GetAsync<T>(string req, ApiSettings apiSettings = ApiSettings.None);
    Task<T> PostAsync<T, B>(string req, B body, ApiSettings apiSettings = ApiSettings.None);
    Task<T> PutAsync<T, B>(string req, B body, ApiSettings apiSettings = ApiSettings.None);
}
