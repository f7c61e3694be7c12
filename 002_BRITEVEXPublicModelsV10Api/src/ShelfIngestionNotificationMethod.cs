/*
 * Shelf ingestion notification choices, with ClientConfiguredMethod at 0; Email here is 2, unlike
 * IngestionNotificationMethod.Email at 1.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfIngestionNotificationMethod
    {
        ClientConfiguredMethod = 0,
        ApiOnly = 1,
        Email = 2,
        Immediately = 3,
    }
}
