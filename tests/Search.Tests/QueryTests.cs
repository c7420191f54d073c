/*
 * Checks the text form of queries and how queries are normalised. Query.Build turns lambda
 * comparisons into query objects whose ToString is the text that Query.Parse reads back into equal
 * objects. TransformToSimpleAndGroupsQuery rewrites any query into an AND of OR groups, and query
 * equality and hashing must agree whatever the current culture.
 */
using System.Globalization;
using Cyriren.Search;
using Cyriren.Search.Queries;

namespace Search.Tests;

public class QueryTests
{
    [Fact]
    public void BuildWritesQueryText()
    {
        // Worked trace: x>5 and x<=9 merge into the range 5<x<=9. % is a text-contains test whose
        // parentheses are escaped as [40] and [41], their character codes. TokenId == 7 becomes
        // id#7, and true is written as 1.
        var query = Query.Build(d => d["x"] > 5 & d["x"] <= 9 & d["title"] % "(x)" & d["id"].TokenId == 7 & d["flag"] == true);

        Assert.Equal("(5<x<=9&title%'[40]x[41]'&id#7&flag==1)", query!.ToString());
        // A decimal bound and a whole-number bound on one token merge into one decimal range.
        Assert.Equal("5m<=p<9m", Query.Build(d => d["p"] >= 5m & d["p"] < 9)!.ToString());
        // Comparing with null also matches documents that lack the token.
        Assert.Equal("(note==null|!(note?))", Query.Build(d => d["note"] == null)!.ToString());
    }

    [Fact]
    public void ParseReadsWrittenTextBack()
    {
        var query = Query.Build(d =>
            (d["price"] >= 10.5m & d["title"] == "Oak (big) 'chair'")
            | !d["tag"].Any()
            | d["day"] == new DateTime(2024, 5, 1, 10, 0, 0)
            | d["key"] == new Guid("5f0c3a1e-8d5b-4c1a-9a51-3f1c2b7d9e10")
            | !(d["count"] > 3 & d["count"] < 8))!;

        // Parsing the written text must give a query equal by value to the built one, covering
        // quotes, parentheses, dates, GUIDs, negated ranges and the no-token test.
        var parsed = Query.Parse(query.ToString());

        Assert.Equal(query, parsed);
        Assert.Equal(query.ToString(), parsed.ToString());
        // Empty text parses to null (no query), while a bare token name with no operator is
        // rejected.
        Assert.Null(Query.Parse(""));
        Assert.Throws<ArgumentException>(() => Query.Parse("title"));
    }

    [Fact]
    public void TransformGivesAndOfOrGroups()
    {
        var a = new HasTokensQuery("a");
        var b = new HasTokensQuery("b");
        var c = new HasTokensQuery("c");

        // An OR is distributed over an AND: (a&b)|c becomes (a|c)&(b|c).
        var distributed = Assert.IsType<AndQuery>(Query.TransformToSimpleAndGroupsQuery((a & b) | c));
        Assert.Equal(new Query[] { new OrQuery(a, c), new OrQuery(b, c) }, distributed.Queries);

        // Negation is pushed inward: !(a|b) becomes !a & !b.
        var negated = Assert.IsType<AndQuery>(Query.TransformToSimpleAndGroupsQuery(!(a | b)));
        Assert.Equal(new Query[] { new NotQuery(a), new NotQuery(b) }, negated.Queries);

        // A null query becomes the shared AllwaysQuery instance itself, not a copy.
        Assert.Same(Query.AllwaysQuery, Query.TransformToSimpleAndGroupsQuery(null));

        // An OR of never-matching members stays never-matching.
        var never = new NotQuery(Query.AllwaysQuery);
        Assert.Equal(never, Query.TransformToSimpleAndGroupsQuery(new OrQuery(never, never)));
    }

    [Fact]
    public void EqualQueriesHashAlikeUnderAnyCulture()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
        try
        {
            // The lookups below must find these entries despite different case, and "Café" must
            // also match its decomposed form (e followed by a combining accent). That means equal
            // queries hash alike.
            var set = new HashSet<Query> { new StringEqualsQuery("TITLE", "INK"), new VariableQuery("TITLE", "Café") };

            Assert.Contains(new StringEqualsQuery("title", "ink"), set);
            Assert.Contains(new VariableQuery("title", "cafe\u0301"), set);
        }
        finally
        {
            // The culture is restored so that later tests run under the original one.
            CultureInfo.CurrentCulture = culture;
        }
    }
}
