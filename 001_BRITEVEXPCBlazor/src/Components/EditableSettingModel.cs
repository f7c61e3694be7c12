using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Components;

/// <summary>
/// Client view of one tenant setting: the setting itself plus the value the form edits in each
/// of its forms (yes/no, number, text) and whether the default is used instead.
/// </summary>
public class EditableSettingModel
{
    public EditableSetting editableSetting { get; set; }
    public bool useDefault { get; set; }
    public bool boolValue { get; set; }
    public int intValue { get; set; }
    public string strValue { get; set; } = string.Empty;
}

/// <summary>
/// Setting categories the client looks for by name (EditableSetting.SettingCategory).
/// </summary>
public enum EditableSettingCategory
{
    PeerCompareSettings
}

/// <summary>
/// Setting names the client looks for by name (EditableSetting.SettingName).
/// </summary>
public enum EditableSettingName
{
    ComplianceChecksMandatory
}
