/*
 * Contract for posting a compliance event request and receiving the generated PDF data.
 */
using BRITEVEX.PublicModels.V1_0.Api;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services
{
    public interface IComplianceEventService
    {
        Task<ComplianceEventCreateResponse> GenerateCompliancePDFs(ComplianceEventCreateRequest readRequestComplianceEvent);
    }
}
