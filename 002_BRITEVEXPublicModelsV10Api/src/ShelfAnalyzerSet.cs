/*
 * Describes a shelf analyzer result set through label lists for identifiers, reveals, percentiles
 * and matches, a total row count, group ids, a data provider name and an optional as-of date.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerSet
    {
        public List<string> IdentifierLabels { get; set; }
        public List<PeerCompareFieldInfoReveal> RevealLabels { get; set; }
        public List<string> PercentileLabels { get; set; }
        public int CountRowsTotal { get; set; }
        public List<System.Guid> GroupList { get; set; }
        public List<string> PeerCompareFieldInfoMatchesLabels { get; set; }
        public string DataProvider { get; set; }
        /// <summary>
        /// This is nullable, so an absent as-of date stays null instead of DateTime.MinValue.
        /// </summary>
        public System.Nullable<System.DateTime> AsOf { get; set; }
        
    }
}
