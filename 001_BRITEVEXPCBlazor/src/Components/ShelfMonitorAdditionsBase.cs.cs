/*
 * Shows a server-paged table of shelf monitor addition rows. After the first render,
 * OnAfterRenderAsync builds column descriptors from the set's identifier fields plus one date
 * column. It hands them to the table component together with a reference to this component. The
 * script side then calls GetDataSubset for each page of rows. GetDataSubset passes the parameter
 * filters to the shelf monitor service and returns the rows as a JSON string, reporting progress
 * and failure through the cascaded notification component.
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
    public class ShelfMonitorAdditionsBase : ErrorBoundaryBaseComponent
    {
        [Inject]
        public ILogger<ShelfMonitorAdditionsBase> Logger { get; set; } = default!;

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
                // The flag is cleared before any await, so later renders skip the setup and the
                // table is built once per component instance.
                this.CreateShelfMonitorTable = false;

                List<TableColumn> tableColumns = new();
                int width = 0;

                // Identifiers are sorted by Order and then numbered by their position in that
                // sorted sequence, so "Identifiers.0" is the lowest-Order identifier, not the
                // first one in the stored list.
                foreach (var item in ShelfMonitorSet!.ShelfMonitorFieldInfoListIdentifiers
                    .OrderBy(id => id.Order).Select((identifier, i) => (identifier, i)))
                {
                    var i = item.i;
                    tableColumns.Add(new TableColumn { fieldName = $"{nameof(ShelfMonitorSetAddition.Identifiers)}.{i}", className = item.identifier.ColumnAlignment.ToString(), width = $"{item.identifier.ColumnWidthPercent}%" });
                    width += item.identifier.ColumnWidthPercent;
                }

                // The date column takes what is left of 100 percent, with a floor of 1.
                // Identifiers at 30 and 25 leave 45%, while identifier widths totalling 100 or
                // more still give 1%.
                width = Math.Max(1, 100 - width);
                tableColumns.Add(new TableColumn { fieldName = nameof(ShelfMonitorSetAddition.AddDate), width = $"{width}%" });

                // ShelfMonitorSet was already dereferenced with "!" above. ColumnsFixedCount
                // equals the identifier count, and RowsTotal comes from the set's addition total.
                var input = new
                {
                    DotNetHelper = DotNetObjectReference.Create(this), TableId = "#dtAdditionList", RowsTotal = this.ShelfMonitorSet.CountAdditionRowsTotal, ColumnsFixedCount = this.ShelfMonitorSet.ShelfMonitorFieldInfoListIdentifiers.Count, OrderDirection = "desc", ColumnNames = ShelfMonitorSet.ShelfMonitorFieldInfoListReveals.Select(r => r.Label).ToList(), Columns = tableColumns, Culture = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag
                };
                await this.ShelfMonitorTableComponent.CreateShelfMonitorTable(input);
            }
        }

        /// <summary>
        /// Called from script through the DotNetObjectReference passed in OnAfterRenderAsync, with
        /// the page start, the page length and the column ordering.
        /// </summary>
        [JSInvokable]
        public async Task<string> GetDataSubset(int start, int length, ColumnOrder[] order)
        {
            List<ShelfMonitorSetAddition> ShelfMonitorSetAdditionList = new List<ShelfMonitorSetAddition>();

            // With no security type selected, nothing is fetched and the method returns an empty
            // JSON array.
            if (SelectedSecurityType is not null)
            {
                try
                {
                    UserNotification!.Notify(UserNotificationType.InfoSticky, Loc["CP_SENTENCE_LoadingRows", length], "");

                    // The materiality range and the selected field are not passed for additions.
                    // The set's identifier count goes along with the paging and ordering values.
                    ShelfMonitorSetAdditionList = await this.ShelfMonitorSetService.GetAdditionRows(SelectedSecurityType.IdMatch,
                        StartDate.Date, EndDate.Date,
                        SelectedSecurity?.IdMatch, SelectedManufacturer?.SearchText,
                        ShelfMonitorSet!.ShelfMonitorFieldInfoListIdentifiers.Count,
                        start, length, order, SelectedAlertLevel, this.AdvisorEmail);

                    UserNotification!.Notify(UserNotificationType.Success, Loc["CP_SENTENCE_LoadingRowsSuccess", length], "");
                }
                catch (Exception e)
                {
                    // A failed load is logged and shown to the user, and the method still returns
                    // the serialized empty list rather than throwing back to the script.
                    Logger.LogWarning(e, "ShelfMonitorAdditionsBase.GetDataSubset failed to load rows.");
                    UserNotification!.Notify(UserNotificationType.Error, Loc["CP_SENTENCE_LoadingRowsError"], "");
                }
            }

            return JsonSerializer.Serialize(ShelfMonitorSetAdditionList, _jsonSerializerOptions);
        }

        /// <summary>
        /// No naming policy is set, so rows serialize under their declared property names; the
        /// case-insensitive switch only affects reading JSON.
        /// </summary>
        private readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = false
        };

        #region Helpers
        private bool CreateShelfMonitorTable = true;

        private class TableColumn
        {
            public string fieldName { get; set; } = string.Empty;
            public string className { get; set; } = string.Empty;
            public string width { get; set; } = string.Empty;
        }
        #endregion
    }
}
