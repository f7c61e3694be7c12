/*
 * Serves as the base for one value in a shelf monitor row, keyed by a Guid, carrying a
 * ShelfMonitorRowInfoId and an order.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorRowField
    {
        public System.Guid Id { get; set; }

        public System.Guid ShelfMonitorRowInfoId { get; set; }

        public int Order { get; set; }

        public string Value { get; set; }
    }
}
