// Part of the stand-in for the search service (see Program.cs): one index, its numbered tokens and
// the matching of parsed queries against its documents.
using System.Collections;
using System.Globalization;
using System.Text.Json;
using Cyriren.Search;
using Cyriren.Search.Api;
using Cyriren.Search.Queries;

namespace SearchServer;

public class IndexData
{
    public TokenDefinition[] TokenDefinitions { get; init; } = [];
    public Document[] Documents { get; init; } = [];

    /// <summary>
    /// Reads the data file (index name to definitions and documents) and numbers each index's
    /// tokens: the same name and value give the same id, the same value the same value id, both in
    /// order of first appearance; statistics count the documents of the index that hold the token.
    /// </summary>
    public static Dictionary<string, IndexData> Load(string path, JsonSerializerOptions options)
        => JsonSerializer.Deserialize<Dictionary<string, IndexData>>(File.ReadAllText(path), options)!
            .ToDictionary(x => x.Key, x => x.Value.Numbered(), StringComparer.OrdinalIgnoreCase);

    private IndexData Numbered()
    {
        var ids = new Dictionary<(string, TokenValue), long>();
        var valueIds = new Dictionary<TokenValue, long>();
        var documents = Documents.Select(d => Copy(d, d.Tokens.Select(t =>
        {
            var value = TokenValue.Of(t);
            var key = (t.Name.ToLowerInvariant(), value);
            ids.TryAdd(key, ids.Count + 1);
            valueIds.TryAdd(value, valueIds.Count + 1);
            return Copy(t, ids[key], valueIds[value], 0);
        }))).ToArray();
        var statistics = DistinctTokens(documents).ToDictionary(t => t.Id, t => t.Statistics);
        return new IndexData
        {
            TokenDefinitions = TokenDefinitions,
            Documents = documents.Select(d => Copy(d, d.Tokens.Select(t => Copy(t, t.Id, t.ValueId, statistics[t.Id])))).ToArray()
        };
    }

    /// <summary>
    /// The documents that the query text matches, all of them for no text.
    /// </summary>
    public IEnumerable<Document> Find(string? queryExpression)
    {
        Query? query;
        try
        {
            query = Query.Parse(queryExpression!);
        }
        catch (Exception e)
        {
            throw new BadHttpRequestException(e.Message);
        }
        return Documents.Where(d => query is null || Matches(query, d)).ToArray();
    }

    public static bool Matches(Query query, Document document) => query switch
    {
        AndQuery and => and.Queries.All(q => Matches(q, document)),
        OrQuery or => or.Queries.Any(q => Matches(q, document)),
        NotQuery not => !Matches(not.Query, document),
        AllwaysQuery => true,
        HasTokensQuery q => Holds(document, q.TokenName, t => true),
        HasTokenQuery q => Holds(document, q.TokenName, t => t.Id == q.TokenId),
        IsNullQuery q => Holds(document, q.TokenName, t => TokenValue.Of(t) == default),
        StringEqualsQuery q => Holds(document, q.TokenName, t => string.Equals(t.StringValue, q.Value, StringComparison.OrdinalIgnoreCase)),
        ContainsTextQuery q => Holds(document, q.TokenName, t => t.StringValue?.Contains(q.Pattern, StringComparison.OrdinalIgnoreCase) == true),
        NumberEqualsQuery q => Holds(document, q.TokenName, t => Numeric(t) == q.Value),
        DecimalEqualsQuery q => Holds(document, q.TokenName, t => Numeric(t) == q.Value),
        GuidEqualsQuery q => Holds(document, q.TokenName, t => t.GuidValue == q.Value),
        DateTimeEqualsQuery q => Holds(document, q.TokenName, t => t.DateTimeValue == q.Value),
        NumberRangeQuery q => Holds(document, q.TokenName, t => InRange(Numeric(t), q.From, q.To, q.RangeLimitsInclusion)),
        DecimalRangeQuery q => Holds(document, q.TokenName, t => InRange(Numeric(t), q.From, q.To, q.RangeLimitsInclusion)),
        DateTimeRangeQuery q => Holds(document, q.TokenName, t => InRange(t.DateTimeValue, q.From, q.To, q.RangeLimitsInclusion)),
        // A variable test (name~var) has no value that a request could give it.
        _ => throw new BadHttpRequestException("Unsupported query " + query)
    };

