/*
 * Two event kinds, numbered implicitly from zero: Recommendation is 0 and Disclosure is 1.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum EventType
    {
        Recommendation,
        Disclosure
    }
}
