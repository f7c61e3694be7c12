/*
 * Records one data point change for a security: its date, field name, category, materiality, the
 * values before and after the change as text, and optional numeric change amounts.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorRowChange
    {
        public int ShelfMonitorTypeId { get; set; }
        public int SecurityId { get; set; }
        public int DataPointId { get; set; }
        public System.DateTime ChangeDate { get; set; }
        public string FieldName { get; set; }
        public int DataPointCategoryId { get; set; }
        public int Materiality { get; set; }
        
        /// <summary>
        /// Both values are held as strings whatever the data point's own type.
        /// </summary>
        public string ValueBeforeChange { get; set; }
        public string ValueAfterChange { get; set; }
        
        /// <summary>
        /// These are nullable, so either change amount can be absent while the text values are
        /// still set.
        /// </summary>
        public float? AbsoluteChange { get; set; }
        public float? PercentageChange { get; set; }
        
        public ShelfMonitorType ShelfMonitorType { get; set; }
    }
}
