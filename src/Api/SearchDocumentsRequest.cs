/*
 * Search query sent to the service. It holds an optional index, the query string, a paging window,
 * an optional sort by a token field, and the token names to return.
 */
namespace Cyriren.Search.Api
{
    public class SearchDocumentsRequest
    {
        public string? IndexName { get; init; } = null;

        ///<summary>Строка запроса.</summary>
        public string QueryExpression { get; init; } = null!;

        /// <summary>
        /// StartIndex and Count are sent as plain numbers; when left unset they default to zero.
        /// </summary>
        public int StartIndex { get; init; }

        public int Count { get; init; }

        public string? SortTokenName { get; init; } = null;

        public TokenSortField? SortTokenField { get; init; }

        public SortDirection? SortTokenDirection { get; init; }

        ///<summary>Токены, которые будут возвращены для документов, null - все токены</summary>
        public string[]? TokenNamesToReturn { get; init; } = null;
    }
}
