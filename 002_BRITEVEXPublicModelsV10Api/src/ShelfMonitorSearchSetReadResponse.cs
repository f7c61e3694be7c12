/*
 * A response pairing a ShelfMonitorSearchSet with an alert level whose default, NotSet, is 0.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSearchSetReadResponse
    {
        public ShelfMonitorSearchSet ShelfMonitorSearchSet { get; set; }

        public ShelfMonitorAlertLevel ShelfMonitorAlertLevel { get; set; }
    }
}
