/*
 * Page logic for the completion screen. On initialization it reads the eventtype query parameter
 * and, when the value parses as an EventType, loads the localized text under "Done.Text.{value}".
 * A missing or unparsable value is logged as a warning. Done navigates to the configured Homeurl,
 * or "/" when it is not set, and StartNew navigates to the app root.
 */
using Blazored.Typeahead;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Components;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using System.ComponentModel.DataAnnotations;

namespace BRITEVEX.PC.Blazor.Pages
{
    public class DoneBase : PageBase
    {
        [Inject]
        public NavigationManager NavigationManager { get; set; }

        [Inject]
        private ILogger<Index> _logger { get; set; }

        [Inject]
        private IConfiguration Configuration { get; set; }

        /// <summary>
        /// Stays empty unless a parsable eventtype arrives, so the page then shows no event text.
        /// </summary>
        protected string EventText { get; set; } = string.Empty;

        protected override void OnInitialized()
        {
            var query = QueryHelpers.ParseQuery(NavigationManager.ToAbsoluteUri(NavigationManager.Uri).Query);
            if (query.TryGetValue("eventtype", out var eventTypeAsString) && !string.IsNullOrWhiteSpace(eventTypeAsString))
            {
                // Enum.TryParse also accepts any integer string, such as "7", so that lookup key
                // would be "Done.Text.7".
                if (Enum.TryParse(eventTypeAsString, out EventType eventType))
                {
                    // The key is built from the raw query text, not from eventType, so its casing
                    // and spelling follow the URL.
                    EventText = Loc[$"Done.Text.{eventTypeAsString}"];
                }
                else
                {
                    _logger.LogWarning("Done page note passed an invalid eventType of: {eventTypeAsString}", eventTypeAsString);
                }
            }
            else
            {
                _logger.LogWarning("Done page not passed an eventType");
            }
        }

        protected void Done()
        {
            var homeurl = Configuration.GetValue<string>("Homeurl") ?? "/";
            NavigationManager.NavigateTo(homeurl, false);
        }

        protected void StartNew()
        {
            // An empty relative URI resolves to the app's base address.
            NavigationManager.NavigateTo("", false);
        }
    }
}
