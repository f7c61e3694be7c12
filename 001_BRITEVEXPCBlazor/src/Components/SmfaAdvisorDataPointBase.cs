using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components
{
    /// <summary>
    /// One available data point in the advisor's dialog, checked when the advisor picked it.
    /// </summary>
    public class SmfaAdvisorSelectableDataPoint
    {
        public bool Selected { get; set; }
        public AvailableDataPoint AvailableDataPoint { get; set; }
    }

    /// <summary>
    /// Base for the advisor's SMFA data point dialog: loads the available and chosen points for a
    /// security type, lets the advisor tick them, saves them and tells the page they changed.
    /// </summary>
    public class SmfaAdvisorDataPointBase : ErrorBoundaryBaseComponent
    {
        [Inject]
        public ISmfaAdvisorDataPointService SmfaAdvisorDataPointService { get; set; }

        [CascadingParameter]
        public Task<AuthenticationState> AuthenticationStateTask { get; set; }

        /// <summary>
        /// Raised after the advisor's choice was saved.
        /// </summary>
        [Parameter]
        public EventCallback NotifySmfaDataPointsChanged { get; set; }

        protected bool Visible { get; set; }

        protected bool Processing { get; set; }

        protected bool Dirty { get; set; }

        protected string StatusClass { get; set; } = string.Empty;

        protected string StatusText { get; set; } = string.Empty;

        protected SearchValues SelectedSecurityType { get; set; }

        protected IEnumerable<SmfaAdvisorSelectableDataPoint> SmfaAdvisorSelectableDataPoints { get; set; } = new List<SmfaAdvisorSelectableDataPoint>();

        private string _advisorEmail = string.Empty;

        /// <summary>
        /// Opens the dialog for the security type and loads the advisor's data points.
        /// </summary>
        public async Task EditDataPoints(SearchValues securityType)
        {
            SelectedSecurityType = securityType;
            SmfaAdvisorSelectableDataPoints = new List<SmfaAdvisorSelectableDataPoint>();
            Dirty = false;
            StatusClass = string.Empty;
            StatusText = string.Empty;
            Visible = true;
            Processing = true;
            StateHasChanged();

            // The same advisor the page sends to the search set: the act_as_email claim, or none.
            var authState = await AuthenticationStateTask;
            _advisorEmail = authState.User.Claims.FirstOrDefault(c => c.Type == "act_as_email")?.Value ?? string.Empty;

            var response = await SmfaAdvisorDataPointService.ReadMany(securityType.IdMatch, _advisorEmail);
            var selected = response.SelectedDataPoints ?? new List<string>();
            SmfaAdvisorSelectableDataPoints = (response.AvailableDataPoints ?? new List<AvailableDataPoint>())
                .Select(dp => new SmfaAdvisorSelectableDataPoint { Selected = selected.Contains(dp.DataPointName), AvailableDataPoint = dp })
                .ToList();
            Processing = false;
            StateHasChanged();
        }

        protected void CloseModal()
        {
            Visible = false;
        }

        protected Task CheckboxClicked(SmfaAdvisorSelectableDataPoint item)
        {
            item.Selected = !item.Selected;
            Dirty = true;
            StatusText = string.Empty;
            return Task.CompletedTask;
        }

        protected async Task SaveSmfaAdvisorDataPoints(MouseEventArgs args)
        {
            Processing = true;
            var names = SmfaAdvisorSelectableDataPoints.Where(dp => dp.Selected).Select(dp => dp.AvailableDataPoint.DataPointName).ToList();
            var success = await SmfaAdvisorDataPointService.UpdateMany(SelectedSecurityType.IdMatch, _advisorEmail, names);
            Processing = false;
            if (success)
            {
                Dirty = false;
                Visible = false;
                await NotifySmfaDataPointsChanged.InvokeAsync();
            }
            else
            {
                StatusClass = "text-danger";
                StatusText = Loc["UN_Message_Error"];
            }
        }
    }
}
