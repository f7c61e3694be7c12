/*
 * Tenant settings travel as EditableSetting entries, each with a category, name and value type,
 * with default, current and edited values held as strings, plus two role flags and a flag to hide
 * the value.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class EditableSetting
    {
        public string SettingCategory { get; set; }
        public string SettingName { get; set; }
        public string SettingValueType { get; set; }
        public string DefaultValue { get; set; }
        public string CurrentValue { get; set; }
        public string EditedValue { get; set; }
        public bool DalbezaAdminSetting { get; set; }
        public bool DalbezaTechSetting { get; set; }
        public bool HideSettingValue { get; set; }
    }

    public class TenantSettingsReadResponse
    {
        public List<EditableSetting> EditableSettings { get; set; }
    }
}
