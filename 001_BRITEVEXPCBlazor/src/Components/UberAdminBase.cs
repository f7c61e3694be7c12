/*
 * Backs a form that creates or updates a customer's configuration codes. Five input properties
 * each clear the status message when set. Submit passes them to ICustomerConfigurationService and
 * shows the string it returns, or a localized error if the call throws. Cancel clears both the
 * inputs and the message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Components
{
    public class UberAdminBase : ErrorBoundaryBaseComponent
    {
        #region Attributes/Properties

        [CascadingParameter]
        public Task<AuthenticationState>? AuthenticationStateTask { get; set; }

        [Inject]
        private IAuthorizationService AuthorizationService { get; set; } = null!;

        [Inject]
        private ILogger<UberAdminBase> Logger { get; set; } = null!;

        [Inject]
        private ICustomerConfigurationService CustomerConfigurationService { get; set; } = null!;

        // web form inputs
        private string _CustomerCode = string.Empty;
        /// <summary>
        /// Every input setter clears the status, so editing any field removes the previous submit's
        /// result.
        /// </summary>
        public string CustomerCode
        {
            get => _CustomerCode;
            set
            {
                _CustomerCode = value;
                ClearMessage();
            }
        }

        private string _ConfigurationCode = string.Empty;
        public string ConfigurationCode
        {
            get => _ConfigurationCode;
            set
            {
                _ConfigurationCode = value;
                ClearMessage();
            }
        }

        private string _CustomerName = string.Empty;
        public string CustomerName
        {
            get => _CustomerName;
            set
            {
                _CustomerName = value;
                ClearMessage();
            }
        }

        private Jurisdiction _Jurisdiction;
        public Jurisdiction Jurisdiction
        {
            get => _Jurisdiction;
            set
            {
                _Jurisdiction = value;
                ClearMessage();
            }
        }

        private string _Language = string.Empty;
        public string Language
        {
            get => _Language;
            set
            {
                _Language = value;
                ClearMessage();
            }
        }

        /// <summary>
        /// A plain flag with no side effects. Unlike the tenant settings form, it drives no modal.
        /// </summary>
        public bool Processing { get; set; } = false;
        public string StatusMessage { get; set; } = string.Empty;
        #endregion

        #region Blazor Component Methods

        public void ClearMessage()
        {
            StatusMessage = String.Empty;
        }

        /// <summary>
        /// Writes the backing fields directly, bypassing the setters. This keeps the status message
        /// that Submit just set from being wiped.
        /// </summary>
        public void ClearInputs()
        {
            _CustomerCode = string.Empty;
            _ConfigurationCode = string.Empty;
            _CustomerName = string.Empty;
            // Resets to the enum's default value.
            _Jurisdiction = default;
            _Language = string.Empty;

            StateHasChanged();
        }

        public async Task Submit()
        {
            Processing = true;
            StatusMessage = "Processing request.";
            try
            {
                var result = await CustomerConfigurationService.UpsertCustomerConfigurationCodes(CustomerCode, ConfigurationCode, CustomerName, Jurisdiction, Language);
                // The service's returned string is shown exactly as received.
                StatusMessage = result;
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "CustomerConfigurationService.UpsertCustomerConfigurationCodes failed.");
                // The failure is shown, and the inputs are kept so they can be submitted again.
                StatusMessage = Loc["UN_Message_Error"];
                Processing = false;
                return;
            }
            Processing = false;
            // Inputs are cleared after a submit that reached the service.
            ClearInputs();
        }

        /// <summary>
        /// ClearMessage is called separately because ClearInputs skips the setters that would
        /// otherwise clear the message.
        /// </summary>
        public void Cancel()
        {
            ClearInputs();
            ClearMessage();
        }

        #endregion
    }
}
