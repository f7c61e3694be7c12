/*
 * Turns shelf-monitor filter arguments into request objects and posts them to backend endpoints
 * through the injected API service, using one relative URL per method. Get fetches the summary
 * set. The three row methods fetch pages of changes, additions or deletions, using skip/take
 * values and column orders. GenerateExcelReport posts a set, such as the one Get returns, back
 * with the same filters and returns the file bytes. The read methods replace a null response or
 * null payload with an empty object, so they never hand back null. No exceptions are caught here,
 * and the only state is the two injected dependencies, so calls are independent of each other.
 */
using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;

#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously

namespace BRITEVEX.PC.Blazor.Services
{
    public class ShelfMonitorSetService : IShelfMonitorSetService
    {
        /// <summary>
        /// Typed on the interface rather than the class, so log entries are grouped under the
        /// interface's full name.
        /// </summary>
        private readonly ILogger<IShelfMonitorSetService> _logger;
        private readonly IApiService _apiService;

        public ShelfMonitorSetService(IApiService apiService, ILogger<IShelfMonitorSetService> logger)
        {
            _apiService = apiService;
            _logger = logger;
        }

        /// <summary>
        /// Nullable filters are copied into the request as given, so a null reaches the API as null
        /// rather than as a default value.
        /// </summary>
        public async Task<ShelfMonitorSet> Get(
            int securityTypeId,
            DateTime startDate,
            DateTime endDate,
            int? materialityFrom,
            int? materialityTo,
            int? dataPointMappingId,
            int? securityId,
            string? manufacturer,
            ShelfMonitorAlertLevel selectedAlertLevel,
            string advisorEmail)
        {
            _logger.LogInformation("ShelfMonitorSetService.Get start");

            var relativeUrl = "shelfmonitorset";

            var request = new ShelfMonitorSetReadRequest
            {
                SecurityTypeId = securityTypeId,
                StartDate = startDate,
                EndDate = endDate,
                MaterialityFrom = materialityFrom,
                MaterialityTo = materialityTo,
                DataPointMappingId = dataPointMappingId,
                SecurityId = securityId,
                Manufacturer = manufacturer,

                ShelfMonitorAlertLevel = selectedAlertLevel,
                AdvisorEmail = advisorEmail
            };

            // The null-conditional covers both a null response and a response whose
            // ShelfMonitorSet is null; either case takes the empty-set branch below. Failures
            // thrown by PostAsync propagate to the caller.
            var shelfMonitorSet = (await _apiService.PostAsync<ShelfMonitorSetReadResponse, ShelfMonitorSetReadRequest>(relativeUrl, request, ApiSettings.None))?.ShelfMonitorSet;

            if (shelfMonitorSet == null)
            {
                shelfMonitorSet = new ShelfMonitorSet();
            }

            _logger.LogInformation("ShelfMonitorSetService.Get stop");

            return shelfMonitorSet;
        }

        /// <summary>
        /// Skip and take are forwarded unchanged, so paging arithmetic is the caller's job. For
        /// example, page 3 at 25 rows per page means skip 50, take 25.
        /// </summary>
        public async Task<List<ShelfMonitorSetChange>> GetChangeRows(
            int securityTypeId,
            DateTime startDate,
            DateTime endDate,
            int? materialityFrom,
            int? materialityTo,
            int? dataPointMappingId,
            int? securityId,
            string? manufacturer,
            int identifiersCount,
            int skip,
            int take,
            ColumnOrder[] order,
            ShelfMonitorAlertLevel selectedAlertLevel,
            string advisorEmail)
        {
            _logger.LogInformation("ShelfMonitorSetService.GetChangeRows start");

            var relativeUrl = "shelfmonitorsetchangerows";

            var request = new ShelfMonitorChangeRowsReadRequest
            {
                SecurityTypeId = securityTypeId,
                StartDate = startDate,
                EndDate = endDate,
                MaterialityFrom = materialityFrom,
                MaterialityTo = materialityTo,
                DataPointMappingId = dataPointMappingId,
                SecurityId = securityId,
                Manufacturer = manufacturer,
                IdentifiersCount = identifiersCount,
                Skip = skip,
                Take = take,
                ColumnOrders = order,

                ShelfMonitorAlertLevel = selectedAlertLevel,
                AdvisorEmail = advisorEmail
            };

            // A null response or a null change list both become an empty list, so a page past the
            // end and a missing payload look the same to the caller.
            var set = (await _apiService.PostAsync<ShelfMonitorChangeRowsReadResponse, ShelfMonitorChangeRowsReadRequest>(relativeUrl, request, ApiSettings.None))?.ShelfMonitorSetChanges;

            if (set == null)
            {
                set = new List<ShelfMonitorSetChange>();
            }

            _logger.LogInformation("ShelfMonitorSetService.GetChangeRows stop");

            return set;
        }

