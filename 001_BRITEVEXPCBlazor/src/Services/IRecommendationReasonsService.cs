/*
 * Declares management of recommendation reasons. It covers reading every reason together with the
 * tenant flags, creating, updating and deleting a reason, and listing, adding or removing that
 * reason's mappings to security types.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IRecommendationReasonsService
{
    /// <summary>
    /// The tuple carries the tenant's allow flags for recommendations and disclosures with the
    /// reasons.
    /// </summary>
    Task<(bool allowRecommendations, bool allowDisclosures, List<RecommendationReason> recommendationReasonList)> GetRecommendationReasons();
    Task<List<RecommendationReasonSecurityMapping>> GetRecommendationReasonSecurityMappings(int recommendationReasonId);
    Task<RecommendationReason> CreateRecommendationReason(string reasonText);
    /// <summary>
    /// A mapping pairs one reason id with one security type id. Create and remove take the same
    /// pair and report success as a bool.
    /// </summary>
    Task<bool> CreateRecommendationReasonSecurityMapping(int recommendationReasonId, int securityTypeId);
    Task<bool> RemoveRecommendationReasonSecurityMapping(int recommendationReasonId, int securityTypeId);
    Task<RecommendationReason> UpdateRecommendationReason(RecommendationReason recommendationReason);
    Task<bool> DeleteRecommendationReason(int recommendationReasonId);
}
