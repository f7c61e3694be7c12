/*
 * Names four states: two entry stages, InvestorInfo and EventDetails, and two outcomes, Success
 * and Failure.
 */
namespace BRITEVEX.PC.Blazor.Pages
{
    public enum ComplianceEntryState
    {
        InvestorInfo,
        EventDetails,
        Success,
        Failure
    }
}
