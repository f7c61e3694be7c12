using Microsoft.Extensions.Logging;
using BRITEVEX.PublicModels.V1_0.Api;
using System.Web;

namespace BRITEVEX.PC.Blazor.Services
{
	/// <summary>
	/// Client wrapper over the shared API for recommendation reasons and their security type
	/// mappings. Most methods catch every exception, log a warning and return a fallback value, so
	/// callers never see the failure itself.
	/// </summary>
	public class RecommendationReasonsService : IRecommendationReasonsService
	{
		private readonly ILogger<RecommendationReasonsService> _logger;
		private readonly IApiService _apiService;

		public RecommendationReasonsService(IApiService apiService, ILogger<RecommendationReasonsService> logger)
		{
			_apiService = apiService;
			_logger = logger;
		}

		/// <summary>Create a new recommendation reason</summary>
		/// <param name="reasonText">The text to use</param>
		/// <returns>The recommendation reason that was created, an empty recommendation reason if there was an error</returns>
		public async Task<RecommendationReason> CreateRecommendationReason(string reasonText) // V1-7934
		{
			try
			{
				_logger.LogInformation($"RecommendationReasonsService.CreateRecommendationReason");

				var data = new RecommendationReasonCreateRequest { ReasonText = reasonText };
				var url = "RecommendationReason";
				// If the call returns a null response, dereferencing it throws here and the catch
				// returns an empty reason instead.
				var result = await _apiService.PostAsync<RecommendationReasonCreateResponse, RecommendationReasonCreateRequest>(url, data);
				return result.RecommendationReason;
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"RecommendationReasonsService.CreateRecommendationReason Error");
				// An empty reason is returned on error, so callers tell failure from success by
				// its unset fields rather than by an exception.
				return new RecommendationReason();
			}
		}

		/// <summary>Create a new recommendation reason security mapping</summary>
		public async Task<bool> CreateRecommendationReasonSecurityMapping(int recommendationReasonId, int securityTypeId) // V1-7934
		{
			// This method has no try/catch, so API failures reach the caller as exceptions, unlike
			// its sibling methods.
			_logger.LogInformation($"RecommendationReasonsService.CreateEventMapping {{@recommendationReasonId}}", recommendationReasonId);
			var data = new RecommendationReasonSecurityMappingCreateRequest { SecurityTypeId = securityTypeId, RecommendationReasonId = recommendationReasonId};
			var url = "RecommendationReasonSecurityMapping";
			var result = await _apiService.PostAsync<RecommendationReasonSecurityMappingCreateResponse, RecommendationReasonSecurityMappingCreateRequest>(url, data);
			return result.Success;
		}

