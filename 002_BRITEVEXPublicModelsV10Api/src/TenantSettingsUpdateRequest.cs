/*
 * Sends back the same EditableSetting list shape that TenantSettingsReadResponse returns.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class TenantSettingsUpdateRequest
    {
        public List<EditableSetting> EditableSettings { get; set; }
    }
}
