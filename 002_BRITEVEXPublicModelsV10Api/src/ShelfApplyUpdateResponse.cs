using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Contract result from the shelf apply update request.
    /// </summary>
    public class ShelfApplyUpdateResponse
    {
        /// <summary>
        /// Indicates whether the shelf has been activated, deactivated, etc...
        /// </summary>
        public string Status { get; set; }
    }
}
