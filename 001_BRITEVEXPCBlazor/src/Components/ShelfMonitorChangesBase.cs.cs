/*
 * Shows a server-paged table of shelf monitor change rows. After the first render,
 * OnAfterRenderAsync builds column descriptors: the identifier columns, an optional market value
 * column, then seven fixed change columns. It passes them with a reference to this component to
 * the table component, and the script side then calls GetDataSubset for each page. GetDataSubset
 * sends the filters, including the materiality range and the selected field, to the shelf monitor
 * service and returns the rows as a JSON string. Progress and errors are shown through the
 * cascaded notification component.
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
    public class ShelfMonitorChangesBase : ErrorBoundaryBaseComponent
    {
        [Inject]
        public ILogger<ShelfMonitorChangesBase> Logger { get; set; } = default!;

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
        [Parameter]     public string AdvisorEmail          { get; set; } = string.Empty;
        [Parameter]     public ShelfMonitorSet? ShelfMonitorSet     { get; set; }
        [Parameter]     public ShelfMonitorAlertLevel SelectedAlertLevel { get; set; }

        /// <summary>
        /// OnAfterRenderAsync calls into this child without a null check, so it has to be set
        /// before the first render completes.
        /// </summary>
        protected ShelfMonitorTableComponent ShelfMonitorTableComponent { get; set; } = default!;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (this.CreateShelfMonitorTable)
            {
                // Cleared before any await, so the table is set up only on the first render of
                // each component instance.
                this.CreateShelfMonitorTable = false;

                List<TableColumn> tableColumns = new();
                int width = 0;

                // Sorted by Order before numbering, so "Identifiers.{i}" refers to the position in
                // Order sequence, not in the stored list.
                foreach (var item in ShelfMonitorSet!.ShelfMonitorFieldInfoListIdentifiers
                    .OrderBy(id => id.Order).Select((identifier, i) => (identifier, i)))
                {
                    var i = item.i;
                    tableColumns.Add(new TableColumn { fieldName = $"{nameof(ShelfMonitorSetChange.Identifiers)}.{i}", className = item.identifier.ColumnAlignment.ToString(), width = $"{item.identifier.ColumnWidthPercent}%" });
                    width += item.identifier.ColumnWidthPercent;
                }

                // The market value column appears only for the Holdings alert level
                // when the set enables it, giving eight equal-width columns after the identifiers
                // instead of seven.
                if (this.SelectedAlertLevel == ShelfMonitorAlertLevel.Holdings && ShelfMonitorSet.DisplayMarketValueColumn)
                {
                    // The remaining width is split by integer division with a floor of 1.
                    // Identifiers at 30 and 20 leave 50, giving 6% for each of eight columns or 7%
                    // for each of seven. The truncated remainder is left unassigned.
                    width = Math.Max(1, (100 - width) / 8);
                    tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.MarketValue), className = "right", width = $"{width}%" });
                }
                else
                {
                    width = Math.Max(1, (100 - width) / 7);
                }

                // These seven columns always follow, in this order, and all share the width
                // computed above.
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.ChangeDate), width = $"{width}%" });
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.FieldName), width = $"{width}%" });
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.Materiality), width = $"{width}%" });
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.ValueBeforeChange), width = $"{width}%" });
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.ValueAfterChange), width = $"{width}%" });
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.AbsoluteChange), width = $"{width}%" });
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetChange.PercentageChange), width = $"{width}%" });

                // ColumnsFixedCount counts the leading columns through FieldName: the identifiers,
                // the market value column when present, ChangeDate and FieldName. Its condition
                // has to stay in step with the one that adds the market value column.
                var input = new
                {
                    DotNetHelper = DotNetObjectReference.Create(this), TableId = "#dtChangeList", RowsTotal = this.ShelfMonitorSet.CountChangeRowsTotal, ColumnsFixedCount = this.ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.Count + (this.SelectedAlertLevel == ShelfMonitorAlertLevel.Holdings && ShelfMonitorSet.DisplayMarketValueColumn ? 3 : 2), OrderDirection = "desc", ColumnNames = ShelfMonitorSet.ShelfMonitorFieldInfoListReveals.Select(r => r.Label).ToList(), Columns = tableColumns, Culture = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag
                };
                await this.ShelfMonitorTableComponent.CreateShelfMonitorTable(input);
            }
        }

        [JSInvokable]
        public async Task<string> GetDataSubset(int start, int length, ColumnOrder[] order)
        {
            // Stays empty when no security type is selected or the load fails, so the script then
            // receives an empty JSON array.
            List<ShelfMonitorSetChange> ShelfMonitorSetChangeList = new List<ShelfMonitorSetChange>();

            if (SelectedSecurityType is not null)
            {
                try
                {
                    // Trims the count shown to the user on the last page. With 95 total rows,
                    // start 90 and length 10 it gives 5. The service call below still receives the
                    // original length.
                    int correctedLength = start + length > ShelfMonitorSet!.CountChangeRowsTotal ? ShelfMonitorSet.CountChangeRowsTotal - start : length;

                    UserNotification!.Notify(UserNotificationType.InfoSticky, Loc["CP_SENTENCE_LoadingRows", correctedLength], "");

                    // Unlike the addition and deletion queries, this call also passes the
                    // materiality range and the selected field's IdMatch.
                    ShelfMonitorSetChangeList = await this.ShelfMonitorSetService.GetChangeRows(SelectedSecurityType.IdMatch,
                        StartDate.Date, EndDate.Date, MaterialityFrom, MaterialityTo, SelectedField?.IdMatch, 
                        SelectedSecurity?.IdMatch, SelectedManufacturer?.SearchText,
                        ShelfMonitorSet!.ShelfMonitorFieldInfoListIdentifiers.Count,
                        start, length, order, SelectedAlertLevel, this.AdvisorEmail);

                    // The success notice reports the same corrected count as the progress notice.
                    UserNotification!.Notify(UserNotificationType.Success, Loc["CP_SENTENCE_LoadingRowsSuccess", correctedLength], "");
                }
                catch (Exception e)
                {
                    // A failed load is logged and shown to the user, and the method still returns
                    // the serialized empty list to the script.
                    Logger.LogWarning(e, "ShelfMonitorChangesBase.GetDataSubset failed to load rows.");
                    UserNotification!.Notify(UserNotificationType.Error, Loc["CP_SENTENCE_LoadingRowsError"], "");
                }
            }

            return JsonSerializer.Serialize(ShelfMonitorSetChangeList, _jsonSerializerOptions);
        }

        /// <summary>
        /// No naming policy is set, so rows serialize under their declared property names; the
        /// case-insensitive switch only matters when reading JSON.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = false
        };

        #region Helpers
        private bool CreateShelfMonitorTable = true;

        /// <summary>
        /// Column descriptor passed to the table component. Width is a percentage string, and
        /// className carries the identifier's alignment. Among the fixed columns, only MarketValue
        /// gets a class, "right".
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
