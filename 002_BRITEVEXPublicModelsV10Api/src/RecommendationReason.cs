/*
 * A stored reason has an Id and text, while the create request sends only the text.
 */
namespace BRITEVEX.PublicModels.V1_0.Api;

public class RecommendationReason
{
    public int Id { get; set; }
    public string ReasonText { get; set; }
}

public class RecommendationReasonCreateRequest
{
    public string ReasonText { get; set; }
}
