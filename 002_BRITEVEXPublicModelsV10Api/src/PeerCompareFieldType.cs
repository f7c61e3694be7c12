/*
 * Field roles for peer comparison, numbered explicitly from 1 to 7, so the default value 0 matches
 * no member.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum PeerCompareFieldType
    {
        Match = 1,
        Identifier = 2,
        Reveal = 3,
        Measure = 4,
        MeasureTimes100 = 5,
        MeasureLessIsMore = 6,
        MeasureTimes100LessIsMore = 7

    }
}
