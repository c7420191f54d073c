/*
 * Builds boolean search-query trees and reshapes them. Leaf queries come from parsing an
 * expression or from Build, where QueryableDocument and QueryableToken turn indexer access and
 * overloaded comparison operators into token-specific leaves. The &, | and ! operators join leaves
 * into And, Or and Not nodes. Along the way, & folds an upper-unbounded and a lower-unbounded
 * range on the same token into one bounded range, and ! removes a double negation.
 * TransformToSimpleAndGroupsQuery keeps rewriting a tree with De Morgan's laws and distribution
 * until IsAndOrGroupsQuery accepts its shape. ToString renders a query as expression text through
 * a visitor.
 */
using Cyriren.Search.Queries;

namespace Cyriren.Search;

/// <summary>
/// Root of every query node. The shown code handles the And, Or and Not nodes, an always-true node,
/// and leaves; any other node type is treated as a leaf.
/// </summary>
public abstract class Query
{
    /// <summary>
    /// The constructor is internal, so only types in this assembly can derive new query kinds.
    /// </summary>
    internal Query() { }

    /// <summary>
    /// Double dispatch for renderers and other consumers; ToString uses it with
    /// StringToExpressionBuilder.
    /// </summary>
    internal abstract void Visit(IQueryVisitor builder);

    public static Query Parse(string expression) => QueryParser.Parse(expression);

    /// <summary>
    /// A null input or an always-true input yields the shared always-true instance. Any other tree
    /// is rewritten one node at a time until it is a leaf, a negated leaf, an OR of those, or an
    /// AND of such groups.
    /// </summary>
    public static Query TransformToSimpleAndGroupsQuery(Query? query)
    {
        if (query is null || query is Queries.AllwaysQuery)
            return AllwaysQuery;

        while (true)
        {
            if (IsAndOrGroupsQuery(query))
                break;
            if (query is Queries.AllwaysQuery)
                break;
            // Not(always) is the never-true query and cannot be pushed further down, so it ends
            // the loop as it is.
            if (query is NotQuery { Query: Queries.AllwaysQuery })
                break;
            if (query is NotQuery notQuery)
            {
                query = TransformNotQuery(notQuery);
                continue;
            }
            if (query is OrQuery orQuery)
            {
                query = TransformOrQuery(orQuery);
                continue;
            }
            if (query is AndQuery andQuery)
            {
                query = TransformAndQuery(andQuery);
                continue;
            }

            // A NotQuery whose child is not an And or Or already passes the shape check above, so
            // this is reached only by node kinds outside the handled set.
            throw new InvalidOperationException();
        }

        return query ?? AllwaysQuery;
    }

    /// <summary>
    /// Flattens an AND member by member. Already-simple members are kept, always-true members are
    /// dropped because they do not narrow the result, and nested Not or Or members are rewritten
    /// one level. An AND with no remaining members returns null.
    /// </summary>
    static Query TransformAndQuery(AndQuery andQuery)
    {
        // Starting from null lets the & operator adopt the first member as it is, without wrapping
        // it in a one-child AndQuery.
        Query? query = null;
        foreach (var item in andQuery.Queries)
        {
            if (IsSimpleQuery(item) || IsSimpleNotQuery(item) || IsSimpleOrQuery(item))
            {
                query &= item;
                continue;
            }
            if (item is Queries.AllwaysQuery)
                continue;

            if (item is NotQuery notQuery)
            {
                // A never-true member makes the whole AND never-true, so the members gathered so
                // far are discarded.
                if (notQuery.Query is Queries.AllwaysQuery)
                    return new NotQuery(new AllwaysQuery());

                query &= TransformNotQuery(notQuery);
                continue;
            }

            if (item is OrQuery orQuery)
            {
                query &= TransformOrQuery(orQuery);
                continue;
            }

            throw new InvalidOperationException();
        }

        return query;
    }