    private static bool Holds(Document document, string tokenName, Func<Token, bool> test)
        => document.Tokens.Any(t => SameName(t.Name, tokenName) && test(t));

    private static decimal? Numeric(Token token) => token.DecimalValue ?? token.NumberValue;

    private static bool InRange<T>(T? value, T from, T to, RangeLimitsInclusion inclusion)
        where T : struct, IComparable<T>
    {
        if (value is not T v)
            return false;
        var left = v.CompareTo(from);
        var right = v.CompareTo(to);
        return (inclusion is RangeLimitsInclusion.Included or RangeLimitsInclusion.LeftIncludedRightExcluded ? left >= 0 : left > 0)
            && (inclusion is RangeLimitsInclusion.Included or RangeLimitsInclusion.LeftExcludedRightIncluded ? right <= 0 : right < 0);
    }

    public static bool SameName(string name, string? other) => string.Equals(name, other, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The distinct tokens of the documents by id, each counting the documents that hold it.
    /// </summary>
    public static Token[] DistinctTokens(IEnumerable<Document> documents)
        => documents
            .SelectMany(d => d.Tokens.DistinctBy(t => t.Id))
            .GroupBy(t => t.Id)
            .OrderBy(g => g.Key)
            .Select(g => Copy(g.First(), g.Key, g.First().ValueId, g.Count()))
            .ToArray();

    /// <summary>
    /// Sorts by the given field of each item's token, items without a value last; by id when no
    /// field is given.
    /// </summary>
    public static IEnumerable<T> Sort<T>(IEnumerable<T> items, Func<T, Token?> token, TokenSortField? field, SortDirection? direction)
    {
        var sign = direction == SortDirection.Descending ? -1 : 1;
        return items.OrderBy(x => token(x) is Token t ? Key(t, field) : null, Comparer<object?>.Create((a, b)
            => a is null ? (b is null ? 0 : 1) : b is null ? -1 : sign * Comparer.DefaultInvariant.Compare(a, b)));
    }

    private static object? Key(Token token, TokenSortField? field) => field switch
    {
        TokenSortField.StringValue => token.StringValue,
        TokenSortField.NumberValue => token.NumberValue,
        TokenSortField.DecimalValue => token.DecimalValue,
        TokenSortField.DateTimeValue => token.DateTimeValue,
        TokenSortField.Statistic => token.Statistics,
        _ => token.Id
    };

    /// <summary>
    /// The documents with only the tokens named (all for none), and the names of the tokens kept.
    /// </summary>
    public static (string[], Document[]) WithTokens(IEnumerable<Document> documents, string[]? tokenNames)
    {
        var result = documents
            .Select(d => Copy(d, d.Tokens.Where(t => tokenNames is not { Length: > 0 } || tokenNames.Any(n => SameName(t.Name, n)))))
            .ToArray();
        return (result.SelectMany(d => d.Tokens).Select(t => t.Name).Distinct(StringComparer.OrdinalIgnoreCase).ToArray(), result);
    }

    /// <summary>
    /// The string value, or without one the other value as text.
    /// </summary>
    public static string? Text(Token token)
        => token.StringValue ?? Convert.ToString((object?)token.NumberValue ?? (object?)token.DecimalValue ?? (object?)token.DateTimeValue ?? token.GuidValue, CultureInfo.InvariantCulture);

    private static Document Copy(Document document, IEnumerable<Token> tokens)
        => new() { Id = document.Id, LastUpdateTime = document.LastUpdateTime, Tokens = tokens.ToArray() };

    private static Token Copy(Token token, long id, long valueId, int statistics) => new()
    {
        Id = id,
        ValueId = valueId,
        Name = token.Name,
        GuidValue = token.GuidValue,
        NumberValue = token.NumberValue,
        DateTimeValue = token.DateTimeValue,
        DecimalValue = token.DecimalValue,
        StringValue = token.StringValue,
        Statistics = statistics
    };

    private record struct TokenValue(Guid? Guid, long? Number, DateTime? DateTime, decimal? Decimal, string? String)
    {
        public static TokenValue Of(Token t) => new(t.GuidValue, t.NumberValue, t.DateTimeValue, t.DecimalValue, t.StringValue);
    }
}
