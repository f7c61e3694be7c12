/*
 * Holds a FundServ code string alongside the Guid inherited from SecurityIdentifierBase.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public sealed class FundServCodeIdentifier : SecurityIdentifierBase
    {
        public string FundServCode { get; set; }
    }
}
