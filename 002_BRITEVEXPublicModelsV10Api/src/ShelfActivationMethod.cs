/*
 * Activation choices numbered 0 to 4, with ManualActivation at 0 and therefore the default value.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public enum ShelfActivationMethod
    {
        ManualActivation = 0,
        ActivateImmediatelyIfNoWarnings = 1,
        ActivateImmediatelyIfNoErrors = 2,
        ActivateImmediately = 3,
        Requested = 4
    }
}
