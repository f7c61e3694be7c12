/*
 * Defines the request and response for creating a compliance event. The request gathers the
 * investor, the advisor, the chosen security and its peer-group securities, notes, compliance
 * checks, slider data and reveal pairs. The response returns two PDF documents as raw bytes.
 * EventSecurity and Investor sit outside the regions but are used by the request.
 */
using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

#region Requests

public class Advisor
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
}

/// <summary>
/// Has the same Heading and Content shape as ComplianceEventNote.
/// </summary>
public class AdvisorNotePeerCompare
{
    public string Heading { get; set; }
    public string Content { get; set; }
}

/// <summary>
/// Mirrors ComplianceEventCheck: a check's text plus whether it was selected.
/// </summary>
public class ComplianceCheck
{
    public string CheckText { get; set; }
    public bool CheckSelected { get; set; }
}

public class ComplianceEventCreateRequest
{
    public EventType EventType { get; set; }
    public DateTime Current_Date { get; set; }
    public Investor Investor { get; set; }
    public Advisor Advisor { get; set; }
    public EventSecurity Security { get; set; }
    public List<EventSecurity> PeerGroupSecurities { get; set; }
    /// <summary>
    /// PeerGroupCount is text, while SecurityInTypeCount below is an int.
    /// </summary>
    public string PeerGroupCount { get; set; }
    public bool PeerRatingEnabled { get; set; }
    public string Account_Number { get; set; }
    public string Client_ID { get; set; }
    public List<AdvisorNotePeerCompare> Notes { get; set; }
    public List<string> SecurityMeasureNames { get; set; }
    public List<string> AttributeComparisons { get; set; }
    public bool Persist { get; set; }
    public string SubjectId { get; set; }
    public string SecurityTypeName { get; set; }
    public string Email { get; set; }
    public string LanguageCode { get; set; }
    public string DelegateName { get; set; }
    public string DelegateSubjectId { get; set; }
    public string DelegateCustomerCode { get; set; }
    public string CurrentCustomerCode { get; set; }
    public string ParentCustomerCode { get; set; }
    public List<ComplianceCheck> ComplianceChecks { get; set; }
    public int SecurityInTypeCount { get; set; }
    public List<PeerGroupMatch> PeerGroupMatches { get; set; }
    public List<SliderDataSet> SliderDataSets { get; set; }
    public List<Reveal> Reveals { get; set; }
}
/// <summary>
/// Being a positional record, two Reveal values with the same Key and Value compare equal, unlike
/// the class-based models here.
/// </summary>
public record Reveal(string Key, string Value);

public class PeerGroupMatch
{
    public string MatchLabel { get; set; }
    public string MatchValue { get; set; }
}

/// <summary>
/// Every numeric field is a nullable double, so a missing value stays null rather than becoming
/// zero. The main, low, high and median values each have a matching label.
/// </summary>
public class SliderDataSet
{
    public string Label { get; set; }
    public string Title { get; set; }
    public double? Value { get; set; }
    public string LowLabel { get; set; }
    public string HighLabel { get; set; }
    public string MedianLabel { get; set; }
    public double? LowValue { get; set; }
    public double? HighValue { get; set; }
    public double? MedianValue { get; set; }
}

#endregion

#region Responses

public class ComplianceEventCreateResponse
{
    /// <summary>
    /// Both PDFs are plain byte arrays that nothing here initializes, so either stays null unless
    /// it is set.
    /// </summary>
    public byte[] ReasonsWhyLetterPDFByteData { get; set; }
    public byte[] InvestorLetterPDFByteData { get; set; }
}

#endregion

public class EventSecurity
{
    public string Type { get; set; }
    public string Name { get; set; }
    public string SecurityCompany { get; set; }
    public string SecurityCode { get; set; }
    public string PeerRating { get; set; }
    /// <summary>
    /// MeasureValues holds text, unlike the double? measures on PeerCompareRow.
    /// </summary>
    public List<string> MeasureValues { get; set; }
}

public class Investor
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
}
