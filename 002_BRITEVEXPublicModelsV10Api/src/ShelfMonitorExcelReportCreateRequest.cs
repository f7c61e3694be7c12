/*
 * Holds the input for a shelf monitor Excel report. It names the security type by id and by name
 * and carries a date range, a materiality range, optional data point and security filters, column
 * order, alert level, advisor email and the ShelfMonitorSet to report on.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorExcelReportCreateRequest
    {
        public string SecurityTypeName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Unlike the nullable bounds in the read requests, these are plain ints that read as 0
        /// when they are not sent.
        /// </summary>
        public int MaterialityFrom { get; set; }
        public int MaterialityTo { get; set; }
        public int? DataPointMappingId { get; set; }
        public int? SecurityId { get; set; }
        public int SecurityTypeId { get; set; }
        public string Manufacturer { get; set; }
        public int IdentifiersCount { get; set; }
        public ColumnOrder[] ColumnOrders { get; set; }
        public ShelfMonitorSet ShelfMonitorSet { get; set; }
        public ShelfMonitorAlertLevel ShelfMonitorAlertLevel { get; set; }
        public string AdvisorEmail { get; set; }
    }
}
