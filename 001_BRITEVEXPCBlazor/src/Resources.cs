namespace BRITEVEX.PC.Blazor
{
    /// <summary>
    /// Marker type for IStringLocalizer&lt;Resources&gt;; the strings are in Resources.resx and
    /// Resources.fr.resx beside it.
    /// </summary>
    public class Resources
    {
    }
}
