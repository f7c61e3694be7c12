/*
 * Shows a server-paged table of shelf monitor deletion rows. After the first render,
 * OnAfterRenderAsync builds column descriptors from the set's identifier fields plus a deletion
 * date column. It passes them, with a reference to this component, to the table component. The
 * script side then calls GetDataSubset for each page, and the rows come back as a JSON string.
 * Loading progress and errors are reported through the cascaded notification component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using BRITEVEX.PC.Blazor.Services;
using BRITEVEX.PC.Blazor.Shared;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Text.Json;

namespace BRITEVEX.PC.Blazor.Components
{
    public class ShelfMonitorDeletionsBase : ErrorBoundaryBaseComponent
    {
        [Inject]
        public ILogger<ShelfMonitorDeletionsBase> Logger { get; set; } = default!;

        [Inject]
        public IShelfMonitorSetService ShelfMonitorSetService { get; set; } = null!;

        [CascadingParameter]
        public UserNotificationComponent? UserNotification { get; set; }

        [Parameter]     public DateTimeOffset StartDate     { get; set; }
        [Parameter]     public DateTimeOffset EndDate       { get; set; }
        [Parameter]     public SearchValues? SelectedSecurityType   { get; set; }
        [Parameter]     public int MaterialityFrom         { get; set; }
        [Parameter]     public int MaterialityTo           { get; set; }
        [Parameter]     public SearchValues? SelectedField  { get; set; }
        [Parameter]     public SearchValues? SelectedSecurity   { get; set; }
        [Parameter]     public SearchValues? SelectedManufacturer   { get; set; }
        [Parameter]     public ShelfMonitorAlertLevel SelectedAlertLevel { get; set; }
        [Parameter]     public ShelfMonitorSet? ShelfMonitorSet     { get; set; }
        [Parameter]     public string? AdvisorEmail         { get; set; }

        /// <summary>
        /// OnAfterRenderAsync calls into this child without a null check, so it has to be set
        /// before the first render completes.
        /// </summary>
        protected ShelfMonitorTableComponent ShelfMonitorTableComponent { get; set; } = default!;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (this.CreateShelfMonitorTable)
            {
                // Cleared before any await, so later renders skip setup and the table is built
                // once per component instance.
                this.CreateShelfMonitorTable = false;

                List<TableColumn> tableColumns = new();
                int width = 0;

                // Identifiers are numbered after sorting by Order, so "Identifiers.0" is the
                // lowest-Order identifier.
                foreach (var item in ShelfMonitorSet!.ShelfMonitorFieldInfoListIdentifiers
                    .OrderBy(id => id.Order).Select((identifier, i) => (identifier, i)))
                {
                    var i = item.i;
                    tableColumns.Add(new TableColumn { fieldName = $"{nameof(ShelfMonitorSetDeletion.Identifiers)}.{i}", className = item.identifier.ColumnAlignment.ToString(), width = $"{item.identifier.ColumnWidthPercent}%" });
                    width += item.identifier.ColumnWidthPercent;
                }

                // The deletion date takes the remaining share of 100 percent, never less than 1:
                // identifier widths of 40 and 35 leave 25%.
                width = Math.Max(1, 100 - width);
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetDeletion.DelDate), width = $"{width}%" });

                // RowsTotal comes from the set's deletion total, and ColumnsFixedCount equals the
                // identifier count.
                var input = new
                {
                    DotNetHelper = DotNetObjectReference.Create(this), TableId = "#dtDeletionList", RowsTotal = this.ShelfMonitorSet.CountDeletionRowsTotal, ColumnsFixedCount = this.ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.Count, OrderDirection = "desc", ColumnNames = ShelfMonitorSet.ShelfMonitorFieldInfoListReveals.Select(r => r.Label).ToList(), Columns = tableColumns, Culture = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag
                };

                await this.ShelfMonitorTableComponent.CreateShelfMonitorTable(input);
            }
        }

        /// <summary>
        /// Called from script through the DotNetObjectReference passed in OnAfterRenderAsync, with
        /// page start, page length and column ordering.
        /// </summary>
        [JSInvokable]
        public async Task<string> GetDataSubset(int start, int length, ColumnOrder[] order)
        {
            List<ShelfMonitorSetDeletion> ShelfMonitorSetDeletionList = new List<ShelfMonitorSetDeletion>();

            // Without a selected security type, the method skips the service and returns an empty
            // JSON array.
            if (SelectedSecurityType is not null)
            {
                try
                {
                    UserNotification!.Notify(UserNotificationType.InfoSticky, Loc["CP_SENTENCE_LoadingRows", length], "");

                    // AdvisorEmail is nullable in this component and is passed as is. The
                    // materiality range and the selected field are not sent for deletions.
                    ShelfMonitorSetDeletionList = await this.ShelfMonitorSetService.GetDeletionRows(SelectedSecurityType.IdMatch,
                        StartDate.Date, EndDate.Date,
                        SelectedSecurity?.IdMatch, SelectedManufacturer?.SearchText,
                        ShelfMonitorSet!.ShelfMonitorFieldInfoListIdentifiers.Count,
                        start, length, order, SelectedAlertLevel, this.AdvisorEmail);

                    UserNotification!.Notify(UserNotificationType.Success, Loc["CP_SENTENCE_LoadingRowsSuccess", length], "");
                }
                catch (Exception e)
                {
                    // A failed load is logged and shown to the user, and the serialized empty list
                    // is still returned to the script.
                    Logger.LogWarning(e, "ShelfMonitorDeletionsBase.GetDataSubset failed to load rows.");
                    UserNotification!.Notify(UserNotificationType.Error, Loc["CP_SENTENCE_LoadingRowsError"], "");
                }
            }

            return JsonSerializer.Serialize(ShelfMonitorSetDeletionList, _jsonSerializerOptions);
        }

        /// <summary>
        /// Rows serialize under their declared property names, since no naming policy is set.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = false
        };

        #region Helpers
        private bool CreateShelfMonitorTable = true;

        /// <summary>
        /// Column descriptor passed to the table component, holding the field path, the alignment
        /// class name and a percentage width string.
        /// </summary>
        private class TableColumn
        {
            public string fieldName { get; set; } = string.Empty;
            public string className { get; set; } = string.Empty;
            public string width { get; set; } = string.Empty;
        }
        #endregion
    }
}
