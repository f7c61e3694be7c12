/*
 * Represents one deleted security as display strings, with identifier and reveal lists and the
 * date of the deletion.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSetDeletion
    {
        public List<string> Identifiers { get; set; }
        public List<string> Reveals { get; set; }
        public System.DateTime DelDate { get; set; }
    }
}
