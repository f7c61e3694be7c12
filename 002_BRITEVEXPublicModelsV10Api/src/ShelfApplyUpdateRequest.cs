using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Contract for the Client Shelf Apply update request
    /// </summary>
    public class ShelfApplyUpdateRequest
    {
        /// <summary>
        /// Indication of whether or not the Shelf should be applied.
        /// </summary>
        public bool ApplyClientShelf { get; set; }
    }
}
