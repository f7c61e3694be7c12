/*
 * Names three states, PeerGroupList, SecuritySliders and ComplianceEntry. PeerGroupList is value
 * zero, so it is the default.
 */
namespace BRITEVEX.PC.Blazor.Pages
{
    public enum PeerCompareState
    {
        PeerGroupList,
        SecuritySliders,
        ComplianceEntry
    }
}
