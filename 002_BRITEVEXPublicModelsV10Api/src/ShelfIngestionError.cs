using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// One failed or ambiguous identifier lookup from an ingestion, with the reason it was
    /// reported.
    /// </summary>
    public class ShelfIngestionError
    {
        /// <summary>
        /// Dictionary of security identifiers for which there was an error.
        /// Keys are the kind of security identifiers and the values the identifiers.  Security identifiers are PublicIds.
        /// </summary>
        public Dictionary<string, string> Identifiers { get; set; }

        /// <summary>
        /// Ingestion result type associated with this error
        /// </summary>
        public ShelfIngestionResultType Result { get; set; }

        /// <summary>
        /// Error message providing descriptive information on the error.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
