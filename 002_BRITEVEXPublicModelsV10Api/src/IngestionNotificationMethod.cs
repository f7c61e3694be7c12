/*
 * The only notification choice is Email, set to 1, so the default value 0 names no member.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum IngestionNotificationMethod
    {
        Email = 1
    }
}
