/*
 * Groups one security's identifier and reveal values under a Guid id and links them to a
 * ShelfMonitorType by id and by reference. Both lists stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorRowInfo
    {
        public Guid Id { get; set; }
        public int ShelfMonitorTypeId { get; set; }
        public int SecurityId { get; set; }
        public List<ShelfMonitorRowIdentifier> ShelfMonitorRowIdentifiers { get; set; }
        public List<ShelfMonitorRowReveal> ShelfMonitorRowReveals { get; set; }

        public ShelfMonitorType ShelfMonitorType { get; set; }
    }
}
