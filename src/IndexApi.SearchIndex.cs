/*
 * Turns the public request types into Api requests tagged with this index's name, sends them
 * through the provider taken from the options, and wraps the provider's responses in read-only
 * entry types. Lists of token names are prepared the same way wherever they are sent: empty names
 * are dropped and the rest are lower-cased with the invariant culture and sorted. Query and filter
 * objects travel as their string form. Token paging by name is finished locally, while document
 * paging is left to the provider. The class's own state is only its name and provider, so its
 * methods can be called in any order.
 */
namespace Cyriren.Search
{
	public abstract class SearchIndex(string indexName, SearchIndexOptions options) : ISearchIndex
	{
		/// <summary>
		/// Read from the options once at construction, and every method below sends its request
		/// through this one provider.
		/// </summary>
		private readonly Api.ISearchEngineProvider _provider	= options.Provider;
		public string Name { get; } = indexName;
		
		public async Task<ITokenDefinitionList> LoadTokenDefinitions(CancellationToken cancellationToken = default)
		{
			var request = new Api.LoadTokenDefinitionsRequest
			{
				IndexName = this.Name,
			};

			var response = await _provider.LoadTokenDefinitions(request, cancellationToken); 
			// Each provider definition is wrapped in the order received, so the name indexer on
			// the result returns the first case-insensitive match.
			return new TokenDefinitionList((from x in response.TokenDefinitions 
											select new TokenDefinitionEntry(x)).ToList<ITokenDefinition>());
		}

		public async Task<IReadOnlyList<IDocument>> LoadDocuments(LoadDocumentsRequest request, CancellationToken cancellationToken = default)
		{
			// A null list means no extra tokens. For example, ["Size", "", "author"] becomes
			// ["author", "size"]. Duplicates are kept.
			var tokensToReturn = (from t in (request.TokensToReturn ?? [])
								  where !string.IsNullOrEmpty(t)
								  select t.ToLowerInvariant() into t1 
                                  orderby t1
								  select t1).ToArray();

			var requestApi = new Api.LoadDocumentsRequest
			{
				IndexName = this.Name,
				DocumentsIds = request.DocumentsIds,
				TokenNamesToReturn = tokensToReturn
			};
			var response = await _provider.LoadDocuments(requestApi, cancellationToken);
			// Every document entry gets the same response-wide TokenNames list alongside its own
			// data.
			return (from x in response.Documents
                    select new DocumentEntry(x, response.TokenNames)).ToList<IDocument>();
		}

		public async Task<ITokensList> GetTokensByName(GetTokensByNameRequest request, CancellationToken cancellationToken = default)
		{
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The single name is lower-cased like the lists elsewhere; a null name throws, but an
            // empty name is sent on unchanged.
            var tokenName = request.TokenName?.ToLowerInvariant()
                ?? throw new ArgumentNullException(nameof(GetTokensByNameRequest.TokenName));
			var startIndex = request.StartIndex;
            // A negative start throws here, whereas SearchDocuments raises it to zero.
            if (startIndex < 0)
            {
                throw new ArgumentException("Стартовый запрашиваемый индекс искомых токенов не должен быть отрицательным");
            }

			var count = request.Count;
			if (count < 0)
			{
                throw new ArgumentException("Запрашиваемое количество токенов не должно быть отрицательным");
            }
			// Zero means no limit and becomes Int32.MaxValue before the clamp below.
			if (count == 0)
			{
				count = Int32.MaxValue;
			}
			// Keeps startIndex + count within Int32.MaxValue, so CountPerTokenName cannot
			// overflow; start 5 with count 0 gives count Int32.MaxValue - 5 and a request for
			// Int32.MaxValue.
			if(count > Int32.MaxValue - startIndex)
			{
				count = Int32.MaxValue - startIndex;
			}

            ITokensList result;
			{
				// Asks for startIndex + count tokens, then pages locally. For example, start 5 and
				// count 10 requests 15, skips 5 and keeps 10.
				// The sort is handed to the provider, so the page is cut from the sorted tokens.
				var requestTokens = new Api.TokensByNamesRequest
				{
					IndexName = this.Name,
					DocumentsFilter = request.DocumentsFilter?.ToString(),
					TokenNames = [tokenName],
					CountPerTokenName = startIndex + count,
					SortTokenField = request.SortField,
					SortTokenDirection = request.SortDirection
				};
				var tokens = (await _provider.TokensByNames(requestTokens, cancellationToken)).Tokens.ToTokensEntriesList();
				// Only one name is asked for, so only the first returned list is used; if none
				// comes back, an empty list still carries the requested name.
				result = tokens.FirstOrDefault() ?? new EmptyTokensList(tokenName);
			}
			// With startIndex 0 the provider limit already equals count, so the list is returned
			// untouched; a rebuilt list is named with the lower-cased request name.
			if (startIndex > 0 && result.Count > 0)
			{
				result = new TokensEntriesList(result.Skip(startIndex).Take(count).ToList(), tokenName);
			}
			return result;
		}
		public async Task<IReadOnlyList<ITokensList>> GetTokensByNames(GetTokensByNamesRequest request, CancellationToken cancellationToken = default)
		{
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var documentsFilter = request.DocumentsFilter?.ToString();

            // Unlike GetTokensByName, zero is not turned into a maximum here and reaches the
            // provider as zero.
            if (request.CountPerTokenName < 0)
            {
                throw new ArgumentException("Запрашиваемое количество токенов не должно быть отрицательным");
            }

            // Same preparation as LoadDocuments: null becomes an empty array, empty names are
            // dropped, and the rest are lower-cased and sorted.
            var tokenNames = (from t in (request.TokensNames ?? [])
                              where !string.IsNullOrEmpty(t)
                              select t.ToLowerInvariant() into t1
                              orderby t1
                              select t1).ToArray();

            var requestApi = new Api.TokensByNamesRequest
			{
				IndexName = this.Name,
				TokenNames = tokenNames,
				DocumentsFilter = documentsFilter,
				CountPerTokenName = request.CountPerTokenName
			};

			var response = await _provider.TokensByNames(requestApi, cancellationToken);
			return response.Tokens.ToTokensEntriesList();
		}

