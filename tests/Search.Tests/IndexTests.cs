using Cyriren;
using Cyriren.Search;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace Search.Tests;

public class ProductsIndex(SearchIndexOptions<ProductsIndex> options) : SearchIndex("products", options);

public class MissingIndex(SearchIndexOptions<MissingIndex> options) : SearchIndex("missing", options);

/// <summary>
/// The stand-in search service on a free loopback port, serving its sample data.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    public WebApplicationFactory<Program> Factory { get; } = new WebApplicationFactory<Program>()
        .WithWebHostBuilder(b => b.UseSetting("data", Path.Combine(AppContext.BaseDirectory, "sample-index.json")).UseSetting("urls", "http://127.0.0.1:0"));

    public ServerFixture()
    {
        // UseKestrel must come before StartServer, so that the host listens on a real socket
        // instead of the in-memory test server.
        Factory.UseKestrel();
        Factory.StartServer();
    }

    public void Dispose() => Factory.Dispose();
}

public class IndexTests(ServerFixture server) : IClassFixture<ServerFixture>
{
    private static readonly Guid OakChair = new("00000000-0000-4000-8000-000000000001");
    private static readonly Guid OakShelf = new("00000000-0000-4000-8000-000000000005");
    private static readonly Guid OakBed = new("00000000-0000-4000-8000-000000000008");

    private T Resolve<T>(Action<SearchIndexOptionsBuilder>? options, Action<IServiceCollection>? register = null)
        where T : SearchIndex
    {
        var services = new ServiceCollection();
        // CreateClient gives an HttpClient whose BaseAddress points at the started server; the
        // provider posts its relative routes through it.
        services.AddSingleton(server.Factory.CreateClient());
        register?.Invoke(services);
        // options may be null or leave out the provider, as ResolvingWithoutProviderThrows does.
        services.AddSearchIndex<T>(options);
        return services.BuildServiceProvider().GetRequiredService<T>();
    }

    private ProductsIndex Products => Resolve<ProductsIndex>(o => o.UseHttpProvider("api/search"));

    [Fact]
    public async Task RegisteredIndexIsResolvedWithEachProvider()
    {
        // There are three ways to get a provider: the registered HttpClient with a plain route, an
        // explicit client factory with a trailing-slash route, and a provider instance registered
        // by hand. All must reach the same endpoints.
        var indexes = new SearchIndex[]
        {
            Products,
            Resolve<ProductsIndex>(o => o.UseHttpProvider("api/search/", sp => sp.GetRequiredService<HttpClient>())),
            Resolve<ProductsIndex>(o => o.UseProvider<Cyriren.Search.Api.HttpSearchEngineProvider>(), services => services.AddSingleton(
                sp => new Cyriren.Search.Api.HttpSearchEngineProvider(() => sp.GetRequiredService<HttpClient>(), "api/search"))),
        };

        foreach (var index in indexes)
        {
            Assert.Equal("products", index.Name);
            // An empty request has no filter, so all 10 sample documents are counted.
            Assert.Equal(10, await index.CountDocuments(new CountDocumentsRequest()));
        }
    }

    [Fact]
    public async Task TokenDefinitionsAreFoundByName()
    {
        var definitions = await Products.LoadTokenDefinitions();

        // Definition lookup ignores case (INSTOCK finds instock), and an unknown name gives null
        // instead of throwing.
        Assert.Equal(9, definitions.Count);
        Assert.Equal("In stock", definitions["INSTOCK"]!.DisplayName);
        Assert.Equal("Price", definitions["price"]!.DisplayName);
        Assert.Null(definitions["colour"]);
    }

