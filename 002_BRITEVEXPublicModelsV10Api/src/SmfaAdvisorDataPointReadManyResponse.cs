/*
 * An advisor-level read response with the same shape as
 * SmfaConfigurationDataPointReadManyResponse, reusing AvailableDataPoint.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class SmfaAdvisorDataPointReadManyResponse
    {
        public List<AvailableDataPoint> AvailableDataPoints { get; set; }
        public List<string> SelectedDataPoints { get; set; }
    }
}
