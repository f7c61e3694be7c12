/*
 * Declares reading and updating data point names by security type only, without an advisor email.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface ISmfaConfigurationDataPointService
{
    Task<SmfaConfigurationDataPointReadManyResponse> ReadMany(int securityTypeId);
    Task<bool> UpdateMany(int securityTypeId, List<string> dataPointNames);
}
