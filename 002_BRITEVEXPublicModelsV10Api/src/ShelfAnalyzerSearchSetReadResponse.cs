/*
 * Wraps one ShelfAnalyzerSearchSet, which stays null until assigned because no constructor creates
 * it.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerSearchSetReadResponse
    {
        public ShelfAnalyzerSearchSet ShelfAnalyzerSearchSet { get; set; }
    }
}
