/*
 * Describes one search value by its own Id, its SearchValuesSetId, IdMatch and a security type id,
 * plus search text and secondary filter text.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class SearchValues
    {
        public int Id { get; set; }
        public int SearchValuesSetId { get; set; }
        public int IdMatch { get; set; }
        public int SecurityTypeId { get; set; }
        public string SearchText { get; set; }
        public string SecondaryFilterText { get; set; }
        public SearchValues() { }
        
    }
}
