/*
 * Names ten admin panels. ManageShelf is value zero, so an unset field defaults to it.
 */
namespace BRITEVEX.PC.Blazor.Pages
{
    public enum VisiblePanelAdmin
    {
        ManageShelf,
        RecommendationReasons,
        UploadConfigurationLogo,
        TenantSettings,
        Contact,
        PeerCompareFieldSetting,
        ShelfMonitorFieldSetting,
        AdvisorNote,
        UberAdmin,
        SmfaConfigurationDataPointAdmin
    }
}