		/// <summary>Delete a recommendation reason</summary>
		/// <param name="recommendationReasonId">Id of the item to delete</param>
		/// <returns>true if the item was deleted, otherwise false</returns>
		public async Task<bool> DeleteRecommendationReason(int recommendationReasonId) // V1-7934
		{
			try
			{
				_logger.LogInformation($"RecommendationReasonsService.DeleteRecommendationReason {{@recommendationReasonId}}", recommendationReasonId);
				// An empty parsed collection builds an encoded query string, here
				// "recommendationReasonId=5" for id 5.
				var queryString = HttpUtility.ParseQueryString(string.Empty);
				queryString["recommendationReasonId"] = recommendationReasonId.ToString();
				var url = $"RecommendationReason?{queryString.ToString()}";
				// The delete response body is discarded; success means only that no exception was
				// thrown.
				await _apiService.DeleteAsync<RecommendationReasonDeleteResponse>(url);
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"RecommendationReasonsService.DeleteRecommendationReason Error");
				return false;
			}
			// True is returned whenever the call completes, whatever the response content says.
			return true;
		}

		/// <summary>Get a list of all recommendation reasons</summary>
		/// <returns>whether or not recommendataion events are allowed (per tenant setting), whether or not disclosure events are allowed (per tenant setting) and the recommendation reasons, empty list if there is an error</returns>
		public async Task<(bool allowRecommendations, bool allowDisclosures, List<RecommendationReason>recommendationReasonList)> GetRecommendationReasons() // V1-7934
		{
			try
			{
				_logger.LogInformation($"RecommendationReasonsService.GetRecommendationReasons");
				var url = "RecommendationReason";
				var result = await _apiService.GetAsync<RecommendationReasonsReadResponse>(url);
				return (result.AllowRecommendations, result.AllowDisclosures, result.RecommendationReasonList);
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"RecommendationReasonsService.GetRecommendationReasons Error");
				// On error both tenant flags come back false, so recommendations and disclosures
				// read as not allowed.
				return (false, false, new List<RecommendationReason>());
			}
		}

		/// <summary>Get a list of all recommendation security event mappings</summary>
		/// <returns>the recommendation reason event mapping, empty list if there is an error</returns>
		public async Task<List<RecommendationReasonSecurityMapping>> GetRecommendationReasonSecurityMappings(int recommendationReasonId) // V1-7934
		{
			try
			{
				_logger.LogInformation($"RecommendationReasonsService.GetRecommendationReasonSecurityMappings {{@recommendationReasonId}}", recommendationReasonId);
				var queryString = HttpUtility.ParseQueryString(string.Empty);
				queryString["recommendationReasonId"] = recommendationReasonId.ToString();
				var url = $"RecommendationReasonSecurityMapping?{queryString.ToString()}";
				var result = await _apiService.GetAsync<RecommendationReasonSecurityMappingsReadResponse>(url);
				return result.RecommendationReasonSecurityMappingList;
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"RecommendationReasonsService.GetRecommendationReasons Error");
				return new List<RecommendationReasonSecurityMapping>();
			}
		}

		/// <summary>Remove a recommendation reason to security type mapping</summary>
		/// <param name="recommendationReasonId">The recommendation reason id</param>
		/// <param name="securityTypeId">The security Type Id</param>
		/// <returns>true if the object was updated, otherwise false</returns>
		public async Task<bool> RemoveRecommendationReasonSecurityMapping(int recommendationReasonId, int securityTypeId) // V1-7934
		{
			try
			{
				_logger.LogInformation($"RecommendationReasonsService.RemoveRecommendationReasonEventMapping {{@recommendationReasonId}}", recommendationReasonId);
				var queryString = HttpUtility.ParseQueryString(string.Empty);
				queryString["recommendationReasonId"] = recommendationReasonId.ToString();
				// Both keys go in one query, giving for example
				// "recommendationReasonId=5&securityTypeId=3", so only that one pairing is
				// targeted.
				queryString["securityTypeId"] = securityTypeId.ToString();
				var url = $"RecommendationReasonSecurityMapping?{queryString.ToString()}";
				var response = await _apiService.DeleteAsync<RecommendationReasonSecurityMappingDeleteResponse>(url);
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"RecommendationReasonsService.RemoveRecommendationReasonEventMapping Error");
				return false;
			}
			return true;
		}

		/// <summary>Update a recommendation reason</summary>
		/// <returns>The updated object if there was an update otherwise the reason passed in</returns>
		public async Task<RecommendationReason> UpdateRecommendationReason(RecommendationReason recommendationReason) // V1-7934
		{
			try
			{
				_logger.LogInformation($"RecommendationReasonsService.UpdateRecommendationReason {{@recommendationReasonId}}", recommendationReason.Id);
				var data = new RecommendationReasonUpdateRequest { RecommendationReason = recommendationReason };
				var url = "RecommendationReason";
				var result = await _apiService.PutAsync<RecommendationReasonUpdateResponse, RecommendationReasonUpdateRequest>(url, data);
				return result.RecommendationReason;
			}
			catch (Exception error)
			{
				_logger.LogWarning(error, $"RecommendationReasonsService.UpdateRecommendationReason Error");
				// On error the caller's own object is handed back unchanged, so a failed update
				// looks the same as an update that changed nothing.
				return recommendationReason;
			}
		}
	}
}
