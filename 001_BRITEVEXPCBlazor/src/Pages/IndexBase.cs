using Blazored.Typeahead;
using BRITEVEX.PC.Blazor.Abstractions.Interfaces;
using BRITEVEX.PC.Blazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;

namespace BRITEVEX.PC.Blazor.Pages
{
    public class IndexBase : PageBase
    {
        /// <summary>
        /// Each IndexBase instance keeps its own flag, so a second page does not see the state left
        /// by the first.
        /// </summary>
        private bool _Processing;

        [Inject]
        private ILogger<Index> _logger { get; set; }

        [CascadingParameter]
        public ProcessingModalComponent ProcessingModal { get; set; }

        [CascadingParameter]
        public UserNotificationComponent UserNotification { get; set; }

        public bool Processing 
        {
            get => _Processing;
            set 
            {
                // Skipping unchanged values avoids redundant modal updates.
                if(_Processing == value) return;
                _Processing = value;
                ProcessingModal?.UpdateState(value);
            }
        }
    }
}
