/*
 * Wraps a list of ShelfMonitorSetDeletion, and each constructor sets it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorDeletionRowsReadResponse
    {
        public List<ShelfMonitorSetDeletion> ShelfMonitorSetDeletions { get; set; }

        /// <summary>
        /// Stores the given list reference as it is, so passing null leaves
        /// ShelfMonitorSetDeletions null.
        /// </summary>
        public ShelfMonitorDeletionRowsReadResponse(List<ShelfMonitorSetDeletion> shelfMonitorSetDeletions)
        {
            ShelfMonitorSetDeletions = shelfMonitorSetDeletions;
        }

        /// <summary>
        /// Starts with an empty list so that callers can add entries without first checking for
        /// null.
        /// </summary>
        public ShelfMonitorDeletionRowsReadResponse()
        {
            ShelfMonitorSetDeletions = new List<ShelfMonitorSetDeletion>();
        }
    }
}
