/*
 * Reads and saves the advisor notes required for a client through the ClientRequiredAdvisorNote
 * endpoint, using GET to read and POST to save via IApiService with default settings. Both
 * operations catch every exception, log a warning and return an empty list, so callers cannot tell
 * a failure from an empty result.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Web;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public class ClientRequiredNoteService(
    IApiService apiService,
    ILogger<ClientRequiredNoteService> logger) : IClientRequiredNoteService
{
    private readonly ILogger<ClientRequiredNoteService> _logger = logger;
    private readonly IApiService _apiService = apiService;

    public async Task<List<ClientRequiredAdvisorNote>> GetRequiredAdvisorNotesForClient()
    {
        try
        {
            _logger.LogInformation("ClientRequiredNoteService.GetRequiredAdvisorNotesForClient");
            // The freshly parsed collection is empty and renders as an empty string, so the
            // request path is just "ClientRequiredAdvisorNote?"; any parameters added to qs would
            // be URL-encoded by its ToString.
            NameValueCollection qs = HttpUtility.ParseQueryString(string.Empty);
            string query = "ClientRequiredAdvisorNote?" + qs.ToString();
            var requiredNotesResponse = await _apiService.GetAsync<ClientRequiredAdvisorNotesReadResponse>(query);
            // IApiService rejects only a null response object, so this list can still be null if
            // the response carries none.
            return requiredNotesResponse.ClientRequiredAdvisorNotes;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ClientRequiredNoteService.GetRequiredAdvisorNotesForClient Error");
            return [];
        }
    }

    public async Task<List<ClientRequiredAdvisorNote>> Save(List<ClientRequiredAdvisorNote> clientRequiredAdvisorNotes)
    {
        try
        {
            _logger.LogInformation("ClientRequiredNoteService.Save");
            NameValueCollection qs = HttpUtility.ParseQueryString(string.Empty);
            string query = "ClientRequiredAdvisorNote?" + qs.ToString();
            var updateRequest = new ClientRequiredAdvisorNotesUpdateRequest 
            { 
                ClientRequiredAdvisorNotes = clientRequiredAdvisorNotes
            };
            
            var apiResponse = await _apiService.PostAsync<ClientRequiredAdvisorNotesUpdateResponse, ClientRequiredAdvisorNotesUpdateRequest>(query, updateRequest);
            // The list from the server's response is returned rather than the input list, so
            // callers get back whatever the server stored.
            return apiResponse.ClientRequiredAdvisorNotes;
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ClientRequiredNoteService.Save Error");
            return [];
        }
    }
}
