/*
 * Pairs a RecommendationReasonId with a SecurityTypeId as plain integers, and both read as 0 until
 * they are set.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonSecurityMapping
    {
        public int RecommendationReasonId { get; set; }
        public int SecurityTypeId { get; set; }
        
        public RecommendationReasonSecurityMapping() { }
        
    }
}
