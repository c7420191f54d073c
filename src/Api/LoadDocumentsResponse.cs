/*
 * Documents returned by a load call, together with their token names.
 */
namespace Cyriren.Search.Api
{
    public class LoadDocumentsResponse
    {
        public string[] TokenNames { get; init; } = null!;
        public Document[] Documents { get; init; } = null!;
    }
}
