using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Security.Claims;

namespace BRITEVEX.PC.Blazor.Components;

    /// <summary>
    /// Used alongside the ClientRequiredAdvisorNoteAdmin control.
    /// </summary>
    public class ClientRequiredAdvisorNoteAdminBase : Shared.ErrorBoundaryBaseComponent
    {
        #region properties and data member declarations and accessors
        /// <summary>AuthenticationState Task per:</summary>
        /// <see cref ="href=https://learn.microsoft.com/en-us/aspnet/core/blazor/security/#access-authentication-state-with-cascadingparameter"/>
        /// <remarks><see cref ="AuthenticationState Task per"/> href=https://learn.microsoft.com/en-us/aspnet/core/blazor/security/#web-api-security-with-azure-ad-b2c"</remarks>
        [CascadingParameter]
        public Task<AuthenticationState>? AuthenticationStateTask { get; set; }

        /// <summary>Gets or sets the logger used to write to the log.
        /// </summary>
        [Inject] private ILogger<ClientRequiredAdvisorNoteAdminBase> Logger { get; set; } = null!;

        // webapi dependencies
        /// <summary>Gets or sets the service for handling the client required notes.</summary>
        [Inject] public IClientRequiredNoteService ClientRequiredNoteService { get; set; } = null!;

        /// <summary>The Processing spinner to use.</summary>
        [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }
        [CascadingParameter] public UserNotificationComponent? UserNotification { get; set; }

        /// <summary>
        /// The control is busy doing work... don't accept input
        /// </summary>
        private bool _Processing = false;

        /// <summary>
        /// Make sure we only do something when the value changes.
        /// </summary>
        public bool Processing
        {
            get
            {
                return _Processing;
            }
            set
            {
                // The early return keeps the spinner from being toggled again for the same state.
                if (_Processing == value)
                {
                    return;
                }
                _Processing = value;
                ProcessingModal?.UpdateState(value);
            }
        }
        #endregion

        #region Initialize and Events
        /// <inheritdoc/>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loading waits for the first render so that the cascaded ProcessingModal is available
            // to show the spinner.
            if (firstRender)
            {
                await RefreshData();
                // RefreshData changes the list outside a UI event, so a re-render has to be
                // requested by hand.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Refresh data and update UI.
        /// </summary>
        public async Task RefreshData()
        {
            Processing = true;
            try
            {
                // On failure the previous list is kept and the error is only logged, so the user
                // sees stale data with no message.
                ClientRequiredAdvisorNotes = await ClientRequiredNoteService.GetRequiredAdvisorNotesForClient();
            }
            catch (Exception e)
            {
                Logger?.LogWarning(e,
                    "ClientRequiredAdvisorNoteAdminBase.RefreshData failed to refresh {property}.",
                    nameof(ClientRequiredAdvisorNotes));
            }
            // This is not in a finally block, but the catch takes every exception, so the flag is
            // always cleared.
            Processing = false;
        }

        /// <summary>
        /// Delete the user requirement from the list of them for a client
        /// </summary>
        /// <param name="clientRequiredAdvisorNote">The user requirement to delete</param>
        public void DeleteClientRequiredAdvisorNote(ClientRequiredAdvisorNote clientRequiredAdvisorNote)
        {
            // Only the local list changes; nothing is persisted until
            // SaveClientRequiredAdvisorNotes runs.
            ClientRequiredAdvisorNotes.Remove(clientRequiredAdvisorNote);
        }

        /// <summary>
        /// Add a user requirement to the list of them for a client
        /// </summary>
        public void AddClientRequiredAdvisorNote()
        {
            // The new note is blank and exists only locally until it is saved.
            ClientRequiredAdvisorNotes.Add(new ClientRequiredAdvisorNote());
        }

        /// <summary>
        /// Handle button clicked event of main service buttons.
        /// </summary>
        /// <param name="eventArgs"><see cref="MouseEventArgs"/>.</param>
        public async Task SaveClientRequiredAdvisorNotes(MouseEventArgs eventArgs)
        {
            Processing = true;
            List<ClientRequiredAdvisorNote> stored = [];
            try
            {
                // The whole list is sent at once, which covers adds, edits and deletes together.
                stored = await ClientRequiredNoteService.Save(ClientRequiredAdvisorNotes);
            }
            catch (Exception e)
            {
                Logger?.LogWarning(e,
                    "ClientRequiredAdvisorNoteAdminBase.SaveClientRequiredAdvisorNotes failed to save.");
            }
            // The service answers an empty list when the save failed: notes that came back empty
            // stay on screen as edited, with a notice. Only a saved list is reloaded.
            if (stored.Count == 0 && ClientRequiredAdvisorNotes.Count > 0)
            {
                UserNotification?.Notify(UserNotificationType.Error);
                Processing = false;
                return;
            }
            await RefreshData();
            // RefreshData has already cleared the flag, so this assignment takes the early return.
            Processing = false;
            StateHasChanged();
        }
        #endregion
        #region properties

        /// <summary>
        /// The list of ClientRequiredAdvisorNote objects we are dealing with.
        /// </summary>
        public List<ClientRequiredAdvisorNote> ClientRequiredAdvisorNotes { get; set; } = new();
        #endregion
    }
