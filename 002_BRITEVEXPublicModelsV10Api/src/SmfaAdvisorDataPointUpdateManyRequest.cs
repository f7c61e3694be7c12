/*
 * Like SmfaConfigurationDataPointUpdateManyRequest, but it adds AdvisorEmail alongside the
 * security type id and the data-point names.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class SmfaAdvisorDataPointUpdateManyRequest
    {
        public int SecurityTypeId { get; set; }
        public string AdvisorEmail { get; set; }
        public List<string> DataPointNames { get; set; }
    }
}
