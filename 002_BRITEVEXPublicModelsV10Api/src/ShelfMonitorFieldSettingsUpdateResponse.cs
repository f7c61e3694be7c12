/*
 * Reports the outcome as one Success flag, which stays false until it is set.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorFieldSettingsUpdateResponse
    {
        public bool Success { get; set; }
    }
}
