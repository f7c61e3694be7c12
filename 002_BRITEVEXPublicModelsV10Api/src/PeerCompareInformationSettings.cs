/*
 * Defines per-security-type field display settings and the read and update messages for them, plus
 * four field-info types for match, identifier, reveal and measure columns. The four field-info
 * classes have identical members. Each links to its PeerCompareType by both a Guid and a
 * navigation property.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class PeerCompareFieldSetting
{
    public int Id { get; set; }
    public int SecurityTypeId { get; set; }
    public PeerCompareFieldType PeerCompareFieldType { get; set; }
    /// <summary>
    /// String members start as empty strings, not null. Order and ColumnWidthPercent are plain ints
    /// with no range checks, so nothing here keeps widths within any total.
    /// </summary>
    public string DataPointName { get; set; } = string.Empty;
    public string Label { get; set; } = string.Empty;
    public string Categorization { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int Order { get; set; }
    public int ColumnWidthPercent { get; set; }
    public bool IsNameIdentifier { get; set; }
    public bool IsComplianceIdentifier { get; set; }
}

public class PeerCompareFieldInfoMatch
{
    public int Id { get; set; }
    public Guid PeerCompareTypeId { get; set; }
    public string Label { get; set; } = string.Empty;
    public string Categorization { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int Order { get; set; }
    public int ColumnWidthPercent { get; set; }
    /// <summary>
    /// Each new field-info instance gets its own empty PeerCompareType, which starts only empty
    /// lists, so construction does not recurse.
    /// </summary>
    public PeerCompareType PeerCompareType { get; set; } = new();
}

public class PeerCompareFieldInfoIdentifier
{
    public int Id { get; set; }
    public Guid PeerCompareTypeId { get; set; }
    public string Label { get; set; } = string.Empty;
    public string Categorization { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int Order { get; set; }
    public int ColumnWidthPercent { get; set; }
    public PeerCompareType PeerCompareType { get; set; } = new();
}

public class PeerCompareFieldInfoReveal
{
    public int Id { get; set; }
    public Guid PeerCompareTypeId { get; set; }
    public string Label { get; set; } = string.Empty;
    public string Categorization { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int Order { get; set; }
    public int ColumnWidthPercent { get; set; }
    public PeerCompareType PeerCompareType { get; set; } = new();
}

public class PeerCompareFieldInfoMeasure
{
    public int Id { get; set; }
    public Guid PeerCompareTypeId { get; set; }
    public string Label { get; set; } = string.Empty;
    public string Categorization { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public int Order { get; set; }
    public int ColumnWidthPercent { get; set; }
    public PeerCompareType PeerCompareType { get; set; } = new();
}

public class PeerCompareFieldSettingsReadResponse
{
    /// <summary>
    /// This list starts null, unlike the initialized lists on the field-info types.
    /// </summary>
    public System.Collections.Generic.List<PeerCompareFieldSetting> PeerCompareFieldSettingList { get; set; }
}

public class PeerCompareFieldSettingsUpdateRequest
{
    /// <summary>
    /// SecurityTypeId sits beside the list, and nothing here checks that each setting's own
    /// SecurityTypeId matches it.
    /// </summary>
    public int SecurityTypeId { get; set; }
    public System.Collections.Generic.List<PeerCompareFieldSetting> PeerCompareFieldSettings { get; set; }
}

public class PeerCompareFieldSettingsUpdateResponse
{
    public bool Success { get; set; }
}