        public async Task<IReadOnlyList<ITokensList>> SearchTokens(SearchTokensRequest request, CancellationToken cancellationToken = default)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var documentsFilter = request.DocumentsFilter?.ToString();

            // Here a null list stays null instead of becoming empty, so the provider receives null
            // when a list is absent; SearchTokensRequest itself defaults TokensNames to an empty
            // array.
            var tokenNames = request.TokensNames == null
                ? null
                : (from t in request.TokensNames
                   where !string.IsNullOrEmpty(t)
                   select t.ToLowerInvariant() into t1
                   orderby t1
                   select t1).ToArray();

            var excludedTokenNames = request.ExcludedTokensNames == null
                ? null
                : (from t in request.ExcludedTokensNames
                   where !string.IsNullOrEmpty(t)
                   select t.ToLowerInvariant() into t1
                   orderby t1
                   select t1).ToArray();

            if (request.CountPerTokenName < 0)
            {
                throw new ArgumentException("Запрашиваемое количество токенов не должно быть отрицательным");
            }

            var requestApi = new Api.SearchTokensRequest
            {
                IndexName = this.Name,
                TokensCountPerName = request.CountPerTokenName,
                Pattern = request.Pattern,
                TokenNames = tokenNames,
                ExcludedTokenNames = excludedTokenNames,
                DocumentsFilter = documentsFilter
            };

            var response = await _provider.SearchTokens(requestApi, cancellationToken);
            return response.Tokens.ToTokensEntriesList();
        }

		public async Task<IReadOnlyList<IDocument>> SearchDocuments(SearchDocumentsRequest request, CancellationToken cancellationToken = default)
		{
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            var startIndex = request.StartIndex;
            var count = request.Count;
			// A negative start is treated as zero rather than rejected.
			if (startIndex < 0)
			{
				startIndex = 0;
			}
			if (count < 0)
			{
                throw new ArgumentException("Запрашиваемое количество документов не должно быть отрицательным");
            }
			// Zero means all documents, and Int32.MaxValue - 1 is still subject to the clamp
			// below.
			if (count == 0)
			{
				count = Int32.MaxValue - 1;
			}
			// Keeps startIndex + count at most Int32.MaxValue - 1. For start 10 and count 0, count
			// becomes Int32.MaxValue - 1, which exceeds Int32.MaxValue - 11, so it is cut to that.
			if (count > Int32.MaxValue - startIndex - 1)
			{
				count = Int32.MaxValue - startIndex - 1;
			}

            var tokensToReturn = (from t in (request.TokensToReturn ?? [])
								  where !string.IsNullOrEmpty(t)
								  select t.ToLowerInvariant() into t1 
                                  orderby t1
								  select t1).ToArray();

			// Paging and sorting happen in the provider from StartIndex, Count and the sort
			// values; without a SortToken all three sort values are null.
			var requestApi = new Api.SearchDocumentsRequest
			{
				IndexName = this.Name,
				QueryExpression = request.SearchQuery?.ToString(),
				TokenNamesToReturn = tokensToReturn,
				StartIndex = startIndex,
				Count = count,
				SortTokenName = request.SortToken?.Name,
				SortTokenField = request.SortToken?.Field,
				SortTokenDirection = request.SortToken?.Direction
			};

			var response = await _provider.SearchDocuments(requestApi, cancellationToken);
			return (from x in response.Documents
					select new DocumentEntry(x, response.TokenNames)).ToList<IDocument>();
		}
		public async Task<int> CountDocuments(CountDocumentsRequest request, CancellationToken cancellationToken = default)
		{
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // A null filter is sent as a null expression, and the provider's count is returned as
            // is.
            var query = request.FilterQuery?.ToString();

            var requestApi = new Api.CountDocumentsRequest
			{
				IndexName = this.Name,
				QueryExpression = query
			};

			var response = await _provider.CountDocuments(requestApi, cancellationToken);
			return response.DocumentsCount;
		}
	}
}
