/*
 * Identifier at 2 and Reveal at 3 use the same numbers as in PeerCompareFieldType, and nothing
 * sits at 0.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfMonitorFieldType
    {
        Identifier = 2,
        Reveal = 3
    }
}
