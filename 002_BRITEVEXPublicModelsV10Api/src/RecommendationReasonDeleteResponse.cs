/*
 * Has no properties, so System.Text.Json writes an instance as an empty object.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class RecommendationReasonDeleteResponse
    {
        public RecommendationReasonDeleteResponse() { }
        
    }
}
