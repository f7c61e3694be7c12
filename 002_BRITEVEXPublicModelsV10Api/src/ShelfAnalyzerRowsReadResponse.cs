/*
 * Wraps a list of ShelfAnalyzerRow, and each constructor sets it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerRowsReadResponse
    {
        public List<ShelfAnalyzerRow> ShelfAnalyzerRows { get; set; }

        /// <summary>
        /// Stores the given list reference as it is, so passing null leaves ShelfAnalyzerRows null.
        /// </summary>
        public ShelfAnalyzerRowsReadResponse(List<ShelfAnalyzerRow> shelfAnalyzerRows)
        {
            ShelfAnalyzerRows = shelfAnalyzerRows;
        }

        /// <summary>
        /// Starts with an empty list so that callers can add rows without first checking for null.
        /// </summary>
        public ShelfAnalyzerRowsReadResponse()
        {
            ShelfAnalyzerRows = new List<ShelfAnalyzerRow>();
        }
    }
}
