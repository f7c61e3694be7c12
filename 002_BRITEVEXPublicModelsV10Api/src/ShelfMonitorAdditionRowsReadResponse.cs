/*
 * Wraps a list of ShelfMonitorSetAddition, and each constructor sets it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorAdditionRowsReadResponse
    {
        public List<ShelfMonitorSetAddition> ShelfMonitorSetAdditions { get; set; }

        /// <summary>
        /// Stores the given list reference as it is, so passing null leaves
        /// ShelfMonitorSetAdditions null.
        /// </summary>
        public ShelfMonitorAdditionRowsReadResponse(List<ShelfMonitorSetAddition> shelfMonitorSetAdditions)
        {
            ShelfMonitorSetAdditions = shelfMonitorSetAdditions;
        }

        /// <summary>
        /// Starts with an empty list so that callers can add entries without first checking for
        /// null.
        /// </summary>
        public ShelfMonitorAdditionRowsReadResponse()
        {
            ShelfMonitorSetAdditions = new List<ShelfMonitorSetAddition>();
        }
    }
}
