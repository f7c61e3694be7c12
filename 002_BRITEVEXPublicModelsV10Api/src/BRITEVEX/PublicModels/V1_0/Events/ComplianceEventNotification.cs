/*
 * Describes one compliance event for notification: its type, the advisor and investor names and
 * emails, the account, client and security it concerns, and attached checks and notes as arrays,
 * which stay null unless set.
 */
namespace BRITEVEX.PublicModels.V1_0.Events;

public class ComplianceEventNotification
{
    public string ComplianceEventType { get; set; }
    public string AdvisorName { get; set; }
    public string AdvisorEmail { get; set; }
    public string InvestorName { get; set; }
    public string InvestorEmail { get; set; }
    public string AccountNumber { get; set; }
    public string ClientId { get; set; }
    public string SecurityType { get; set; }
    public string SecurityName { get; set; }
    public ComplianceEventCheck[] Checks { get; set; }
    public ComplianceEventNote[] Notes { get; set; }
}
