/*
 * NotSet takes 0, the enum default, ahead of Canada at 1 and Usa at 2.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum Jurisdiction
    {
        NotSet,
        Canada,
        Usa
    }
}
