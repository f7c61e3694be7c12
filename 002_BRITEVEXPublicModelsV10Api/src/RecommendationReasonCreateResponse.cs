/*
 * Returns one RecommendationReason, which stays null after the empty constructor until it is
 * assigned.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonCreateResponse
    {
        public RecommendationReasonCreateResponse() { }
        
        public RecommendationReason RecommendationReason { get; set; }
        
    }
}
