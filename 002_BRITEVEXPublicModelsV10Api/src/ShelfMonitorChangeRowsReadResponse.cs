/*
 * Wraps a list of ShelfMonitorSetChange, and each constructor sets it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorChangeRowsReadResponse
    {
        public List<ShelfMonitorSetChange> ShelfMonitorSetChanges { get; set; }

        /// <summary>
        /// Stores the given list reference as it is, so passing null leaves ShelfMonitorSetChanges
        /// null.
        /// </summary>
        public ShelfMonitorChangeRowsReadResponse(List<ShelfMonitorSetChange> shelfMonitorSetChanges)
        {
            ShelfMonitorSetChanges = shelfMonitorSetChanges;
        }

        /// <summary>
        /// Starts with an empty list so that callers can add entries without first checking for
        /// null.
        /// </summary>
        public ShelfMonitorChangeRowsReadResponse()
        {
            ShelfMonitorSetChanges = new List<ShelfMonitorSetChange>();
        }
    }
}
