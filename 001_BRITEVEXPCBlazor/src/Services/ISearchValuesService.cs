/*
 * Declares a search value lookup by search type. The match string, secondary filter, take count
 * and configuration flag are optional, defaulting to empty, empty, zero and false.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface ISearchValuesService
{
    Task<List<SearchValues>> Get(SearchType searchType, string matchString = "", string secondaryFilter = "", int take = 0, bool inConfiguration = false);
}
