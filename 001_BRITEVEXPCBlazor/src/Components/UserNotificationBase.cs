/*
 * Shows one notification at a time. Notify first closes any current notice, then sets title,
 * message, icon, style and timeout by type, falling back to localized text when the caller passes
 * none. For timed types it starts an auto-close on a fresh CancellationTokenSource. CloseAlert
 * hides the notice and cancels the pending wait. AutoCloseAlert closes only if its own token was
 * never cancelled, so an older timer cannot hide a newer notice.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using BRITEVEX.PC.Blazor.Shared;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Components
{
    public class UserNotificationBase : ErrorBoundaryBaseComponent, IDisposable
    {
        #region Attributes/Properties

        protected string Title { get; set; } = string.Empty;

        protected string Message { get; set; } = string.Empty;

        protected string Style { get; set; } = string.Empty;

        protected string IconType { get; set; } = string.Empty;

        protected bool ShowAsAlert { get; set; }

        protected int Seconds { get; set; }

        protected bool Visible { get; set; }

        /// <summary>
        /// Replaced on every timed notice. CloseCancellationToken holds the token of the latest
        /// one.
        /// </summary>
        protected CancellationTokenSource TokenSource = new CancellationTokenSource();
        protected CancellationToken CloseCancellationToken;
        #endregion

        #region Blazor Component Methods
        /// <summary>
        /// Cancels a pending auto-close, then disposes the current source; ones replaced in Notify
        /// were already disposed there.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            TokenSource.Cancel();
            TokenSource.Dispose();
        }

        public void Notify(UserNotificationType userNotificationType, string message = "",
            string title = "")
        {
            // reset window state
            CloseAlert();
            // set messaging state
            switch (userNotificationType)
            {
                // Warning and Error set Seconds to 0, so they stay until closed. Success closes
                // after 10 seconds and Info after 5, while InfoSticky stays open.
                case UserNotificationType.Warning:
                    Title = String.IsNullOrEmpty(title) ? Loc["UN_TITLE_Warning"] : title;
                    Message = String.IsNullOrEmpty(message) ? Loc["UN_Message_Warning"] : message;
                    IconType = "bi-exclamation-diamond";
                    Style = "alert-warning";
                    ShowAsAlert = true;
                    Seconds = 0;
                    break;
                case UserNotificationType.Error:
                    Title = String.IsNullOrEmpty(title) ? Loc["UN_TITLE_Error"] : title;
                    Message = String.IsNullOrEmpty(message) ? Loc["UN_Message_Error"] : message;
                    IconType = "bi-exclamation-triangle";
                    Style = "alert-danger";
                    ShowAsAlert = true;
                    Seconds = 0;
                    break;
                case UserNotificationType.Success:
                    Title = String.IsNullOrEmpty(title) ? Loc["UN_TITLE_Success"] : title;
                    Message = String.IsNullOrEmpty(message) ? Loc["UN_Message_Success"] : message;
                    IconType = "bi-check-circle";
                    Style = "alert-success";
                    ShowAsAlert = false;
                    Seconds = 10;
                    break;
                case UserNotificationType.Info:
                case UserNotificationType.InfoSticky:
                    Title = String.IsNullOrEmpty(title) ? Loc["UN_TITLE_Info"] : title;
                    Message = String.IsNullOrEmpty(message) ? Loc["UN_Message_Info"] : message;
                    IconType = "bi-info-square";
                    Style = "alert-info";
                    ShowAsAlert = false;
                    Seconds = (userNotificationType== UserNotificationType.InfoSticky) ? 0 : 5;
                    break;
                // Unlisted types leave Title and Message from the previous notice unchanged and
                // close after one second.
                default:
                    IconType = string.Empty;
                    Style = "alert-dark";
                    ShowAsAlert = false;
                    Seconds = 1;
                    break;
            }
            // forcefully show the alert
            Visible = true;
            StateHasChanged();

            // Untimed notices skip this block and start no wait. Cancelling a timed one already
            // happened in CloseAlert, so disposing the old source here only releases it before the
            // replacement.
            if (Seconds > 0)
            {
                TokenSource.Dispose();
                TokenSource = new CancellationTokenSource();
                CloseCancellationToken = TokenSource.Token;
                // when given seconds, autohide after the passed time
                AutoCloseAlert();
            }
        }

        protected void CloseAlert()
        {
            // Does nothing when already hidden, so a cancelled or finished wait cannot trigger a
            // second close.
            if (Visible)
            {
                Visible = false;
                TokenSource.Cancel();
                StateHasChanged();
            }
        }

        protected async Task AutoCloseAlert()
        {
            // The token this wait started with; a later notice puts its own in CloseCancellationToken.
            var token = CloseCancellationToken;
            try
            {
                // Waits Seconds times 1000 milliseconds, so a Success notice waits 10000 ms.
                // Cancelling the token ends the wait early by throwing OperationCanceledException.
                await Task.Delay(Seconds * 1000, token);
            }
            catch (OperationCanceledException)
            {
                // do nothing
                // resets will cancel AutoClose
            }
            catch
            {
                throw;
            }

            // Checks the captured token, not the field, so a wait cancelled by a newer Notify
            // never closes that newer notice.
            if (!token.IsCancellationRequested)
            {
                CloseAlert();
            }
        }

        #endregion
    }
}
