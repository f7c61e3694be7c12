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
    /// Used alongside the ContactAdmin control.
    /// </summary>
    public class ContactAdminBase : Shared.ErrorBoundaryBaseComponent
    {
        #region properties and data member declarations and accessors
        /// <summary>AuthenticationState Task per:</summary>
        /// <see cref ="href=https://learn.microsoft.com/en-us/aspnet/core/blazor/security/#access-authentication-state-with-cascadingparameter"/>
        /// <remarks><see cref ="AuthenticationState Task per"/> href=https://learn.microsoft.com/en-us/aspnet/core/blazor/security/#web-api-security-with-azure-ad-b2c"</remarks>
        [CascadingParameter]
        public Task<AuthenticationState>? AuthenticationStateTask { get; set; }

        [Inject] private IAuthorizationService AuthorizationService { get; set; } = null!;

        /// <summary>Gets or sets the logger used to write to the log.
        /// </summary>
        [Inject] private ILogger<ContactAdminBase> Logger { get; set; } = null!;

        // webapi dependencies
        /// <summary>Gets or sets the service for handling the contacts.</summary>
        [Inject] public IContactService ContactService { get; set; } = null!;

        /// <summary>The Processing spinner to use.</summary>
        [CascadingParameter] public ProcessingModalComponent? ProcessingModal { get; set; }
        [CascadingParameter] public UserNotificationComponent? UserNotification { get; set; }

        /// <summary>
        /// Set once during initialization from the admin policy check.
        /// </summary>
        public bool IsDalbezaAdmin { get; set; } = false;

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
        /// <summary>
        /// Determine whether the current user satisfies the admin policy.
        /// </summary>
        /// <returns></returns>
        protected override async Task OnInitializedAsync()
        {
            // Needs the cascading authentication state; if none is cascaded, this throws.
            var user = (await AuthenticationStateTask!).User;
            var isDalbezaAdmin = await AuthorizationService.AuthorizeAsync(user, "DalbezaAdminPolicy");
            IsDalbezaAdmin = isDalbezaAdmin.Succeeded;
        }

        /// <inheritdoc/>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loading waits for the first render so that the cascaded ProcessingModal is available
            // to show the spinner.
            if (firstRender)
            {
                await RefreshData();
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
                Contacts = await ContactService.GetMany();
            }
            catch (Exception e)
            {
                Logger?.LogWarning(e,
                    "ContactAdminBase.RefreshData failed to refresh {property}.",
                    nameof(Contacts));
            }
            Processing = false;
        }

        /// <summary>
        /// Force consistency in the options that were chosen.
        /// - Can't CC if not to
        /// </summary>
        /// <param name="contact">the Contact being edited/added.</param>
        /// <param name="property">The name of the property that changed.</param>
        public void Consistency(Contact contact, string property)
        {
            // Keeps the rule that CC implies To, per environment: clearing To clears CC and
            // setting CC sets To. The Live and Test pairs are handled separately.
            switch (property)
            {
                case nameof(contact.ToLive):
                    if (contact.ToLive == false)
                    {
                        contact.CcLive = false;
                    }
                    break;
                case nameof(contact.CcLive):
                    if (contact.CcLive)
                    {
                        contact.ToLive = true;
                    }
                    break;

                case nameof(contact.ToTest):
                    if (contact.ToTest == false)
                    {
                        contact.CcTest = false;
                    }
                    break;
                case nameof(contact.CcTest):
                    if (contact.CcTest)
                    {
                        contact.ToTest = true;
                    }
                    break;

                // An unrecognized property name is logged and the contact is left unchanged.
                default:
                    Logger?.LogWarning("ContactAdminBase.Consistency unexpected property value: {property}",
                        property);
                    break;
            }
        }
        /// <summary>
        /// Delete the contact from the list of them for a client
        /// </summary>
        /// <param name="contact">The contact to delete</param>
        public void DeleteContact(Contact contact)
        {
            // Only the local list changes; nothing is persisted until SaveContacts runs.
            Contacts.Remove(contact);
        }

        /// <summary>
        /// Add a contact to the list of them for a client
        /// </summary>
        public void AddContact()
        {
            // The new contact has default values and exists only locally until it is saved.
            var c = new Contact();
            Contacts.Add(c);
        }

        /// <summary>
        /// Handle button clicked event of main service buttons.
        /// </summary>
        /// <param name="eventArgs"><see cref="MouseEventArgs"/>.</param>
        public async Task SaveContacts(MouseEventArgs eventArgs)
        {
            Processing = true;
            var saved = false;
            try
            {
                // The whole list is sent at once, which covers adds, edits and deletes together.
                saved = await ContactService.Save(Contacts);
            }
            catch (Exception e)
            {
                Logger?.LogWarning(e,
                    "ContactAdminBase.SaveContacts failed to save.");
            }
            // A failed save keeps the user's edits on screen and says so; only a saved list is
            // reloaded.
            if (!saved)
            {
                UserNotification?.Notify(UserNotificationType.Error);
                Processing = false;
                return;
            }
            await RefreshData();
            Processing = false;
            StateHasChanged();
        }
        #endregion
        #region properties

        /// <summary>
        /// The list of Contact objects we are dealing with.
        /// </summary>
        public List<Contact> Contacts { get; set; } = new();
        #endregion
    }
