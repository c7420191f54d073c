/*
 * Query node for a named token's integer lying between two bounds, with RangeLimitsInclusion
 * saying which ends count.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class NumberRangeQuery : Query
{
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public NumberRangeQuery(string tokenName, long? from, long? to, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // A missing bound widens to the long extreme: new NumberRangeQuery("n", null, 10) stores
        // From as long.MinValue, so it acts as an upper limit only, and the builder writes that
        // extreme out explicitly.
        this.From = from ?? long.MinValue;
        this.To = to ?? long.MaxValue;
        this.RangeLimitsInclusion = limitsInclusion;
    }

    public string TokenName { get; }
    public long From { get; }
    public long To { get; }
    public RangeLimitsInclusion RangeLimitsInclusion { get; }

    /// <summary>
    /// From and To are XORed alike, so swapped bounds hash the same; Equals still tells them apart.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName)
        ^ this.From.GetHashCode() ^ this.To.GetHashCode() ^ this.RangeLimitsInclusion.GetHashCode();

    public override bool Equals(object? obj)
    {
        var o = obj as NumberRangeQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase)
            && From == o.From && To == o.To && RangeLimitsInclusion == o.RangeLimitsInclusion;
    }
}
