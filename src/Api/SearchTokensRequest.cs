/*
 * Token search request, with a pattern, a per-name count limit, token names to include or exclude,
 * and an optional document filter query.
 */
using Cyriren.Search.Queries;

namespace Cyriren.Search.Api
{
    public class SearchTokensRequest
    {
        public int TokensCountPerName { get; init; }
        public string Pattern { get; init; } = null!;
        public string IndexName { get; init; } = string.Empty;
        public string[]? TokenNames { get; init; }
        public string[]? ExcludedTokenNames { get; init; }
        public string? DocumentsFilter { get; init; }
    }
}
