/*
 * Carries the same two integer ids as RecommendationReasonSecurityMapping in a separate request
 * type, and an id that is never set reads as 0.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonSecurityMappingCreateRequest
    {
        public int RecommendationReasonId { get; set; }
        public int SecurityTypeId { get; set; }
        
        public RecommendationReasonSecurityMappingCreateRequest() { }
        
    }
}
