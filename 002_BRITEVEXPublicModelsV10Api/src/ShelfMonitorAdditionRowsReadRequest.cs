/*
 * Holds the filter and paging input for shelf monitor addition rows: security type, date range,
 * optional security, manufacturer, identifier count, column order, alert level and advisor email.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorAdditionRowsReadRequest
    {
        public int SecurityTypeId { get; set; }
        /// <summary>
        /// DateTime is not nullable, so a date that is never sent reads as DateTime.MinValue.
        /// </summary>
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        /// <summary>
        /// This is nullable, unlike SecurityTypeId, so an unset security stays null instead of 0.
        /// </summary>
        public int? SecurityId { get; set; }
        public string Manufacturer { get; set; }
        public int IdentifiersCount { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
        public ColumnOrder[] ColumnOrders { get; set; }
        public ShelfMonitorAlertLevel ShelfMonitorAlertLevel { get; set; }
        public string AdvisorEmail { get; set; }
    }
}
