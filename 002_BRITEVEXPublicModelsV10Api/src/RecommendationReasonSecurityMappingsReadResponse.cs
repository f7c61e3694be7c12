/*
 * Returns a list of RecommendationReasonSecurityMapping records, and because the constructor does
 * not create the list, it stays null until assigned.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonSecurityMappingsReadResponse
    {
        public RecommendationReasonSecurityMappingsReadResponse() { }
        
        public List<RecommendationReasonSecurityMapping> RecommendationReasonSecurityMappingList { get; set; }
        
    }
}
