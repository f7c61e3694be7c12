/*
 * Models peer compare data as a parent-child graph. A group holds ordered match values and rows,
 * and each row holds ordered identifier, reveal, measure and two percentile lists. Every child
 * carries both a Guid key and a navigation property back to its parent. The lists and parent
 * references on groups and rows start as new empty objects rather than null.
 */
using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class PeerCompareGroup
{
    public Guid PeerCompareTypeId { get; set; }
    /// <summary>
    /// Because of these initializers, a new group comes with empty lists and its own empty
    /// PeerCompareType, so reading them never meets null until code assigns null.
    /// </summary>
    public List<PeerCompareGroupMatchValue> PeerCompareGroupMatchValues { get; set; } = new();
    public List<PeerCompareRow> PeerCompareRows { get; set; } = new();
    public PeerCompareType PeerCompareType { get; set; } = new();
}

public class PeerCompareGroupMatchValue
{
    public Guid Id { get; set; }
    public int Order { get; set; }
    public string Value { get; set; }
    public Guid PeerCompareGroupId { get; set; }
    public PeerCompareGroup PeerCompareGroup { get; set; }
}

public class PeerCompareRow
{
    public Guid Id { get; set; }
    public Guid PeerCompareGroupId { get; set; }
    public int SecurityId { get; set; }
    public string Manufacturer { get; set; } = string.Empty;
    public bool OnShelf { get; set; }
    public double? OverallPercentile { get; set; }
    public double? OverallPercentileShelf { get; set; }
    public int? PeerRating { get; set; }
    public int? PeerRatingShelf { get; set; }
    public List<PeerCompareRowIdentifier> PeerCompareRowIdentifiers { get; set; } = new();
    public List<PeerCompareRowReveal> PeerCompareRowReveals { get; set; } = new();
    public List<PeerCompareRowMeasure> PeerCompareRowMeasures { get; set; } = new();
    public List<PeerCompareRowPercentileAll> PeerCompareRowPercentilesAll { get; set; } = new();
    public List<PeerCompareRowPercentileShelf> PeerCompareRowPercentilesShelf { get; set; } = new();
    /// <summary>
    /// Creating a row also creates an empty PeerCompareGroup, and through it an empty
    /// PeerCompareType. Construction stops there because PeerCompareType starts with an empty group
    /// list rather than new groups.
    /// </summary>
    public PeerCompareGroup PeerCompareGroup { get; set; } = new();
}

/// <summary>
/// Identifier and reveal entries share PeerCompareRowField, whose Value is text; measures and
/// percentiles hold double? values instead.
/// </summary>
public class PeerCompareRowIdentifier : PeerCompareRowField
{
}

public class PeerCompareRowReveal : PeerCompareRowField
{
}

/// <summary>
/// The All and Shelf variants add no members, so only the subclass tells which of a row's lists an
/// entry belongs to.
/// </summary>
public class PeerCompareRowPercentileAll : PeerCompareRowPercentile
{
}

public class PeerCompareRowPercentileShelf : PeerCompareRowPercentile
{
}

public class PeerCompareRowField
{
    public Guid Id { get; set; }
    public Guid PeerCompareRowId { get; set; }
    public int Order { get; set; }
    public string Value { get; set; }
    public PeerCompareRow PeerCompareRow { get; set; }
}

public class PeerCompareRowMeasure
{
    public Guid Id { get; set; }
    public Guid PeerCompareRowId { get; set; }
    public int Order { get; set; }
    public double? Value { get; set; }
    public PeerCompareRow PeerCompareRow { get; set; }
}

public class PeerCompareRowPercentile
{
    public Guid Id { get; set; }
    public Guid PeerCompareRowId { get; set; }
    public int Order { get; set; }
    public double? Value { get; set; }
    public PeerCompareRow PeerCompareRow { get; set; }
}
