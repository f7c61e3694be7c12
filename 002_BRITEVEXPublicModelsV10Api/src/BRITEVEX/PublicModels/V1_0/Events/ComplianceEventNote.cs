/*
 * Holds one heading and content pair, as an entry in ComplianceEventNotification.Notes.
 */
namespace BRITEVEX.PublicModels.V1_0.Events;

public class ComplianceEventNote
{
    public string Heading { get; set; }
    public string Content { get; set; }
}
