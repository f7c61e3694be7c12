/*
 * Backs a tenant settings editor. On init it checks the DalbezaAdminPolicy authorization policy.
 * After the first render it loads settings from ITenantSettingsService and converts each one into
 * an EditableSettingModel with separate bool, int and string fields. On save, those typed fields
 * are turned back into EditedValue strings and the whole list goes to the service. The Processing
 * flag drives the cascaded ProcessingModal, and UserNotification reports failed saves.
 */
#region using provided by export using

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

#nullable enable

using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

#endregion

namespace BRITEVEX.PC.Blazor.Components
{
    public class TenantSettingsAdminBase : ErrorBoundaryBaseComponent
    {
        #region Attributes/Properties

        [CascadingParameter]
        public Task<AuthenticationState>? AuthenticationStateTask { get; set; }

        [Inject]
        private IAuthorizationService AuthorizationService { get; set; } = null!;

        [Inject]
        private ILogger<TenantSettingsAdminBase> Logger { get; set; } = null!;

        [Inject]
        public ITenantSettingsService TenantSettingsService { get; set; } = null!;

        [CascadingParameter]
        public ProcessingModalComponent? ProcessingModal { get; set; }

        [CascadingParameter]
        public UserNotificationComponent? UserNotification { get; set; }

        // processing wrapper functions to trigger ProcessingModal state change
        private bool _Processing = false;
        /// <summary>
        /// The setter ignores repeated values, so the modal's UpdateState runs only on a real
        /// change. Without a modal, only the flag changes.
        /// </summary>
        public bool Processing
        {
            get => _Processing;
            set
            {
                if (_Processing == value)
                {
                    return;
                }
                _Processing = value;
                ProcessingModal?.UpdateState(value);
            }
        }
        public List<EditableSettingModel> EditableSettings { get; set; } = new();
        public bool IsDalbezaAdmin { get; set; } = false;
        public bool ShowTech { get; set; }

        #endregion

        #region Blazor Component Methods

        protected override async Task OnInitializedAsync()
        {
            // Assumes a cascading authentication state is supplied, since the task is awaited
            // without a null check.
            var result = await AuthorizationService.AuthorizeAsync((await AuthenticationStateTask!).User, "DalbezaAdminPolicy");
            IsDalbezaAdmin = result.Succeeded;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loads only on the first render. The explicit StateHasChanged is needed because
            // finishing OnAfterRenderAsync does not re-render by itself.
            if (firstRender)
            {
                await RefreshData();
                StateHasChanged();
            }
        }

        #endregion

        #region Methods

        public async Task RefreshData()
        {
            Processing = true;
            try
            {
                List<EditableSetting> settings = await TenantSettingsService.Get();
                // The effective value is EditedValue, or DefaultValue when nothing is edited.
                // boolValue is true only for a Boolean setting whose effective value is "true" in
                // any case. intValue is 0 when the setting is not Int32 or does not parse, so
                // "abc" gives 0. A hidden edited setting shows an empty string rather than its
                // value.
                EditableSettings = settings
                    .Select(es => new EditableSettingModel()
                    {
                        editableSetting = es,
                        useDefault = es.EditedValue is null,
                        boolValue = (es.SettingValueType == "Boolean" && (es.EditedValue ?? es.DefaultValue).ToLower() == "true") ? true : false,
                        intValue = (es.SettingValueType == "Int32" && MyParse(es.EditedValue ?? es.DefaultValue, out var i)) ? i : 0,
                        strValue = es.EditedValue is null ? es.DefaultValue : (es.HideSettingValue ? String.Empty : es.EditedValue)
                    }).ToList();
            }
            catch (Exception ex)
            {
                // On failure, EditableSettings keeps its previous list, and Processing is still
                // reset below.
                Logger.LogWarning(ex, "TenantSettingsAdminBase.RefreshData failed to refresh TenantSettings.");
            }
            Processing = false;
        }

        public bool MyParse(string s, out int i)
        {
            return Int32.TryParse(s, out i);
        }

        public async void SaveTenantSettings(MouseEventArgs eventArgs)
        {
            Processing = true;
            var saved = false;
            try
            {
                // bool.ToString writes "True" or "False". The load path lower-cases that before
                // comparing, so a saved value reads back correctly.
                foreach (var setting in EditableSettings)
                {
                    if (setting.useDefault)
                    {
                        setting.editableSetting.EditedValue = null;
                    }
                    else if (setting.editableSetting.SettingValueType == "Boolean")
                    {
                        setting.editableSetting.EditedValue = setting.boolValue.ToString();
                    }
                    else if (setting.editableSetting.SettingValueType == "Int32")
                    {
                        setting.editableSetting.EditedValue = setting.intValue.ToString();
                    }
                    else if (!setting.editableSetting.HideSettingValue || !String.IsNullOrWhiteSpace(setting.strValue)) // special case where we do not update hidden settings
                    {
                        setting.editableSetting.EditedValue = setting.strValue;
                    }
                }
                // The full list is sent, including settings the user did not touch.
                saved = await TenantSettingsService.Save(EditableSettings.Select(es => es.editableSetting).ToList());
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex, "TenantSettingsAdminBase.SaveTenantSettings failed to save.");
            }
            // A failed save keeps the user's edits on screen and says so. A saved form reloads, so
            // it shows what the service now holds.
            if (!saved)
            {
                UserNotification?.Notify(UserNotificationType.Error);
                Processing = false;
                StateHasChanged();
                return;
            }
            await RefreshData();
            Processing = false;
            StateHasChanged();
        }

        #endregion
    }

}
