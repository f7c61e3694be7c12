namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Counts from an ingestion run. The counts are not derived from one another here, so no totals
    /// are guaranteed to add up.
    /// </summary>
    public class ShelfIngestionResultSummary
    {
        /// <summary>
        /// Number of resolved securities that were successfully found.
        /// </summary>
        public long SuccessCount { get; set; }
        /// <summary>
        /// Number of resolved securities that could not be found.
        /// </summary>
        public long FailureCount { get; set; }
        /// <summary>
        /// Number of resolved securities that could not be uniquely matched.
        /// </summary>
        public long WarningCount { get; set; }

        /// <summary>
        /// Shelf size compared with how many of its funds were matched.
        /// </summary>
        public long ShelfFunds { get; set; }
        public long MatchedFunds { get; set; }

        /// <summary>
        /// Counts for each fund category.
        /// </summary>
        public long MutualFunds { get; set; }
        public long SegregatedFunds { get; set; }

        public long ETFs { get; set; }
    }
}
