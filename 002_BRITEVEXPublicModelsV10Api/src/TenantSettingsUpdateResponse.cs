/*
 * Carries only a Success flag, which is false unless it is set.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class TenantSettingsUpdateResponse
    {
        public bool Success { get; set; }
    }
}
