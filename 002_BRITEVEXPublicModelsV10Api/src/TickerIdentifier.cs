/*
 * Holds a ticker string alongside the Guid inherited from SecurityIdentifierBase.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public sealed class TickerIdentifier : SecurityIdentifierBase
    {
        public string TickerId { get; set; }
    }
}
