using System;
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Contract for the shelf state.
    /// </summary>
    public class ShelfStateReadResponse
    {
        /// <summary>
        /// Indication of the date the shelf should be retrieved as of, or the date the shelf is collected from.
        /// </summary>
        public DateTime ShelfDate { get; set; }

        /// <summary>
        /// Client shelf name.
        /// </summary>
        public string ShelfName { get; set; }

        /// <summary>
        /// Used in conjunction with the client's default shelf setting, indicates if the client level shelf should be
        /// in effect (true), or if the system should be unfiltered (false) per the client.
        /// </summary>
        public bool ApplyClientShelf { get; set; }

        /// <summary>
        /// List of the security types that will be filtered in accordance with the global shelves.
        /// </summary>
        public IList<string> ShelfFilteredSecurityTypes { get; set; }

        /// <summary>
        /// List of security types that will never be filtered in accordance with the global shelves.
        /// </summary>
        public IList<string> UnfilteredSecurityTypes { get; set; }

        /// <summary>
        /// List of products refreshed nightly.
        /// </summary>
        public IList<string> NightlyRefreshProducts { get; set; }

        /// <summary>
        /// List of products refreshed weekly.
        /// </summary>
        public IList<string> WeeklyRefreshProducts { get; set; }
    }
}
