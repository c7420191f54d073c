/*
 * A query node that bounds a token's date-time between From and To. A null bound becomes
 * DateTime.MinValue or MaxValue, so one side can be left open. RangeLimitsInclusion, Included by
 * default, says how the ends are treated. The name compares case-insensitively, and the bounds and
 * inclusion compare exactly.
 */
namespace Cyriren.Search.Queries;

public sealed class DateTimeRangeQuery : Query
{
    public DateTimeRangeQuery(string tokenName, DateTime? from, DateTime? to, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // A null From and an explicit DateTime.MinValue store the same bound, so those two queries
        // are equal.
        this.From = from ?? DateTime.MinValue;
        this.To = to ?? DateTime.MaxValue;
        this.RangeLimitsInclusion = limitsInclusion;
    }

    public DateTimeRangeQuery(string tokenName, DateOnly? from, DateOnly? to, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
    {
        this.TokenName = tokenName
            ?? throw new ArgumentNullException(nameof(tokenName));
        this.From = from.HasValue
            ? from.Value.ToDateTime(TimeOnly.MinValue, DateTimeKind.Unspecified)
            : DateTime.MinValue;
        // A To date becomes midnight at the start of that day, so a value at noon on that day is
        // above To.
        this.To = to.HasValue
            ? to.Value.ToDateTime(TimeOnly.MinValue, DateTimeKind.Unspecified)
            : DateTime.MaxValue;
        this.RangeLimitsInclusion = limitsInclusion;
    }
    public string TokenName { get; }
    public DateTime From { get; }
    public DateTime To { get; }
    public RangeLimitsInclusion RangeLimitsInclusion { get; }

    internal override void Visit(IQueryVisitor builder) => builder.Visit(this);

    /// <summary>
    /// Name is hashed as the case-insensitive Equals compares it. The seed is random per process.
    /// </summary>
    public override int GetHashCode()
    {
        return 
            _hashBase ^
            StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName) ^
            this.From.GetHashCode() ^
            this.To.GetHashCode() ^
    		RangeLimitsInclusion.GetHashCode();
    }
    public override bool Equals(object? obj)
    {
        if(obj is not DateTimeRangeQuery other)
        {
            return false;
        }
        // All four parts must match; a query differing only in inclusion is not equal.
        return string.Equals(this.TokenName, other.TokenName, StringComparison.InvariantCultureIgnoreCase)
			&& this.From == other.From
			&& this.To == other.To
			&& this.RangeLimitsInclusion == other.RangeLimitsInclusion;
	}
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
}
