/*
 * Contract for a search engine that offers six request/response operations: document search, load
 * and count, token lookup by name, token search, and token definitions. Each operation is
 * asynchronous and can be cancelled, and the HTTP provider implements all of them.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Cyriren.Search.Api
{
    public interface ISearchEngineProvider
    {
        Task<SearchDocumentsResponse> SearchDocuments(SearchDocumentsRequest request, CancellationToken cancellationToken = default);
        Task<LoadDocumentsResponse> LoadDocuments(LoadDocumentsRequest request, CancellationToken cancellationToken = default);
        Task<CountDocumentsResponse> CountDocuments(CountDocumentsRequest request, CancellationToken cancellationToken = default);
        Task<TokensByNamesResponse> TokensByNames(TokensByNamesRequest request, CancellationToken cancellationToken = default);
        Task<SearchTokensResponse> SearchTokens(SearchTokensRequest request, CancellationToken cancellationToken = default);
        Task<LoadTokenDefinitionsResponse> LoadTokenDefinitions(LoadTokenDefinitionsRequest request, CancellationToken cancellationToken = default);
    }
}
