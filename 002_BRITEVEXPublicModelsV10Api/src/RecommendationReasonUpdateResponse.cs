/*
 * Wraps one returned RecommendationReason, which the empty constructor leaves null until it is
 * assigned.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonUpdateResponse
    {
        public RecommendationReasonUpdateResponse() { }
        
        public RecommendationReason RecommendationReason { get; set; }
        
    }
}
