/*
 * Sends JSON requests to an HTTP API and turns each response body into a typed result. Each public
 * method picks one of two clients by the ApiSettings flags. It then sets that client's default
 * Accept-Language header from a localized resource, sends the request, and deserializes the
 * response stream with web-style JSON options. A non-success status, or a body that deserializes
 * to null, raises an exception. Every exception is logged as a warning and rethrown to the caller.
 * The language header lives in the client's defaults, so it carries over to later requests on the
 * same client instance.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using System;
using System.Net.Http;
using System.Net.Mime;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;

public class ApiService(
    HttpClient httpClient,
    IHttpClientFactory httpClientFactory,
    IStringLocalizer<Resources> loc,
    ILogger<ApiService> logger) : IApiService
{
    private readonly ILogger<ApiService> _logger = logger;
    private readonly IStringLocalizer<Resources> _loc = loc;
    private readonly HttpClient _httpClient = httpClient;
    /// <summary>
    /// Created once per ApiService instance from the named registration "ApiLongRunning"; whatever
    /// that registration configures applies to every call flagged LongRunning.
    /// </summary>
    private readonly HttpClient _httpClientLongRunning = httpClientFactory.CreateClient("ApiLongRunning");

    /// <summary>
    /// ApiSettings is tested as a flags value: LongRunning in any combination selects the
    /// long-running client, and anything else uses the injected client.
    /// </summary>
    private HttpClient HttpForSettings(ApiSettings apiSettings) =>
        apiSettings.HasFlag(ApiSettings.LongRunning) ? _httpClientLongRunning : _httpClient;

    /// <summary>
    /// Web defaults give camelCase names and case-insensitive property matching on read; the same
    /// options are used for request bodies and responses.
    /// </summary>
    private readonly JsonSerializerOptions _jsonSerializerOptions = new(JsonSerializerDefaults.Web);

    public async Task<T> PostAsync<T, B>(string req, B body, ApiSettings apiSettings = ApiSettings.None)
    {
        try
        {
            // The body is serialized up front with the shared options; a null body becomes the
            // JSON literal null.
            HttpContent content = new StringContent(JsonSerializer.Serialize(body, _jsonSerializerOptions), Encoding.UTF8, MediaTypeNames.Application.Json);
            var client = HttpForSettings(apiSettings);
            // Runs before sending because the header is taken from the client's defaults when the
            // request goes out.
            SetLanguage(client);
            var response = await client.PostAsync(req, content);

            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning("ApiService.PostAsync received a non success status code: {@StatusCode}", response.StatusCode);
                // Only the status is logged; the exception thrown here carries no message, and the
                // catch below logs it again before rethrowing.
                throw new Exception();
            }

            var content2 = await response.Content.ReadAsStreamAsync();
            // A JSON null body yields null for reference or nullable types and is rejected just
            // below; for non-nullable value types the null check never fires.
            var content3 = await JsonSerializer.DeserializeAsync<T>(content2, _jsonSerializerOptions);
            if (content3 == null)
            {
                throw new Exception();
            }
            return content3;
        }
        catch (Exception ex)
        {
            _logger.LogWarning("ApiService.PostAsync exception " + ex.Message);
            // throw; keeps the original stack trace, so the caller receives the same exception and
            // must handle it.
            throw;
        }
    }

    public async Task<T> GetAsync<T>(string req, ApiSettings apiSettings = ApiSettings.None)
    {
        try
        {
            var client = HttpForSettings(apiSettings);
            SetLanguage(client);
            var response = await client.GetAsync(req);

            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning("ApiService.GetAsync received a non success status code: {@StatusCode}", response.StatusCode);
                throw new Exception();
            }

            var content2 = await response.Content.ReadAsStreamAsync();
            var content3 = await JsonSerializer.DeserializeAsync<T>(content2, _jsonSerializerOptions);
            if (content3 == null)
            {
                throw new Exception();
            }
            return content3;
        }
        catch (Exception ex)
        {
            _logger.LogWarning($"ApiService.GetAsync exception " + ex.Message);
            throw;
        }
    }

    public async Task<T> PutAsync<T, B>(string req, B body, ApiSettings apiSettings = ApiSettings.None)
    {
        try
        {
            HttpContent content = new StringContent(JsonSerializer.Serialize(body, _jsonSerializerOptions), Encoding.UTF8, MediaTypeNames.Application.Json);
            var client = HttpForSettings(apiSettings);
            SetLanguage(client);
            var response = await client.PutAsync(req, content);

            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning("ApiService.PostAsync received a non success status code: {@StatusCode}", response.StatusCode);
                throw new Exception();
            }

            var content2 = await response.Content.ReadAsStreamAsync();
            var content3 = await JsonSerializer.DeserializeAsync<T>(content2, _jsonSerializerOptions);
            if (content3 == null)
            {
                throw new Exception();
            }
            return content3;
        }
        catch (Exception ex)
        {
            _logger.LogWarning("ApiService.PostAsync exception " + ex.Message);
            throw;
        }
    }

    public async Task<T> DeleteAsync<T>(string req, ApiSettings apiSettings = ApiSettings.None)
    {
        try
        {
            var client = HttpForSettings(apiSettings);
            SetLanguage(client);
            // The response of a delete is still deserialized into T, so the endpoint has to return
            // a JSON body.
            var response = await client.DeleteAsync(req);

            if (!response.IsSuccessStatusCode)
            {
                _logger.LogWarning("ApiService.GetAsync received a non success status code: {@StatusCode}", response.StatusCode);
                throw new Exception();
            }

            var content2 = await response.Content.ReadAsStreamAsync();
            var content3 = await JsonSerializer.DeserializeAsync<T>(content2, _jsonSerializerOptions);
            if(content3 == null)
            {
                throw new Exception();
            }
            return content3;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ApiService.GetAsync exception");
            throw;
        }
    }

    /// <summary>
    /// Reconciles the client's Accept-Language default with the localized CP_API_RequestLangCode
    /// value. A blank value removes any existing header. A non-blank value replaces the header only
    /// when it differs from the current text. Example: header "en" with resource "de" is removed
    /// and "de" is added; header "de" with resource "de" is left alone, so no second entry is
    /// appended.
    /// </summary>
    private void SetLanguage(HttpClient httpClient)
    {
        var desiredLanguage = _loc["CP_API_RequestLangCode"].Value;
        _logger.LogInformation("Try to set AcceptLanguage to {desiredLanguage}", desiredLanguage);

        // ToString joins all Accept-Language entries into one string, so the comparison below is
        // made against that combined text.
        var acceptLanguage = httpClient.DefaultRequestHeaders.AcceptLanguage.ToString();
        _logger.LogInformation("AcceptLanguage is set to {acceptLanguage}", acceptLanguage);

        var applyDefaultLanguage = string.IsNullOrWhiteSpace(desiredLanguage);
        if (applyDefaultLanguage)
        {
            var defaultLanguageSet = string.IsNullOrWhiteSpace(acceptLanguage);
            if (!defaultLanguageSet)
            {
                httpClient.DefaultRequestHeaders.Remove("Accept-Language");
            }
        }
        else
        {
            var differentLanguage = desiredLanguage != acceptLanguage;
            if (differentLanguage)
            {
                httpClient.DefaultRequestHeaders.Remove("Accept-Language");
                // Add checks the value against header syntax and throws FormatException if it does
                // not parse; that exception surfaces in the calling method's catch, where it is
                // logged and rethrown.
                httpClient.DefaultRequestHeaders.Add("Accept-Language", desiredLanguage);
            }
        }
        acceptLanguage = httpClient.DefaultRequestHeaders.AcceptLanguage.ToString();
        _logger.LogInformation("AcceptLanguage has been set to {acceptLanguage}", acceptLanguage);
    }
}
