/*
 * Search kinds whose explicit values skip 2 and 4, so stored numbers must match these codes, not
 * member positions; 0 is Invalid.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum SearchType
    {
        Invalid = 0,
        Security = 1,
        Manufacturer = 3,
        SecurityType = 5,
        ComparisonType = 6,
        FindForPeerCompare = 7,
        ShelfAnalyzerSecurityType = 8,
        ShelfAnalyzerComparisonType = 9,
        ShelfMonitor = 10,
    }
}
