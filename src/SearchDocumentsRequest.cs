/*
 * Carries one search call: the query, tokens to return, sort token and paging window.
 */
namespace Cyriren.Search;

public class SearchDocumentsRequest
{
    public Query SearchQuery { get; init; }

    public string[] TokensToReturn { get; init; }

    public SortTokenInfo SortToken { get; init; }

    public int StartIndex { get; init; }

    public int Count { get; init; }
}
