using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Identifiers of one kind, plus the count the sender declared for them.
    /// </summary>
    public class ShelfIdentifierDetail<T>
    {
        public ShelfIdentifierDetail()
        {
            // Identifiers starts empty rather than null, so callers can add to it without a null
            // check.
            Identifiers = new List<T>();
        }

        /// <summary>
        /// Number of identifiers provided for this type of identifier.
        /// </summary>
        public int DeclaredIdentifierCount { get; set; }
        /// <summary>
        /// Identifiers
        /// </summary>
        public IList<T> Identifiers { get; set; }
    }
}
