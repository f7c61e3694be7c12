/*
 * Adds no members, so only its type sets it apart from ShelfMonitorRowField.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorRowReveal : ShelfMonitorRowField
    {
    }
}
