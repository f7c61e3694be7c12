/*
 * Holds a CUSIP string alongside the Guid inherited from SecurityIdentifierBase.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public sealed class CUSIPIdentifier : SecurityIdentifierBase
    {
        public string CUSIP { get; set; }
    }
}