    /// <summary>
    /// Rewrites an OR member by member. An always-true member makes the whole OR always-true. A
    /// never-true member is skipped because it adds no matches, and an OR of only such members is
    /// never-true.
    /// </summary>
    static Query TransformOrQuery(OrQuery orQuery)
    {
        Query? query = null;

        for (int i = 0; i < orQuery.Queries.Count; i++)
        {
            var item = orQuery.Queries[i];
            if (IsSimpleQuery(item) || IsSimpleNotQuery(item) || IsSimpleOrQuery(item))
            {
                query |= item;
                continue;
            }

            if (item is Queries.AllwaysQuery)
                return new AllwaysQuery();

            if (item is NotQuery notQuery)
            {
                if (notQuery.Query is Queries.AllwaysQuery)
                    continue;

                query |= TransformNotQuery(notQuery);
                continue;
            }

            // A nested AND inside an OR is the case that keeps the tree from being an AND of OR
            // groups, so it is distributed over a neighbouring member.
            if (item is AndQuery andQuery)
            {
                if (IsAndOrGroupsQuery(andQuery))
                {
                    // The last member has no partner to distribute over, so the AND group is ORed
                    // with what was collected, with the group first. A later pass of the outer
                    // loop reshapes the result.
                    if (i == orQuery.Queries.Count - 1)
                        query = item | query;
                    else
                    {
                        // The next member is consumed here, and i is advanced so the loop does not
                        // visit it again. (a AND b) OR n becomes (a OR n) AND (b OR n).
                        i++;
                        var next = orQuery.Queries[i];
                        query |= new AndQuery(andQuery.Queries.Select(x => new OrQuery(new Query[] { x, next })));
                    }
                }
                else
                {
                    query |= TransformAndQuery(andQuery);
                }
                continue;
            }

            throw new InvalidOperationException();
        }

        return query ?? new NotQuery(new AllwaysQuery());
    }

    /// <summary>
    /// Applies De Morgan's laws one level down. Each child is negated with the ! operator, so an
    /// already-negated child loses its Not instead of gaining a second one. For example, Not(a AND
    /// Not b) becomes (Not a) OR b.
    /// </summary>
    static Query TransformNotQuery(NotQuery notQuery)
    {
        if(notQuery.Query is AndQuery andQuery)
        {
            return new OrQuery(andQuery.Queries.Select(x => !x));
        }
        if(notQuery.Query is OrQuery orQuery)
        {
            return new AndQuery(orQuery.Queries.Select(x => !x));
        }

        // Only And and Or children are handled, because the callers catch Not over a leaf or over
        // always-true before calling this.
        throw new InvalidOperationException();
    }

