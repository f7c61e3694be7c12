/*
 * Models for reading and updating data-point selections: the read response gives available points,
 * each with a name and display name, plus the selected names; the update request sends names for
 * one security type id and gets back a Success flag.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class AvailableDataPoint
    {
        public string DataPointName { get; set; }
        public string DisplayName { get; set; }
    }

    public class SmfaConfigurationDataPointReadManyResponse
    {
        public List<AvailableDataPoint> AvailableDataPoints { get; set; }
        public List<string> SelectedDataPoints { get; set; }
    }

    public class SmfaConfigurationDataPointUpdateManyRequest
    {
        public int SecurityTypeId { get; set; }
        public List<string> DataPointNames { get; set; }
    }

    public class SmfaConfigurationDataPointUpdateManyResponse
    {
        public bool Success { get; set; }
    }
}
