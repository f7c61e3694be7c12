/*
 * Nests the Id enum, whose members run 1 to 3, so an unset default of 0 matches none of them.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ComparisonType
    {
        public enum Id
        {
            ComparisonTypeShelfShelf = 1,
            ComparisonTypeShelfUniverse = 2,
            ComparisonTypeUniverseUniverse = 3
        }
    }
}
