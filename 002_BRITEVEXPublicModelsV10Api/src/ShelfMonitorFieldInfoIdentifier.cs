/*
 * Adds no members, so only its type sets it apart from ShelfMonitorFieldInfo.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorFieldInfoIdentifier : ShelfMonitorFieldInfo
    {
    }
}
