using BRITEVEX.PublicModels.V1_0.Api;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services;

public interface IComplianceEventService
{
    /// <summary>
    /// Sends the investor and event details and returns the created event along with its PDFs.
    /// </summary>
    Task<ComplianceEventCreateResponse> GenerateCompliancePDFs(ComplianceEventCreateRequest readRequestComplianceEvent);
}
