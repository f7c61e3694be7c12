/*
 * Result kinds numbered implicitly: Success is 0, Failure 1 and Warning 2.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfIngestionResultType
    {
        Success,
        Failure,
        Warning,
    }
}
