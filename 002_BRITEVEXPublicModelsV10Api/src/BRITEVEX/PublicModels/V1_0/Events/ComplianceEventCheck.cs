/*
 * Holds one check's text and whether it was selected, as an entry in
 * ComplianceEventNotification.Checks.
 */
namespace BRITEVEX.PublicModels.V1_0.Events;

public class ComplianceEventCheck
{
    public string CheckText { get; set; }
    public bool CheckSelected { get; set; }
}