    [Fact]
    public async Task SearchDocumentsSortsPagesAndChoosesTokens()
    {
        // Token names and string values match without regard to case ("WOOD", "Price", "Title").
        // The wood documents are sorted by price from high to low, and StartIndex = 1 skips the
        // most expensive before Count = 2 takes the next two.
        var documents = await Products.SearchDocuments(new SearchDocumentsRequest
        {
            SearchQuery = Query.Build(d => d["tag"] == "WOOD")!,
            SortToken = new SortTokenInfo { Name = "Price", Field = TokenSortField.DecimalValue, Direction = SortDirection.Descending },
            StartIndex = 1,
            Count = 2,
            TokensToReturn = ["Title", "price"],
        });

        Assert.Equal(["Pine table", "Oak shelf"], documents.Select(d => d.GetTokenStringValue("title")));
        Assert.Equal([129m, 89m], documents.Select(d => d.GetTokenDecimalValue("PRICE")));
        // The returned token names are spelled as the index stores them, not as requested, and
        // category was not asked for.
        Assert.Equal(["title", "price"], documents[0].RequestedTokenNames);
        Assert.Null(documents[0].GetSingleToken("category"));
    }

    [Fact]
    public async Task CountDocumentsMatchesFilter()
    {
        // The decimal and whole-number bounds on price merge into one range 40m<=price<100m (as
        // QueryTests shows); with instock==1 that leaves 4 documents.
        Assert.Equal(4, await Products.CountDocuments(new CountDocumentsRequest
        {
            FilterQuery = Query.Build(d => d["price"] >= 40m & d["price"] < 100 & d["instock"] == true)
        }));
        // Null matches the explicit null of one document and the documents without the token.
        Assert.Equal(9, await Products.CountDocuments(new CountDocumentsRequest
        {
            FilterQuery = Query.Build(d => d["discount"] == null)
        }));
    }

    [Fact]
    public async Task LoadDocumentsKeepsRequestedOrder()
    {
        // The random id matches no document and is dropped without error, and the results keep the
        // order of the request, OakBed first.
        var documents = await Products.LoadDocuments(new LoadDocumentsRequest
        {
            DocumentsIds = [OakBed, Guid.NewGuid(), OakChair]
        });

        Assert.Equal([OakBed, OakChair], documents.Select(d => d.DocumentId));
        Assert.Equal(new DateTime(2024, 2, 28, 10, 10, 0), documents[0].CreationDate);
        Assert.Equal(["Oak bed", "Oak chair"], documents.Select(d => d.GetTokenStringValue("title")));
    }

    [Fact]
    public async Task GetTokensByNameSortsBeforePaging()
    {
        // Descending string order with StartIndex = 1 skips the alphabetically last category,
        // leaving furniture and decor. The expected 4 and 3 are the counts of documents that hold
        // each value.
        var tokens = await Products.GetTokensByName(new GetTokensByNameRequest
        {
            TokenName = "Category",
            SortField = TokenSortField.StringValue,
            SortDirection = SortDirection.Descending,
            StartIndex = 1,
            Count = 2,
        });

        Assert.Equal("category", tokens.TokenDefinitionName);
        Assert.Equal(["furniture", "decor"], tokens.Select(t => t.StringValue));
        Assert.Equal([4, 3], tokens.Select(t => t.Statistic));
    }

    [Fact]
    public async Task GetTokensByNamesListsEachNameWithinFilter()
    {
        var lists = await Products.GetTokensByNames(new GetTokensByNamesRequest
        {
            TokensNames = ["Tag", "instock"],
            DocumentsFilter = Query.Build(d => d["category"] == "furniture"),
        });

        // The lists come back with instock first although the request named Tag first.
        Assert.Equal(["instock", "tag"], lists.Select(l => l.TokenDefinitionName));
        // Every furniture document is in stock, so instock has the single value 1.
        Assert.Equal(1, Assert.Single(lists[0]).NumberValue);
        Assert.Equal(["wood", "chair", "table", "bed"], lists[1].Select(t => t.StringValue));
        // Statistics are counted only over the filtered documents: wood appears on all 4 furniture
        // items, each other tag on one.
        Assert.Equal([4, 1, 1, 1], lists[1].Select(t => t.Statistic));
        // Token ids belong to the index, not to the response: wood has the same id filtered here
        // as in the unfiltered list, where it comes first.
        Assert.Equal(lists[1][0].Id, (await Products.GetTokensByName(new GetTokensByNameRequest { TokenName = "tag" }))[0].Id);
    }

