/*
 * Reports the outcome as a single Success flag, which stays false until it is set explicitly.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonSecurityMappingCreateResponse
    {
        public RecommendationReasonSecurityMappingCreateResponse() { }
        
        public bool Success { get; set; }
        
    }
}
