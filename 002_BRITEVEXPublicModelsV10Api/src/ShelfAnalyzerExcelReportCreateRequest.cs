using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Request object for create shelf analyzer excel report request
    /// </summary>
    public class ShelfAnalyzerExcelReportCreateRequest
    {
        /// <summary>
        /// Shelf Analyzer set
        /// </summary>
        public ShelfAnalyzerSet ShelfAnalyzerSet { get; set; }
        /// <summary>
        /// Security Type Id
        /// </summary>
        public int SecurityTypeId { get; set; }
        /// <summary>
        /// Comparison Type Id
        /// </summary>
        public ComparisonType.Id ComparisonTypeId { get; set; }
        /// <summary>
        /// Sort Measures By Value
        /// </summary>
        public bool SortMeasuresByValue { get; set; }
        /// <summary>
        /// Manufacturer
        /// </summary>
        public string Manufacturer { get; set; }
        /// <summary>
        /// Security Id
        /// </summary>
        public int SecurityId { get; set; }
        /// <summary>
        /// Peer Rating From
        /// </summary>
        public int PeerRatingFrom { get; set; }
        /// <summary>
        /// Peer Rating To
        /// </summary>
        public int PeerRatingTo { get; set; }
        /// <summary>
        /// Column Orders
        /// </summary>
        public ColumnOrder[] ColumnOrders { get; set; }
        /// <summary>
        /// Group List
        /// </summary>
        public List<System.Guid> GroupList { get; set; }
        /// <summary>
        /// Identifiers Count
        /// </summary>
        public int IdentifiersCount { get; set; }
        /// <summary>
        /// Matches Count
        /// </summary>
        public int MatchesCount { get; set; }
        /// <summary>
        /// Percentiles Count
        /// </summary>
        public int PercentilesCount { get; set; }
        /// <summary>
        /// Security Type
        /// </summary>
        public string SecurityType { get; set; }
        /// <summary>
        /// Comparison Type
        /// </summary>
        public string ComparisonType { get; set; }
        /// <summary>
        /// Search Fields
        /// </summary>
        public Dictionary<string, string> SearchFields { get; set; }
        /// <summary>
        /// Percentile Scale
        /// </summary>
        public int PercentileScale { get; set; }
    }
}