        /// <summary>
        /// Unlike the change rows, this request carries no materiality range or data point mapping
        /// filter.
        /// </summary>
        public async Task<List<ShelfMonitorSetAddition>> GetAdditionRows(
            int securityTypeId,
            DateTime startDate,
            DateTime endDate,
            int? securityId,
            string? manufacturer,
            int identifiersCount,
            int skip,
            int take,
            ColumnOrder[] order,
            ShelfMonitorAlertLevel selectedAlertLevel,
            string advisorEmail)
        {
            _logger.LogInformation("ShelfMonitorSetService.GetAdditionRows start");

            var relativeUrl = "shelfmonitorsetadditionrows";

            var request = new ShelfMonitorAdditionRowsReadRequest
            {
                SecurityTypeId = securityTypeId,
                StartDate = startDate,
                EndDate = endDate,
                SecurityId = securityId,
                Manufacturer = manufacturer,
                IdentifiersCount = identifiersCount,
                Skip = skip,
                Take = take,
                ColumnOrders = order,

                ShelfMonitorAlertLevel = selectedAlertLevel,
                AdvisorEmail = advisorEmail
            };

            // Same null handling as the other row reads: a missing payload becomes an empty list.
            var set = (await _apiService.PostAsync<ShelfMonitorAdditionRowsReadResponse, ShelfMonitorAdditionRowsReadRequest>(relativeUrl, request, ApiSettings.None))?.ShelfMonitorSetAdditions;

            if (set == null)
            {
                set = new List<ShelfMonitorSetAddition>();
            }

            _logger.LogInformation("ShelfMonitorSetService.GetAdditionRows stop");

            return set;
        }

        /// <summary>
        /// Same request shape as GetAdditionRows, but it posts to the deletion-rows endpoint and
        /// reads the deletions payload.
        /// </summary>
        public async Task<List<ShelfMonitorSetDeletion>> GetDeletionRows(
            int securityTypeId,
            DateTime startDate,
            DateTime endDate,
            int? securityId,
            string? manufacturer,
            int identifiersCount,
            int skip,
            int take,
            ColumnOrder[] order,
            ShelfMonitorAlertLevel selectedAlertLevel,
            string advisorEmail)
        {
            _logger.LogInformation("ShelfMonitorSetService.GetDeletionRows start");

            var relativeUrl = "shelfmonitorsetdeletionrows";

            var request = new ShelfMonitorDeletionRowsReadRequest
            {
                SecurityTypeId = securityTypeId,
                StartDate = startDate,
                EndDate = endDate,
                SecurityId = securityId,
                Manufacturer = manufacturer,
                IdentifiersCount = identifiersCount,
                Skip = skip,
                Take = take,
                ColumnOrders = order,

                ShelfMonitorAlertLevel = selectedAlertLevel,
                AdvisorEmail = advisorEmail
            };

            var set = (await _apiService.PostAsync<ShelfMonitorDeletionRowsReadResponse, ShelfMonitorDeletionRowsReadRequest>(relativeUrl, request, ApiSettings.None))?.ShelfMonitorSetDeletions;

            if (set == null)
            {
                set = new List<ShelfMonitorSetDeletion>();
            }

            _logger.LogInformation("ShelfMonitorSetService.GetDeletionRows stop");

            return set;
        }

        /// <summary>
        /// Here the materiality bounds are plain ints, so the caller must supply concrete values,
        /// where Get accepts nulls. The set passed in is sent back inside the request body.
        /// </summary>
        public async Task<byte[]> GenerateExcelReport(
            string securityTypeName,
            DateTime startDate,
            DateTime endDate,
            ShelfMonitorSet shelfMonitorSet,
            int materialityFrom,
            int materialityTo,
            int? dataPointMappingId,
            int? securityId,
            int securityTypeId,
            string? manufacturer,
            int identifiersCount,
            ColumnOrder[] order,
            ShelfMonitorAlertLevel selectedAlertLevel,
            string advisorEmail)

        {
            _logger.LogInformation("ShelfMonitorSetService.GenerateExcelReport start");

            var relativeUrl = "shelfmonitorexcelreport";

            var request = new ShelfMonitorExcelReportCreateRequest
            {
                StartDate = startDate,
                EndDate = endDate,
                SecurityTypeName = securityTypeName,
                ShelfMonitorSet = shelfMonitorSet,
                MaterialityFrom = materialityFrom,
                MaterialityTo = materialityTo,
                DataPointMappingId = dataPointMappingId,
                SecurityId = securityId,
                SecurityTypeId = securityTypeId,
                Manufacturer = manufacturer,
                IdentifiersCount = identifiersCount,
                ColumnOrders = order,

                ShelfMonitorAlertLevel = selectedAlertLevel,
                AdvisorEmail = advisorEmail
            };

            // Uses the long-running API setting rather than None, and the response gets no empty
            // fallback, unlike the read methods.
            var response = await _apiService.PostAsync<ShelfMonitorExcelReportCreateResponse, ShelfMonitorExcelReportCreateRequest>(relativeUrl, request, ApiSettings.LongRunning);

            _logger.LogInformation("ShelfMonitorSetService.GenerateExcelReport stop");

            return response.ExcelFile;
        }
    }
}
