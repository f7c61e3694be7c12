/*
 * Activation outcome: Activated is 0 and so the default, and PendingActivation is 1.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfActivationResult
    {
        Activated=0,
        PendingActivation=1
    }
}
