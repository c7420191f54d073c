/*
 * Sends search-service requests as JSON POSTs over HTTP and turns the JSON replies back into typed
 * response objects. Each public method names one endpoint and passes its request to
 * SendPostRequest. SendPostRequest gets a client from the injected factory and builds the URL from
 * the optional route prefix and the endpoint name. It posts the body, throws on a non-success
 * status, and then deserializes the body with the same options used for the request. The
 * serializer options and the route prefix are set once in the constructor and shared by every
 * call.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace Cyriren.Search.Api
{
    public class HttpSearchEngineProvider : ISearchEngineProvider
    {
        /// <summary>
        /// Used for both the request and the response. Property names go out in camelCase and are
        /// matched in any case on the way back, so both directions use the same naming.
        /// </summary>
        private readonly JsonSerializerOptions _jsonOptions;
        /// <summary>
        /// Called once per request, so the factory decides whether clients are shared or new.
        /// Relative routes need a client that has a BaseAddress.
        /// </summary>
        private readonly Func<HttpClient> _createHttpClient;

        ///<param name="searchRoute">Адрес для подключения или маршрут /search</param>
        public HttpSearchEngineProvider(Func<HttpClient> createHttpClient, string? searchRoute = null)
        {
            _searchRoute = searchRoute;
            if (!string.IsNullOrEmpty(_searchRoute) && !_searchRoute.EndsWith('/'))
            {
                _searchRoute += "/";
            }
            _createHttpClient = createHttpClient;
            _jsonOptions = new JsonSerializerOptions
            {
                IgnoreReadOnlyProperties = true,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                PropertyNameCaseInsensitive = true,
            };
            // Enum values such as SortDirection and TokenSortField are written as their names, not
            // as numbers.
            _jsonOptions.Converters.Add(new JsonStringEnumConverter());
        }

        private HttpClient CreateHttpClient()
        {
            return _createHttpClient();
        }

        /// <summary>
        /// The endpoint names have no leading slash, so GetRoute can append them directly to a
        /// prefix that ends in a slash.
        /// </summary>
        private static class Url
        {
            public static string SearchDocuments => "searchDocuments";
            public static string LoadDocuments => "loadDocuments";
            public static string CountDocuments => "countDocuments";
            public static string SearchTokens => "searchTokens";
            public static string TokensByNames => "tokensByNames";
            public static string TokenDefinitions => "tokenDefinitions";
        }

        private string? _searchRoute;
        /// <summary>
        /// With no prefix, the bare endpoint name is used and the HttpClient resolves it against
        /// its own base address.
        /// </summary>
        private string GetRoute(string route)
        {
            if (string.IsNullOrEmpty(_searchRoute))
            {
                return route;
            }

            return _searchRoute + route;
        }

        public Task<CountDocumentsResponse> CountDocuments(CountDocumentsRequest request, CancellationToken cancellationToken = default)
            => SendPostRequest<CountDocumentsResponse>(request, Url.CountDocuments, cancellationToken);
        public Task<LoadDocumentsResponse> LoadDocuments(LoadDocumentsRequest request, CancellationToken cancellationToken = default)
            => SendPostRequest<LoadDocumentsResponse>(request, Url.LoadDocuments, cancellationToken);
        public Task<LoadTokenDefinitionsResponse> LoadTokenDefinitions(LoadTokenDefinitionsRequest request, CancellationToken cancellationToken = default)
            => SendPostRequest<LoadTokenDefinitionsResponse>(request, Url.TokenDefinitions, cancellationToken);
        public Task<SearchDocumentsResponse> SearchDocuments(SearchDocumentsRequest request, CancellationToken cancellationToken = default)
            => SendPostRequest<SearchDocumentsResponse>(request, Url.SearchDocuments, cancellationToken);
        public Task<SearchTokensResponse> SearchTokens(SearchTokensRequest request, CancellationToken cancellationToken = default)
            => SendPostRequest<SearchTokensResponse>(request, Url.SearchTokens, cancellationToken);
        public Task<TokensByNamesResponse> TokensByNames(TokensByNamesRequest request, CancellationToken cancellationToken = default)
            => SendPostRequest<TokensByNamesResponse>(request, Url.TokensByNames, cancellationToken);

        /// <summary>
        /// The request is typed as object, so the serializer writes the runtime type's properties.
        /// Unset nullable fields are sent as JSON null.
        /// </summary>
        private async Task<T> SendPostRequest<T>(object request, string endpoint, CancellationToken cancellationToken)
        {
            var httpClient = CreateHttpClient();

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, GetRoute(endpoint));
            httpRequest.Content = new StringContent(JsonSerializer.Serialize(request, _jsonOptions), Encoding.UTF8, "application/json");
            var responseMessage = await httpClient.SendAsync(httpRequest, cancellationToken);
            // The status is checked before the body is read, so an error reply is never parsed as
            // T.
            HandleError(responseMessage);

            var responseBody = await responseMessage.Content.ReadAsStringAsync(cancellationToken);
            var response = JsonSerializer.Deserialize<T>(responseBody, _jsonOptions);
            // A body that is the JSON literal null deserializes to null. The raw body is added to
            // the exception message to help diagnose the reply.
            if (response == null)
            {
                throw new InvalidDataException("Неудачная попытка десериализации ответа сервера. " + responseBody);
            }
            return response;
        }

        /// <summary>
        /// Any non-2xx status becomes a plain Exception whose message is only the reason phrase.
        /// The status code and the body are not included.
        /// </summary>
        private static void HandleError(HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(response.ReasonPhrase);
            }
        }
    }
}
