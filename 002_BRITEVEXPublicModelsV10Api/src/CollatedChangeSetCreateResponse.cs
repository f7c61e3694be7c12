namespace BRITEVEX.PublicModels.V1_0.Api;

public class CollatedChangeSetCreateResponse
{
    /// <summary>
    /// Private setter, so callers cannot assign this; only a serializer able to use non-public
    /// setters fills it.
    /// </summary>
    public CollatedChangeSet CollatedChangeSet { get; private set; }
}
