// A stand-in for the remote search service, made for running and testing the library here: it
// serves the six endpoints that Api.HttpSearchEngineProvider posts to, over indexes read at start
// from a JSON data file (--data), under the route given by --route (default api/search).
using System.Text.Json;
using System.Text.Json.Serialization;
using Cyriren.Search.Api;
using SearchServer;

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.Converters.Add(new JsonStringEnumConverter()));
var app = builder.Build();

var route = "/" + (app.Configuration["route"] ?? "api/search").Trim('/');
var dataFile = app.Configuration["data"] ?? throw new ArgumentException("The data file is not given: --data <file>");
var indexes = IndexData.Load(dataFile, new JsonSerializerOptions(JsonSerializerDefaults.Web));

// An unknown index answers 404, query text that Query.Parse rejects or that can't be matched 400.
IResult Handle<T>(string? indexName, Func<IndexData, T> answer)
{
    if (indexName is null || !indexes.TryGetValue(indexName, out var index))
        return Results.NotFound();
    try
    {
        return Results.Ok(answer(index));
    }
    catch (BadHttpRequestException)
    {
        return Results.BadRequest();
    }
}

app.MapPost(route + "/tokenDefinitions", (LoadTokenDefinitionsRequest r) => Handle(r.IndexName, i =>
    new LoadTokenDefinitionsResponse { TokenDefinitions = i.TokenDefinitions }));

app.MapPost(route + "/countDocuments", (CountDocumentsRequest r) => Handle(r.IndexName, i =>
    new CountDocumentsResponse { DocumentsCount = i.Find(r.QueryExpression).Count() }));

app.MapPost(route + "/searchDocuments", (SearchDocumentsRequest r) => Handle(r.IndexName, i =>
{
    var found = i.Find(r.QueryExpression);
    if (!string.IsNullOrEmpty(r.SortTokenName))
        found = IndexData.Sort(found, d => d.Tokens.FirstOrDefault(t => IndexData.SameName(t.Name, r.SortTokenName)), r.SortTokenField, r.SortTokenDirection);
    var (names, documents) = IndexData.WithTokens(found.Skip(r.StartIndex).Take(r.Count), r.TokenNamesToReturn);
    return new SearchDocumentsResponse { TokenNames = names, Documents = documents };
}));

app.MapPost(route + "/loadDocuments", (LoadDocumentsRequest r) => Handle(r.IndexName, i =>
{
    var found = (r.DocumentsIds ?? []).SelectMany(id => i.Documents.Where(d => d.Id == id));
    var (names, documents) = IndexData.WithTokens(found, r.TokenNamesToReturn);
    return new LoadDocumentsResponse { TokenNames = names, Documents = documents };
}));

app.MapPost(route + "/tokensByNames", (TokensByNamesRequest r) => Handle(r.IndexName, i =>
{
    var tokens = IndexData.DistinctTokens(i.Find(r.DocumentsFilter));
    var limit = r.CountPerTokenName == 0 ? int.MaxValue : r.CountPerTokenName;
    return new TokensByNamesResponse
    {
        TokenNames = r.TokenNames,
        Tokens = r.TokenNames
            .SelectMany(name => IndexData.Sort(tokens.Where(t => IndexData.SameName(t.Name, name)), t => t, r.SortTokenField, r.SortTokenDirection).Take(limit))
            .ToArray()
    };
}));

app.MapPost(route + "/searchTokens", (SearchTokensRequest r) => Handle(r.IndexName, i =>
{
    var limit = r.TokensCountPerName == 0 ? int.MaxValue : r.TokensCountPerName;
    return new SearchTokensResponse
    {
        Tokens = IndexData.DistinctTokens(i.Find(r.DocumentsFilter))
            .Where(t => r.TokenNames?.Any(name => IndexData.SameName(t.Name, name)) ?? true)
            .Where(t => r.ExcludedTokenNames?.Any(name => IndexData.SameName(t.Name, name)) != true)
            .Where(t => string.IsNullOrEmpty(r.Pattern) || IndexData.Text(t)?.Contains(r.Pattern, StringComparison.OrdinalIgnoreCase) == true)
            .GroupBy(t => t.Name, StringComparer.OrdinalIgnoreCase)
            .SelectMany(g => g.Take(limit))
            .ToArray()
    };
}));

app.Run();
