using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Outcome of one ingestion batch, matched to its request by IngestionId.
    /// </summary>
    public class ShelfIngestionResponse
    {
        /// <summary>
        /// Identifier of the ingestion process/batch.
        /// </summary>
        public Guid IngestionId { get; set; }

        /// <summary>
        /// Represents the upload date - in UTC.
        /// </summary>
        public DateTime UploadDate { get; set; }

        /// <summary>
        /// ID of the client shelf created by the ingestion.
        /// </summary>
        public int ShelfId { get; set; }

        /// <summary>
        /// Status of the shelf once all processing is complete.
        /// </summary>
        public ShelfActivationResult ShelfStatus { get; set; }

        /// <summary>
        /// Summary of the results of the ingestion process.
        /// </summary>
        public ShelfIngestionResultSummary ResultSummary { get; set; }

        /// <summary>
        /// Collection of errors provided on the ingestion request.
        /// </summary>
        public IEnumerable<ShelfIngestionError> IngestionResults { get; set; }
    }
}
