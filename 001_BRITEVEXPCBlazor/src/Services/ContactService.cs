/*
 * Reads and replaces the full contacts list through the shared api service, with both methods
 * using the "contacts" route. GetMany fetches a ContactsReadResponse and returns its list. Save
 * wraps the given list in a ContactsUpdateRequest and sends it with a PUT. Both methods log a
 * warning and swallow any exception, so callers get an empty list or false rather than an error.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services
{
    public class ContactService : IContactService
    {
        private readonly ILogger<TenantSettingsService> _logger;
        private readonly IApiService _apiService;
        public ContactService(IApiService apiService, ILogger<TenantSettingsService> logger)
        {
            _apiService = apiService;
            _logger = logger;
        }
        public async Task<List<Contact>> GetMany()
        {
            _logger.LogInformation("TenantSettingsService.Get");
            const string route = "contacts";
            List<Contact> ret;
            try
            {
                // Any exception here lands in the catch and yields an empty list, including one
                // raised while reading ContactList off the response.
                var response = await _apiService.GetAsync<ContactsReadResponse>(route);
                ret = response.ContactList;
            }
            catch (Exception ex)
            {
               _logger.LogWarning(ex, "TenantSettingsService.Get could not get settings");
                ret = new List<Contact>();
            }
            return ret;
        }
        public async Task<bool> Save(List<Contact> contacts)
        {
            _logger.LogInformation("TenantSettingsService.Save");
            const string route = "contacts";
            bool ret;
            try
            {
                var request = new ContactsUpdateRequest
                {
                    Contacts = contacts
                };
                var response = await _apiService.PutAsync<ContactsUpdateResponse,ContactsUpdateRequest>(route, request);
                // The api's own Success flag is returned as the result, and a PUT that throws
                // returns false instead.
                ret = response.Success;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "TenantSettingsService.Save could not save settings");
                return false;
            }
            return ret;
        }
    }
}
