/*
 * Wraps one ShelfMonitorSet, which each constructor sets.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSetReadResponse
    {
        public ShelfMonitorSet ShelfMonitorSet { get; set; }

        /// <summary>
        /// Stores the given reference, so passing null leaves ShelfMonitorSet null.
        /// </summary>
        public ShelfMonitorSetReadResponse(ShelfMonitorSet shelfMonitorSet)
        {
            ShelfMonitorSet = shelfMonitorSet;
        }

        /// <summary>
        /// Starts with a fresh ShelfMonitorSet whose lists are still null.
        /// </summary>
        public ShelfMonitorSetReadResponse()
        {
            ShelfMonitorSet = new ShelfMonitorSet();
        }
    }
}
