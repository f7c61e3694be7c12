/*
 * Wraps the CollatedChangeSet produced for a create request.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class CollatedChangeSetCreateResponse
{
    public CollatedChangeSet CollatedChangeSet { get; set; }
}
