/*
 * A response type with no properties, so it carries no data.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class SmfaAdvisorEmailResponse
    {
    }
}
