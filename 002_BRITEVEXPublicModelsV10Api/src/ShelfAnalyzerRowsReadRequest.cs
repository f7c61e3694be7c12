/*
 * Holds the filter, sort and paging input for reading shelf analyzer rows: security type,
 * comparison type, manufacturer, security, peer-rating range, column order, group ids and three
 * counts.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerRowsReadRequest
    {
        public int SecurityTypeId { get; set; }
        /// <summary>
        /// When this is not sent it reads as 0, which is outside the defined ComparisonType.Id
        /// members 1 to 3.
        /// </summary>
        public ComparisonType.Id ComparisonTypeId { get; set; }
        public bool SortMeasuresByValue { get; set; }
        public string Manufacturer { get; set; }
        public int SecurityId { get; set; }
        public int PeerRatingFrom { get; set; }
        public int PeerRatingTo { get; set; }
        /// <summary>
        /// Skip and Take are plain ints with no range check in this type, and both default to 0.
        /// </summary>
        public int Skip { get; set; }
        public int Take { get; set; }
        public ColumnOrder[] ColumnOrders { get; set; }
        public List<System.Guid> GroupList { get; set; }
        
        public int IdentifiersCount { get; set; }
        public int MatchesCount { get; set; }
        public int PercentilesCount { get; set; }
    }
}
