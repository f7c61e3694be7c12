/*
 * Holds one security type's shelf count, name and compliance identifier numbers, its four
 * field-info lists and its peer compare groups. Every list starts empty, and the same fields
 * reappear flattened on PeerCompareSet.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class PeerCompareType
{
    public int SecurityTypeId { get; set; }
    public int ShelfCount { get; set; }
    public int NameIdentifier { get; set; }
    public int ComplianceIdentifier { get; set; }

    public List<PeerCompareFieldInfoMatch> PeerCompareFieldInfoMatches { get; set; } = new();
    public List<PeerCompareFieldInfoIdentifier> PeerCompareFieldInfoListIdentifiers { get; set; } = new();
    public List<PeerCompareFieldInfoReveal> PeerCompareFieldInfoListReveals { get; set; } = new();
    public List<PeerCompareFieldInfoMeasure> PeerCompareFieldInfoListMeasures { get; set; } = new();
    public List<PeerCompareGroup> PeerCompareGroupList { get; set; } = new();
}
