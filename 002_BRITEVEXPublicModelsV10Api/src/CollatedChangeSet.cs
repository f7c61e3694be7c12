/*
 * Summarises one collated change set over a StartDate to EndDate window. It holds totals for
 * shelves, fields and changes, change counts split by kind (deletions, additions, basic info, fund
 * name, performance, sales and fees, suitability), and a results file carried as base64 text along
 * with its file type.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class CollatedChangeSet
{
    public int Id { get; set; }
    public DateTime RunDate { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public int ShelfCount { get; set; }
    public int FieldCount { get; set; }
    public int ChangeCount { get; set; }
    public int DeletionCount { get; set; }
    public int AdditionCount { get; set; }
    public int BasicInfoChangeCount { get; set; }
    public int FundNameChangeCount { get; set; }
    public int PerformanceChangeCount { get; set; }
    public int SalesAndFeeChangeCount { get; set; }
    public int SuitabilityChangeCount { get; set; }
    public string ResultsFileType { get; set; }
    public string ResultsBase64 { get; set; }
}
