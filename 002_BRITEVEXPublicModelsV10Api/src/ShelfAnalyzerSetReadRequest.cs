/*
 * Holds the query input for a shelf analyzer set: security type, manufacturer, security,
 * peer-rating range, comparison type and selected search strings.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerSetReadRequest
    {
        public int SecurityTypeId { get; set; }
        public string Manufacturer { get; set; }
        public int SecurityId { get; set; }
        public int PeerRatingFrom { get; set; }
        public int PeerRatingTo { get; set; }
        /// <summary>
        /// Reads as 0 when it is not set, which falls outside the enum's defined 1 to 3.
        /// </summary>
        public ComparisonType.Id ComparisonTypeId { get; set; }
        public List<string> SelectedSearchValuesList { get; set; }
    }
}