    [Fact]
    public async Task SearchTokensFindsPatternInEveryName()
    {
        // A null name list searches every name. "OAK" matches only title values, whatever the
        // case, and CountPerTokenName = 2 keeps the first two of them.
        var lists = await Products.SearchTokens(new SearchTokensRequest
        {
            Pattern = "OAK",
            TokensNames = null!,
            CountPerTokenName = 2,
        });

        var titles = Assert.Single(lists);
        Assert.Equal("title", titles.TokenDefinitionName);
        Assert.Equal(["Oak chair", "Oak shelf"], titles.Select(t => t.StringValue));
    }

    [Fact]
    public async Task DocumentValuesAreReadByType()
    {
        var documents = await Products.LoadDocuments(new LoadDocumentsRequest { DocumentsIds = [OakChair, OakShelf] });
        var (chair, shelf) = (documents[0], documents[1]);

        Assert.Equal([49.9m, 89m], documents.Select(d => d.GetTokenDecimalValue("price")));
        // stock is read as a long through GetTokenNumberValue.
        Assert.Equal([12L, 7L], documents.Select(d => d.GetTokenNumberValue("stock")));
        Assert.Equal(new DateOnly(2024, 5, 1), chair.GetTokenDateOnlyValue("added"));
        // One added token can be read as a DateOnly or as a full DateTime, and the name matches
        // whatever its case.
        Assert.Equal(new DateTime(2024, 1, 10, 12, 0, 0), shelf.GetTokenDateTimeValue("Added"));
        // instock is a number token, and its value of 1 reads as true.
        Assert.True(chair.GetTokenBooleanValue("instock"));
        Assert.Equal(new Guid("3f2b8c1e-6a4d-4e2f-9b1a-0c5d7e8f9a01"), chair.GetTokenGuidValue("supplier"));
        Assert.Equal(["wood", "chair"], chair.GetTokenStringValues("tag"));
        // An explicit null is a token without a value; a missing name gives no token at all.
        Assert.Null(Assert.Single(shelf.GetTokensList("discount")).DecimalValue);
        Assert.Empty(chair.GetTokensList("discount"));
        Assert.Empty(chair.GetTokenDateOnlyValues("discount"));
    }

    [Fact]
    public void ResolvingWithoutProviderThrows()
    {
        // With no provider configured, resolving the index throws a plain Exception carrying the
        // library's fixed message.
        var error = Assert.Throws<Exception>(() => Resolve<ProductsIndex>(o => { }));

        Assert.Equal("Не указан провайдер", error.Message);
    }

    [Fact]
    public async Task NegativeCountIsRejected()
    {
        // A negative Count is rejected with ArgumentException by both SearchDocuments and
        // GetTokensByName.
        await Assert.ThrowsAsync<ArgumentException>(() => Products.SearchDocuments(new SearchDocumentsRequest { Count = -1 }));
        await Assert.ThrowsAsync<ArgumentException>(() => Products.GetTokensByName(new GetTokensByNameRequest { TokenName = "tag", Count = -1 }));
    }

    [Fact]
    public async Task ServerErrorIsThrownWithReason()
    {
        // An index name the server does not know answers 404, and the library throws an Exception
        // carrying the HTTP reason phrase.
        var unknownIndex = await Assert.ThrowsAsync<Exception>(() => Resolve<MissingIndex>(o => o.UseHttpProvider("api/search"))
            .CountDocuments(new CountDocumentsRequest()));
        // FitToVariable makes a variable test that the server cannot match, so the request answers
        // 400, asserted below as Bad Request.
        var unknownQuery = await Assert.ThrowsAsync<Exception>(() => Products.CountDocuments(new CountDocumentsRequest
        {
            FilterQuery = Query.Build(d => d["price"].FitToVariable("limit"))
        }));

        Assert.Equal("Not Found", unknownIndex.Message);
        Assert.Equal("Bad Request", unknownQuery.Message);
    }
}
