/*
 * Describes a shelf monitor result set. It holds reveal and identifier column definitions, the
 * shelf date, security and data point counts, separate totals for change, deletion and addition
 * rows, summary values, a data provider, an optional as-of date and a flag for the market value
 * column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSet
    {
        public List<ShelfMonitorFieldInfoReveal> ShelfMonitorFieldInfoListReveals { get; set; }
        public List<ShelfMonitorFieldInfoIdentifier> ShelfMonitorFieldInfoListIdentifiers { get; set; }
        public DateTime ShelfDate { get; set; }
        public int SecurityListCount { get; set; }
        public int DataPointCount { get; set; }
        /// <summary>
        /// These three totals are plain counts held apart from any row list, and each reads as 0
        /// until it is set.
        /// </summary>
        public int CountChangeRowsTotal { get; set; }
        public int CountDeletionRowsTotal { get; set; }
        public int CountAdditionRowsTotal { get; set; }
        public List<ShelfMonitorSummaryValue> ShelfMonitorSummaryValues { get; set; }
        public string DataProvider { get; set; }
        /// <summary>
        /// This is nullable, so an absent as-of date stays null instead of DateTime.MinValue.
        /// </summary>
        public System.Nullable<System.DateTime> AsOf { get; set; }
        public bool DisplayMarketValueColumn { get; set; }
    }
}
