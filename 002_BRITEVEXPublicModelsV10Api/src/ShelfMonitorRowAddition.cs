/*
 * Records that one security was added on AddDate, linked to a ShelfMonitorType by id and by
 * reference.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorRowAddition
    {
        public int ShelfMonitorTypeId { get; set; }
        public int SecurityId { get; set; }
        public DateTime AddDate { get; set; }
        public ShelfMonitorType ShelfMonitorType { get; set; }
    }
}
