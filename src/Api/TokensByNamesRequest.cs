/*
 * Request for tokens grouped by the given names within one index. It can be limited per name,
 * narrowed by a document filter query, and sorted on a token field.
 */
namespace Cyriren.Search.Api
{
    public class TokensByNamesRequest
    {
        public string IndexName { get; init; } = null!;
        public string[] TokenNames { get; init; } = null!;

        ///<summary>Запрос для фильтрации документов, в которых будут оставлены токены.</summary>
        public string? DocumentsFilter { get; init; }

        public int CountPerTokenName { get; init; }

        public TokenSortField? SortTokenField { get; init; }

        public SortDirection? SortTokenDirection { get; init; }
    }
}
