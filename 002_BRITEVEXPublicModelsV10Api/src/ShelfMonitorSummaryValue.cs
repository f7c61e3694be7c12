/*
 * Represents one summary figure by its id, category name, integer value, chart id and a color held
 * as a string.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSummaryValue
    {
        public int Id { get; set; }
        public string CategoryName { get; set; }
        public int Value { get; set; }
        public int ChartId { get; set; }
        public string ColorString { get; set; }
    }
}
