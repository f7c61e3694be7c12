/*
 * Bundles the shelf monitor search options: a manufacturer label, a user preference flag, and
 * SearchValues lists for manufacturers, data points, securities and alert levels.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorSearchSet
    {
        public string ManufacturerLabel { get; set; }

        public bool SmfaUserPreferences { get; set; }

        public List<SearchValues> SearchValuesManufacturers { get; set; }

        public List<SearchValues> SearchValuesDataPoints { get; set; }

        public List<SearchValues> SearchValuesSecurities { get; set; }

        public List<SearchValues> SearchValuesAlertLevels { get; set; }
    }
}
