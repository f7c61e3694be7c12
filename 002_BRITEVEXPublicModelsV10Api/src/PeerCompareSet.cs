using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

/// <summary>
/// Everything needed to render a peer compare report and the actions allowed on it for a client.
/// </summary>
public class PeerCompareSet
{
    /// <summary>The identifier to retrieve more data.</summary>
    public int SecurityId { get; set; }

    /// <summary>The number of mutual funds.</summary>
    public int ShelfCount { get; set; }

    /// <summary>The security type control id this data pertains to.</summary>
    public int SecurityTypeId { get; set; }

    /// <summary>The record that determines the fund name.</summary>
    public int NameIdentifier { get; set; }

    /// <summary>The record that determines the compliance distribution name.</summary>
    public int ComplianceIdentifier { get; set; }

    /// <summary>The name of the current report.</summary>
    public string SecurityTypeName { get; set; } = string.Empty;

    /// <summary>The most preferred set of customer(s).</summary>
    public string PriorityManufacturer { get; set; } = string.Empty;

    /// <summary>If true then ok to provide peer rating.</summary>
    public bool AllowPeerRatingInPeerCompare { get; set; }

    /// <summary>If true then ok to allow recommendations.</summary>
    public bool AllowRecommendations { get; set; }

    /// <summary>If true then ok to email reason when recommendation.</summary>
    public bool RecommendationAllowInvestorEmail { get; set; }

    /// <summary>If true then a reason is required when a recommendation made.</summary>
    public bool RecommendationRequiresInvestorEmail { get; set; }

    /// <summary>If true then ok to allow disclosures.</summary>
    public bool AllowDisclosures { get; set; }

    /// <summary>If true then ok to print disclosures.</summary>
    public bool AllowPDF { get; set; }

    /// <summary>If true then ok to enter the client id.</summary>
    public bool AllowClientId { get; set; }

    /// <summary>If true then ok to enter the account number.</summary>
    public bool AllowAccountNumber { get; set; }

    /// <summary>If true then client id is required for recommendations.</summary>
    public bool RecommendationRequiresClientId { get; set; }

    /// <summary>If true then client id is required for disclosures.</summary>
    public bool DisclosureRequiresClientId { get; set; }

    /// <summary>If true then account number is required for recommendations.</summary>
    public bool RecommendationRequiresAccountNumber { get; set; }

    /// <summary>If true then account number is required for disclosures.</summary>
    public bool DisclosureRequiresAccountNumber { get; set; }

    /// <summary>If true then only funds on the client's shelf are to be retrieved.</summary>
    public bool RestrictPeerCompareToClientShelfOnly { get; set; }

    /// <summary>If true then only funds on the client's shelf can be actioned.</summary>
    public bool RestrictActionsToShelf { get; set; }

    /// <summary>The date holdings were taken if available.</summary>
    public DateTime? AsOf { get; set; }

    /// <summary>The list of possible reasons to describe why a recommendation has been made.</summary>
    public List<RecommendationReason> RecommendationReasons { get; set; }

    /// <summary>The list of notes the advisor is to confirm having read before continuing.</summary>
    public List<ClientRequiredAdvisorNote> ClientRequiredAdvisorNotes { get; set; }

    /// <summary>The compliance checks to be provided must be confirmed by the advisor.</summary>
    public bool ComplianceChecksMandatory { get; set; }

    /// <summary>Whether to Peer Compare to ignore NA values from the client's qualifier.</summary>
    public bool PeerCompareIgnoreNA { get; set; }

    /// <summary>Client's current IgnoreNA setting from SQODAdminService in the QOD Legacy Server.</summary>
    public bool PeerCompareIgnoreNA_LastQOD_DoNotEdit { get; set; }

    /// <summary>The collection of all the available field names to display to the advisor.</summary>
    public List<PeerCompareFieldInfoMatch> PeerCompareFieldInfoMatches { get; set; } = new();

    /// <summary>The collection of all the available field names to display to the advisor.</summary>
    public List<PeerCompareFieldInfoIdentifier> PeerCompareFieldInfoListIdentifiers { get; set; } = new();

    /// <summary>The collection of all the available field names to display to the advisor.</summary>
    public List<PeerCompareFieldInfoReveal> PeerCompareFieldInfoListReveals { get; set; } = new();

    /// <summary>The collection of all the available field names to display to the advisor.</summary>
    public List<PeerCompareFieldInfoMeasure> PeerCompareFieldInfoListMeasures { get; set; } = new();

    /// <summary>The collection of grouping labels</summary>
    public List<string> PeerCompareGroupMatchValues { get; set; } = new();

    /// <summary>The main block of data for the Peer Compare report with the reveal and measures joined.</summary>
    /// <remarks>The PeerCompareFieldInfoLists may contain more fields which are intentionally not shown.</remarks>
    public List<PeerCompareRow> PeerCompareRows { get; set; } = new();

    /// <summary>The list of low floats for the measures.</summary>
    public List<double?> PeerCompareLowMeasures { get; set; } = new();

    /// <summary>The list of median floats for the measures.</summary>
    public List<double?> PeerCompareMedianMeasures { get; set; } = new();

    /// <summary>The list of high floats for the measures.</summary>
    public List<double?> PeerCompareHighMeasures { get; set; } = new();

    /// <summary>
    /// Integration flag sent with the peer compare data.
    /// </summary>
    public bool DocupaceUseIntegration { get; set; }
    /// <summary>
    /// Empty string rather than null by default.
    /// </summary>
    public string DataProvider { get; set; } = string.Empty;
}

public class PeerCompareSetReadResponse
{
    public PeerCompareSet PeerCompareSet { get; set; }
}
