/*
 * Records that one security was deleted on DelDate, linked to a ShelfMonitorType by id and by
 * reference.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorRowDeletion
    {
        public int ShelfMonitorTypeId { get; set; }
        public int SecurityId { get; set; }
        public DateTime DelDate { get; set; }
        public ShelfMonitorType ShelfMonitorType { get; set; }
    }
}
