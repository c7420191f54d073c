/*
 * Documents found by a search, together with their token names.
 */
namespace Cyriren.Search.Api
{
    public class SearchDocumentsResponse
    {
        public string[] TokenNames { get; init; } = null!;
        public Document[] Documents { get; init; } = null!;
    }
}
