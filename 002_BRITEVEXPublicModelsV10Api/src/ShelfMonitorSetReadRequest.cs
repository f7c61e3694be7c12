/*
 * Holds the query input for a shelf monitor set: security type, date range, optional materiality,
 * data point and security filters, manufacturer, alert level and advisor email.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSetReadRequest
    {
        public int SecurityTypeId { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either end of the materiality range can stay null.
        /// </summary>
        public int? MaterialityFrom { get; set; }
        public int? MaterialityTo { get; set; }
        public int? DataPointMappingId { get; set; }
        public int? SecurityId { get; set; }
        public string Manufacturer { get; set; }
        public ShelfMonitorAlertLevel ShelfMonitorAlertLevel { get; set; }
        public string AdvisorEmail { get; set; }
    }
}
