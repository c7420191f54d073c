// A caller of the library: its own index class, registered and resolved from DI, then each
// SearchIndex method once against the search service (first argument: its address).
using Cyriren;
using Cyriren.Search;
using Microsoft.Extensions.DependencyInjection;

var services = new ServiceCollection();
// The HttpClient registered here carries the service address, and the relative route given to
// UseHttpProvider below is posted to under it; with no argument the default loopback address is
// used.
services.AddSingleton(new HttpClient { BaseAddress = new Uri(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/") });
// The generic argument ties the options built here to ProductsIndex, whose constructor asks for
// SearchIndexOptions<ProductsIndex>, so resolving it below gets this provider.
services.AddSearchIndex<ProductsIndex>(o => o.UseHttpProvider("api/search"));
var index = services.BuildServiceProvider().GetRequiredService<ProductsIndex>();

var definitions = await index.LoadTokenDefinitions();
Console.WriteLine("Token definitions: " + string.Join(", ", definitions.Select(d => $"{d.Name} ({d.DisplayName})")));

// Operators on d[...] build query objects rather than evaluating anything: & joins them into an
// AND, and == true is written as the number 1 (QueryTests shows flag==1), so instock is held as a
// number token.
var filter = Query.Build(d => d["price"] < 100m & d["instock"] == true);
// Interpolating the query prints its text form, the same text Query.Parse reads back.
Console.WriteLine($"Documents matching {filter}: {await index.CountDocuments(new CountDocumentsRequest { FilterQuery = filter })}");

var search = new SearchDocumentsRequest
{
    SearchQuery = Query.Build(d => d["category"] == "furniture" | d["category"] == "lighting")!,
    SortToken = new SortTokenInfo { Name = "price", Field = TokenSortField.DecimalValue, Direction = SortDirection.Ascending },
    Count = 4,
};
Console.WriteLine($"Search {search.SearchQuery}, cheapest first:");
// Sorting is by the DecimalValue of each document's price token, and Count = 4 keeps only the
// first page of four.
var documents = await index.SearchDocuments(search);
foreach (var document in documents)
{
    // The same stored tokens are read through typed getters: the added date as a DateOnly, and
    // instock as a bool from its number value.
    Console.WriteLine($"  {document.DocumentId}: {document.GetTokenStringValue("title")}, price {document.GetTokenDecimalValue("price")}, "
        + $"added {document.GetTokenDateOnlyValue("added"):yyyy-MM-dd}, in stock {document.GetTokenBooleanValue("instock")}");
}

// Only the title and tag tokens are asked for, so the other getters would find nothing on these
// documents.
var loaded = await index.LoadDocuments(new LoadDocumentsRequest
{
    DocumentsIds = documents.Take(2).Select(d => d.DocumentId).ToArray(),
    TokensToReturn = ["title", "tag"],
});
foreach (var document in loaded)
{
    // tag can hold several values on one document, hence GetTokenStringValues rather than the
    // single-value getter.
    Console.WriteLine($"Loaded {document.DocumentId}: {document.GetTokenStringValue("title")}, tags {string.Join(", ", document.GetTokenStringValues("tag"))}");
}

// Statistic is the number of documents that hold the token, so descending order puts the most used
// category first.
var categories = await index.GetTokensByName(new GetTokensByNameRequest
{
    TokenName = "category",
    SortField = TokenSortField.Statistic,
    SortDirection = SortDirection.Descending,
});
Console.WriteLine("Categories, most used first: " + string.Join(", ", categories.Select(t => $"{t.StringValue} ({t.Statistic})")));

foreach (var tokens in await index.GetTokensByNames(new GetTokensByNamesRequest { TokensNames = ["instock", "supplier"] }))
{
    Console.WriteLine($"Values of {tokens.TokenDefinitionName}: {string.Join("; ", tokens)}");
}

// One list comes back per token name whose values match the pattern, each labelled by its
// TokenDefinitionName.
foreach (var tokens in await index.SearchTokens(new SearchTokensRequest { Pattern = "lamp", TokensNames = ["title", "tag"] }))
{
    Console.WriteLine($"'lamp' in {tokens.TokenDefinitionName}: {string.Join(", ", tokens.Select(t => t.StringValue))}");
}

/// <summary>
/// The primary constructor passes the fixed index name "products" to SearchIndex; every request
/// made through this instance targets that index.
/// </summary>
class ProductsIndex(SearchIndexOptions<ProductsIndex> options) : SearchIndex("products", options);
