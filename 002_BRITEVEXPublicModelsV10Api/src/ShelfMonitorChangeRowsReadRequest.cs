/*
 * Holds the filter and paging input for shelf monitor change rows. It adds a nullable materiality
 * range and a data point mapping id to the fields the addition and deletion requests carry.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorChangeRowsReadRequest
    {
        public int SecurityTypeId { get; set; }
        /// <summary>
        /// DateTime is not nullable, so a date that is never sent reads as DateTime.MinValue.
        /// </summary>
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either end of the materiality range can be left as null.
        /// </summary>
        public int? MaterialityFrom { get; set; }
        public int? MaterialityTo { get; set; }
        public int? DataPointMappingId { get; set; }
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
