/*
 * Returns a list of RecommendationReason items together with the AllowRecommendations and
 * AllowDisclosures flags. Until they are set, the list is null and both flags are false.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonsReadResponse
    {
        public RecommendationReasonsReadResponse() { }
        
        public List<RecommendationReason> RecommendationReasonList { get; set; }
        
        public bool AllowRecommendations { get; set; }
        
        public bool AllowDisclosures { get; set; }
        
    }
}
