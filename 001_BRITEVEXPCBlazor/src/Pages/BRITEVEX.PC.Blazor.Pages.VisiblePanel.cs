/*
 * Names which panel is visible, with None meaning no panel. Summary is value zero, so it is the
 * default.
 */
namespace BRITEVEX.PC.Blazor.Pages
{
    public enum VisiblePanel
    {
        Summary,
        Changes,
        Additions,
        Deletions,
        None
    }
}
