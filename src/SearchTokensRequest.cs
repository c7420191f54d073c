/*
 * Input to SearchIndex.SearchTokens; absent name lists reach the provider as null, not empty.
 */
namespace Cyriren.Search;

public class SearchTokensRequest
{
    public string? Pattern { get; set; }

    public string[] TokensNames { get; set; } = [];

    public int CountPerTokenName { get; set; }

    public string[]? ExcludedTokensNames { get; set; }

    public Query? DocumentsFilter { get; set; }

}
