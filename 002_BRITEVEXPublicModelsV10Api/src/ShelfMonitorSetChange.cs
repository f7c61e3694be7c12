/*
 * Represents one changed data point as display strings, with identifiers, reveals, the date, field
 * name, materiality, the values before and after the change, optional change amounts and a market
 * value.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSetChange
    {
        public List<string> Identifiers { get; set; }
        public List<string> Reveals { get; set; }
        public System.DateTime ChangeDate { get; set; }
        public string FieldName { get; set; }
        public int Materiality { get; set; }

        public string ValueBeforeChange { get; set; }
        public string ValueAfterChange { get; set; }
        
        /// <summary>
        /// These are nullable, so either change amount can be missing while the text values are
        /// present.
        /// </summary>
        public float? AbsoluteChange { get; set; }
        public float? PercentageChange { get; set; }
        /// <summary>
        /// This is a non-nullable decimal, so a market value that is never set reads as 0, not
        /// null.
        /// </summary>
        public decimal MarketValue { get; set; }
    }
}
