/*
 * Holds the heading text of a single client-required advisor note.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class ClientRequiredAdvisorNote
{
    public string HeadingText { get; set; }
}