    /// <summary>
    /// The target shape of the transformation. Null counts as accepted because TransformAndQuery
    /// can return null for an AND that was emptied.
    /// </summary>
    static bool IsAndOrGroupsQuery(Query? query)
    {
        if (query is null)
            return true;

        if (IsSimpleOrQuery(query))
            return true;

        if (IsSimpleQuery(query))
            return true;

        if (IsSimpleNotQuery(query))
            return true;

        if (query is not AndQuery andQuery)
            return false;

        foreach (var andGroup in andQuery.Queries)
        {
            if (!IsSimpleOrQuery(andGroup) && !IsSimpleQuery(andGroup) && !IsSimpleNotQuery(andGroup))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True for an OR whose members are all leaves or negated leaves, for example a OR Not b. An OR
    /// containing another OR or an AND fails.
    /// </summary>
    static bool IsSimpleOrQuery(Query query)
    {
        if (query is not OrQuery orQuery)
            return false;

        foreach (var orGroup in orQuery.Queries)
        {
            if (!IsSimpleQuery(orGroup) && !IsSimpleNotQuery(orGroup))
            {
                return false;
            }
        }
        return true;
    }
    
    static bool IsSimpleNotQuery(Query query)
    {
        if (query is not NotQuery notQuery)
            return false;

        return IsSimpleQuery(notQuery.Query);
    }

    /// <summary>
    /// A leaf is anything that is not a boolean node and not always-true.
    /// </summary>
    static bool IsSimpleQuery(Query query) => query is not OrQuery && query is not AndQuery && query is not NotQuery && query is not Queries.AllwaysQuery;

    /// <summary>
    /// Returns the shared always-true instance, so callers and type checks see the same object.
    /// </summary>
    public static Query? AllwaysQuery => Queries.AllwaysQuery.Instance;
    /// <summary>
    /// Null on either side yields the other operand, so folding loops can start from null. Two
    /// ranges on the same token join when the left range's upper bound is the type's maximum and
    /// the right range's lower bound is the type's minimum, or the other way round. For example,
    /// price &gt;= 10 with bounds 10 and max combined with price &lt;= 20 with bounds min and 20
    /// gives one range from 10 to 20.
    /// </summary>
    public static Query? operator &(Query x, Query y)
    {
        if (x == null && y == null)
            return null;
        if (x == null)
            return y;
        if (y == null)
            return x;

        if(x is DecimalRangeQuery x_dec && y is DecimalRangeQuery y_dec)
        {
            if (x_dec.TokenName == y_dec.TokenName)
            {
                if (x_dec.To == decimal.MaxValue && y_dec.From == decimal.MinValue)
                {
                    return new DecimalRangeQuery(x_dec.TokenName, x_dec.From, y_dec.To, MergeInclusion(x_dec.RangeLimitsInclusion, y_dec.RangeLimitsInclusion));
                }
                if (y_dec.To == decimal.MaxValue && x_dec.From == decimal.MinValue)
                {
                    return new DecimalRangeQuery(x_dec.TokenName, y_dec.From, x_dec.To, MergeInclusion(y_dec.RangeLimitsInclusion, x_dec.RangeLimitsInclusion));
                }
            }
        }

        if (x is DateTimeRangeQuery x_dt && y is DateTimeRangeQuery y_dt)
        {
            if (x_dt.TokenName == y_dt.TokenName)
            {
                if (x_dt.To == DateTime.MaxValue && y_dt.From == DateTime.MinValue)
                {
                    return new DateTimeRangeQuery(x_dt.TokenName, x_dt.From, y_dt.To, MergeInclusion(x_dt.RangeLimitsInclusion, y_dt.RangeLimitsInclusion));
                }
                if (y_dt.To == DateTime.MaxValue && x_dt.From == DateTime.MinValue)
                {
                    return new DateTimeRangeQuery(x_dt.TokenName, y_dt.From, x_dt.To, MergeInclusion(y_dt.RangeLimitsInclusion, x_dt.RangeLimitsInclusion));
                }
            }
        }

        if (x is NumberRangeQuery x_num && y is NumberRangeQuery y_num)
        {
            if (x_num.TokenName == y_num.TokenName)
            {
                if (x_num.To == long.MaxValue && y_num.From == long.MinValue)
                {
                    return new NumberRangeQuery(x_num.TokenName, x_num.From, y_num.To, MergeInclusion(x_num.RangeLimitsInclusion, y_num.RangeLimitsInclusion));
                }
                if (y_num.To == long.MaxValue && x_num.From == long.MinValue)
                {
                    return new NumberRangeQuery(x_num.TokenName, y_num.From, x_num.To, MergeInclusion(y_num.RangeLimitsInclusion, x_num.RangeLimitsInclusion));
                }
            }
        }

        // Mixed decimal and long ranges on one token merge into a DecimalRangeQuery in either
        // operand order, taking the long bound as the decimal side.
        if (x is DecimalRangeQuery x_dec_ && y is NumberRangeQuery y_num_)
        {
            if (x_dec_.TokenName == y_num_.TokenName)
            {
                if (x_dec_.To == decimal.MaxValue && y_num_.From == long.MinValue)
                {
                    return new DecimalRangeQuery(x_dec_.TokenName, x_dec_.From, y_num_.To, MergeInclusion(x_dec_.RangeLimitsInclusion, y_num_.RangeLimitsInclusion));
                }
                if (y_num_.To == long.MaxValue && x_dec_.From == decimal.MinValue)
                {
                    return new DecimalRangeQuery(x_dec_.TokenName, y_num_.From, x_dec_.To, MergeInclusion(y_num_.RangeLimitsInclusion, x_dec_.RangeLimitsInclusion));
                }
            }
        }
        if (x is NumberRangeQuery x_num_ && y is DecimalRangeQuery y_dec_)
        {
            if (x_num_.TokenName == y_dec_.TokenName)
            {
                if (x_num_.To == long.MaxValue && y_dec_.From == decimal.MinValue)
                {
                    return new DecimalRangeQuery(x_num_.TokenName, x_num_.From, y_dec_.To, MergeInclusion(x_num_.RangeLimitsInclusion, y_dec_.RangeLimitsInclusion));
                }
                if (y_dec_.To == decimal.MaxValue && x_num_.From == long.MinValue)
                {
                    return new DecimalRangeQuery(x_num_.TokenName, y_dec_.From, x_num_.To, MergeInclusion(y_dec_.RangeLimitsInclusion, x_num_.RangeLimitsInclusion));
                }
            }
        }

        // Different tokens, or bounds that are not open on the matching sides, keep both operands
        // as an AndQuery.
        return new AndQuery(x, y);
    }

    /// <summary>
    /// Builds the inclusion of a merged range: the left limit comes from the range that supplied
    /// the lower bound, and the right limit from the one that supplied the upper bound. For
    /// example, from = Excluded (x &gt; 5) and to = Included (x &lt;= 9) gives
    /// LeftExcludedRightIncluded, that is (5, 9].
    /// </summary>
    static RangeLimitsInclusion MergeInclusion(RangeLimitsInclusion from, RangeLimitsInclusion to)
    {
        var fromOpen = from == RangeLimitsInclusion.Excluded || from == RangeLimitsInclusion.LeftExcludedRightIncluded;
        var toOpen = to == RangeLimitsInclusion.Excluded || to == RangeLimitsInclusion.LeftIncludedRightExcluded;
        if (fromOpen && toOpen) return RangeLimitsInclusion.Excluded;
        if (!fromOpen && !toOpen) return RangeLimitsInclusion.Included;
        if (fromOpen) return RangeLimitsInclusion.LeftExcludedRightIncluded;
        return RangeLimitsInclusion.LeftIncludedRightExcluded;
    }

    /// <summary>
    /// Shares the null handling of &amp;, but never merges ranges, so every non-null pair becomes a
    /// two-member OrQuery.
    /// </summary>
    public static Query? operator |(Query x, Query y)
    {
        if (x == null && y == null)
            return null;
        if (x == null)
            return y;
        if (y == null)
            return x;

        return new OrQuery(x, y);
    }
    public static Query? operator !(Query x)
    {
        if (x == null)
            return null;

        // Negating a NotQuery returns its child, so !!q gives q back instead of a nested Not.
        if (x is NotQuery not)
            return not.Query;

        return new NotQuery(x);
    }

    public override string ToString()
    {
        var visitor = new StringToExpressionBuilder();
        this.Visit(visitor);
        return visitor.Result;
    }

    /// <summary>
    /// Hands the callback a fresh QueryableDocument, so that d =&gt; d["name"] == 5 builds a query.
    /// A null callback yields null instead of throwing.
    /// </summary>
    public static Query? Build(Func<QueryableDocument, Query> setupQuery)
    {
        if (setupQuery == null)
            return null;

        return setupQuery(new QueryableDocument());
    }


    public sealed class QueryableDocument
    {
        internal QueryableDocument()
        {
        }

        /// <summary>
        /// Matches every document; it returns the same shared always-true instance as the static
        /// property.
        /// </summary>
        public Query Any => AllwaysQuery;

        /// <summary>
        /// Each access creates a new token wrapper, which carries only the name and holds no other
        /// state.
        /// </summary>
        public Query.QueryableToken this[string name] => new(name);
    }

    /// <summary>
    /// Compares a token against a token id: == tests whether the document has that id under the
    /// token, and != is its negation.
    /// </summary>
    public sealed class QueryableTokenId
    {
        public string TokenName { get; }

        internal QueryableTokenId(string tokenName)
        {
            TokenName = tokenName;
        }

        public static Query operator ==(QueryableTokenId qt, long value)
        {
            return new HasTokenQuery(qt.TokenName, value);
        }

        public static Query operator !=(QueryableTokenId qt, long value)
        {
            return !new HasTokenQuery(qt.TokenName, value);
        }

        /// <summary>
        /// Reference equality from the base class is kept, because the == and != overloads here
        /// build queries instead of comparing objects.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public sealed class QueryableToken
    {
        public string TokenName { get; }
        /// <summary>
        /// Lets callers write d["tag"].TokenId == 42 to match by id instead of by value.
        /// </summary>
        public QueryableTokenId TokenId => new QueryableTokenId(TokenName);

        internal QueryableToken(string tokenName)
        {
            TokenName = tokenName;
        }

        public Query HasTokenWithId(long tokenId)
        {
            return new HasTokenQuery(TokenName, tokenId);
        }

        public Query FitToVariable(string variableName)
        {
            return new VariableQuery(TokenName, variableName);
        }

        public Query Any()
        {
            return new HasTokensQuery(TokenName);
        }

        public Query ContainsText(string text)
        {
            return new ContainsTextQuery(TokenName, text);
        }

        /// <summary>
        /// Booleans are stored as numbers: true is matched as 1 and false as 0.
        /// </summary>
        public Query ValueEquals(bool value)
        {
            return ValueEquals(value ? 1L : 0L);
        }

        public Query ValueEquals(Guid value)
        {
            return new GuidEqualsQuery(TokenName, value);
        }

        public Query ValueEquals(long value)
        {
            return new NumberEqualsQuery(TokenName, value);
        }

        public Query ValueEquals(DateTime value)
        {
            return new DateTimeEqualsQuery(TokenName, value);
        }

        public Query ValueEquals(DateOnly value)
        {
            return new DateTimeEqualsQuery(TokenName, value);
        }

        /// <summary>
        /// A null string means the value is missing, which ValueIsNull matches in two ways.
        /// </summary>
        public Query ValueEquals(string? value)
        {
            if (value == null)
                return ValueIsNull();
            return new StringEqualsQuery(TokenName, value);
        }

        public Query ValueEquals(decimal value)
        {
            return new DecimalEqualsQuery(TokenName, value);
        }

        public Query ValueInRange(long? start, long? stop, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
        {
            return new NumberRangeQuery(TokenName, start, stop, limitsInclusion);
        }

        public Query ValueInRange(decimal? start, decimal? stop, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
        {
            return new DecimalRangeQuery(TokenName, start, stop, limitsInclusion);
        }

        public Query ValueInRange(double? start, double? stop, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
        {
            return new DecimalRangeQuery(TokenName, start, stop, limitsInclusion);
        }

        public Query ValueInRange(float? start, float? stop, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
        {
            return new DecimalRangeQuery(TokenName, start, stop, limitsInclusion);
        }

        public Query ValueInRange(DateTime? start, DateTime? stop, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
        {
            return new DateTimeRangeQuery(TokenName, start, stop, limitsInclusion);
        }

        public Query ValueInRange(DateOnly? start, DateOnly? stop, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
        {
            return new DateTimeRangeQuery(TokenName, start, stop, limitsInclusion);
        }

        /// <summary>
        /// Matches a document where the token has an explicit null value, or where the token is
        /// absent altogether.
        /// </summary>
        public Query ValueIsNull()
        {
            return new IsNullQuery(TokenName) | !new HasTokensQuery(TokenName);
        }

        public static Query operator ==(QueryableToken qt, Guid value)
        {
            return qt.ValueEquals(value);
        }

        public static Query operator !=(QueryableToken qt, Guid value)
        {
            return !qt.ValueEquals(value);
        }

        public static Query operator ==(QueryableToken qt, long value)
        {
            return qt.ValueEquals(value);
        }

        public static Query operator !=(QueryableToken qt, long value)
        {
            return !qt.ValueEquals(value);
        }

        public static Query operator ==(QueryableToken qt, DateTime value)
        {
            return qt.ValueEquals(value);
        }

        public static Query operator !=(QueryableToken qt, DateTime value)
        {
            return !qt.ValueEquals(value);
        }

        public static Query operator ==(QueryableToken qt, DateOnly value)
        {
            return qt.ValueEquals(value);
        }

        public static Query operator !=(QueryableToken qt, DateOnly value)
        {
            return !qt.ValueEquals(value);
        }

        public static Query operator ==(QueryableToken qt, decimal value)
        {
            return qt.ValueEquals(value);
        }

        public static Query operator !=(QueryableToken qt, decimal value)
        {
            return !qt.ValueEquals(value);
        }

        /// <summary>
        /// The cast to decimal throws OverflowException for NaN, for infinities and for values
        /// beyond decimal's range.
        /// </summary>
        public static Query operator ==(QueryableToken qt, double value)
        {
            return qt.ValueEquals((decimal)value);
        }

        public static Query operator !=(QueryableToken qt, double value)
        {
            return !qt.ValueEquals((decimal)value);
        }

        public static Query operator ==(QueryableToken qt, bool value)
        {
            return qt.ValueEquals(value);
        }

        public static Query operator !=(QueryableToken qt, bool value)
        {
            return !qt.ValueEquals(value);
        }

        /// <summary>
        /// Repurposes % as a substring match, so d["title"] % "abc" tests whether the text contains
        /// "abc".
        /// </summary>
        public static Query operator %(QueryableToken qt, string value)
        {
            return qt.ContainsText(value);
        }

        public static Query operator ==(QueryableToken qt, string? value)
        {
            if (value == null)
                return qt.ValueIsNull();
            return qt.ValueEquals(value);
        }

        /// <summary>
        /// != null is expressed as having the token at all; any other string becomes a negated
        /// equality.
        /// </summary>
        public static Query operator !=(QueryableToken qt, string? value)
        {
            if (value == null)
                return qt.Any();
            return !qt.ValueEquals(value);
        }

        /// <summary>
        /// Strict comparisons use Excluded and leave the other end null, so &gt; 5 is an open range
        /// above 5. The upper end is unbounded.
        /// </summary>
        public static Query operator >(QueryableToken qt, long value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Excluded);
        }

        public static Query operator <(QueryableToken qt, long value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Excluded);
        }

        /// <summary>
        /// Inclusive comparisons use Included, so &gt;= 5 also matches exactly 5.
        /// </summary>
        public static Query operator >=(QueryableToken qt, long value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Included);
        }

        public static Query operator <=(QueryableToken qt, long value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Included);
        }

        public static Query operator >(QueryableToken qt, decimal value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Excluded);
        }

        public static Query operator <(QueryableToken qt, decimal value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Excluded);
        }

        public static Query operator >=(QueryableToken qt, decimal value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Included);
        }

        public static Query operator <=(QueryableToken qt, decimal value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Included);
        }

        public static Query operator >(QueryableToken qt, double value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Excluded);
        }

        public static Query operator <(QueryableToken qt, double value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Excluded);
        }

        public static Query operator >=(QueryableToken qt, double value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Included);
        }

        public static Query operator <=(QueryableToken qt, double value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Included);
        }

        public static Query operator >(QueryableToken qt, DateTime value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Excluded);
        }

        public static Query operator <(QueryableToken qt, DateTime value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Excluded);
        }

        public static Query operator >=(QueryableToken qt, DateTime value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Included);
        }

        public static Query operator <=(QueryableToken qt, DateTime value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Included);
        }

        public static Query operator >(QueryableToken qt, DateOnly value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Excluded);
        }

        public static Query operator <(QueryableToken qt, DateOnly value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Excluded);
        }

        public static Query operator >=(QueryableToken qt, DateOnly value)
        {
            return qt.ValueInRange(value, null, RangeLimitsInclusion.Included);
        }

        public static Query operator <=(QueryableToken qt, DateOnly value)
        {
            return qt.ValueInRange(null, value, RangeLimitsInclusion.Included);
        }

        /// <summary>
        /// As in QueryableTokenId, reference equality is kept, because the comparison operators
        /// produce queries.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
