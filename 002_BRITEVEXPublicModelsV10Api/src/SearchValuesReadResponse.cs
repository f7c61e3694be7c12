/*
 * Returns a list of SearchValues, and the constructor leaves SearchValuesList null until it is
 * assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class SearchValuesReadResponse
    {
        public SearchValuesReadResponse() { }
        public List<SearchValues> SearchValuesList { get; set; }
    }
}
