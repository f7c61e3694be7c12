/*
 * Gathers the data for one security type: shelf count and date, data point count, identifier and
 * reveal column definitions, row info, and change, addition and deletion rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorType
    {
        public int SecurityTypeId { get; set; }
        public int ShelfCount { get; set; }
        public DateTime ShelfDate { get; set; }
        public int DataPointCount { get; set; }
        /// <summary>
        /// Uses the same column list types that ShelfMonitorSet uses for its column definitions.
        /// </summary>
        public List<ShelfMonitorFieldInfoIdentifier> ShelfMonitorFieldInfoListIdentifiers { get; set; }
        public List<ShelfMonitorFieldInfoReveal> ShelfMonitorFieldInfoListReveals { get; set; }
        public List<ShelfMonitorRowInfo> ShelfMonitorRowInfoList { get; set; }
        /// <summary>
        /// Each row kind holds a ShelfMonitorType reference. Pointing that reference back at this
        /// instance makes a cycle, which System.Text.Json rejects by default.
        /// </summary>
        public List<ShelfMonitorRowChange> ShelfMonitorRowChanges { get; set; }
        public List<ShelfMonitorRowAddition> ShelfMonitorRowAdditions { get; set; }
        public List<ShelfMonitorRowDeletion> ShelfMonitorRowDeletions { get; set; }
    }
}
