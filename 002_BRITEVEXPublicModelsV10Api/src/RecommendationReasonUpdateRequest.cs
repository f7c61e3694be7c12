/*
 * Wraps one RecommendationReason to send in, which is null after the empty constructor until
 * assigned.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonUpdateRequest
    {
        public RecommendationReasonUpdateRequest() { }
        
        public RecommendationReason RecommendationReason { get; set; }
        
    }
}
