/*
 * Declares reading and saving shelf monitor field settings, each keyed by one security type id.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services
{
    public interface IShelfMonitorFieldSettingService
    {
        Task<List<ShelfMonitorFieldSetting>> GetMany(int securityTypeId);

        Task<bool> Save(int securityTypeId, List<ShelfMonitorFieldSetting> shelfMonitorFieldSettings);
    }
}
