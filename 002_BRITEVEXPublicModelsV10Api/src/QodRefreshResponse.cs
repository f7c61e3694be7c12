namespace BRITEVEX.PublicModels.V1_0.Api
{
    /// <summary>
    /// Reports whether the refresh took place.
    /// </summary>
    public class QodRefreshResponse
    {
        /// <summary>
        /// Defines whether the Experts Peer Compares where refreshed.
        /// </summary>
        public bool Result { get; set; }
    }
}
