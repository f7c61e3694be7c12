/*
 * Declares reading and saving peer compare field settings, both scoped to a single security type
 * id.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IPeerCompareFieldSettingService
{
    Task<List<PeerCompareFieldSetting>> GetMany(int securityTypeId);
    Task<bool> Save(int securityTypeId, List<PeerCompareFieldSetting> peerCompareFieldSettings);
}
