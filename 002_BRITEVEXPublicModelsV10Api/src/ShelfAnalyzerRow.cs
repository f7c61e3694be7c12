/*
 * Represents one shelf analyzer result row as string, reveal, percentile, measure and match value
 * lists, plus an overall percentile, a peer rating and an on-shelf flag.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerRow
    {
        public List<string> Identifiers { get; set; }
        public List<PeerCompareRowReveal> Reveals { get; set; }
        /// <summary>
        /// Each entry is nullable, so a missing percentile stays null instead of becoming 0.
        /// </summary>
        public List<double?> Percentiles { get; set; }
        public List<PeerCompareRowMeasure> PeerCompareRowMeasures { get; set; }
        public double? OverallPercentile { get; set; }
        public int? PeerRating { get; set; }
        public bool OnShelf { get; set; }
        public List<string> MatchValues { get; set; }
    }
}
