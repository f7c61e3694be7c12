/*
 * Wraps one ShelfAnalyzerSet, which each constructor sets.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerSetReadResponse
    {
        public ShelfAnalyzerSet ShelfAnalyzerSet { get; set; }

        /// <summary>
        /// Stores the given reference, so passing null leaves ShelfAnalyzerSet null.
        /// </summary>
        public ShelfAnalyzerSetReadResponse(ShelfAnalyzerSet shelfAnalyzerSet)
        {
            ShelfAnalyzerSet = shelfAnalyzerSet;
        }

        /// <summary>
        /// Starts with a fresh ShelfAnalyzerSet whose lists are still null.
        /// </summary>
        public ShelfAnalyzerSetReadResponse()
        {
            ShelfAnalyzerSet = new ShelfAnalyzerSet();
        }
    }
}
