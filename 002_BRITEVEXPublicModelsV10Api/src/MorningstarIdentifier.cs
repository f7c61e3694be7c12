/*
 * Holds a Morningstar id string alongside the Guid inherited from SecurityIdentifierBase.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public sealed class MorningstarIdentifier : SecurityIdentifierBase
    {
        public string MorningstarId { get; set; }
    }
}
