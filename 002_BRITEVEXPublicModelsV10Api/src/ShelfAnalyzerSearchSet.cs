/*
 * Bundles the shelf analyzer search choices: a manufacturer label, a filter count, labels, a list
 * of SearchValues lists, and separate manufacturer and security value lists.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerSearchSet
    {
        public string ManufacturerLabel { get; set; }

        public int FilterCount { get; set; }

        public List<string> Labels { get; set; }

        public List<List<SearchValues>> ListOfSearchValuesLists { get; set; }

        public List<SearchValues> SearchValuesManufacturers { get; set; }

        public List<SearchValues> SearchValuesSecurities { get; set; }
    }
}
