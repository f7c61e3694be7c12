/*
 * Declares reading and updating data point names for a security type and advisor email. UpdateMany
 * takes a list of names and returns a bool.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface ISmfaAdvisorDataPointService
{
    Task<SmfaAdvisorDataPointReadManyResponse> ReadMany(int securityTypeId, string advisorEmail);
    Task<bool> UpdateMany(int securityTypeId, string advisorEmail, List<string> dataPointNames);
}
