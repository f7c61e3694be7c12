namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Same values as CSS properties text-align: [left, right, center, justify]
    /// </summary>
    public enum ShelfMonitorColumnAlignment
    {
        /// <summary>
        /// Numbering starts at 1, so 0 is not a valid alignment.
        /// </summary>
        left=1,
        right,
        center,
        justify
    }
}
