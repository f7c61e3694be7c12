/*
 * Sends a security type id together with the ShelfMonitorFieldSetting list to update.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorFieldSettingsUpdateRequest
    {
        public int SecurityTypeId { get; set; }
        public List<ShelfMonitorFieldSetting> ShelfMonitorFieldSettings { get; set; }
    }
}
