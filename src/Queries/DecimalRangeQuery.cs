/*
 * A query node that bounds a token's decimal value between From and To. A null bound becomes
 * decimal.MinValue or MaxValue, so either side can be open. Double inputs are converted to
 * decimal. Equality needs the same name ignoring case, the same bounds and the same inclusion.
 */
namespace Cyriren.Search.Queries;

public sealed class DecimalRangeQuery : Query
{
	public DecimalRangeQuery(string tokenName, decimal? from, decimal? to, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
	{
		this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
		// Passing null From gives the same query as passing decimal.MinValue.
		this.From = from ?? decimal.MinValue;
		this.To = to ?? decimal.MaxValue;
		this.RangeLimitsInclusion = limitsInclusion;
	}
    public DecimalRangeQuery(string tokenName, double? from, double? to, RangeLimitsInclusion limitsInclusion = RangeLimitsInclusion.Included)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // The null check comes before the cast; a non-finite or out-of-range double throws
        // OverflowException.
        this.From = from is not null ? (decimal)from : decimal.MinValue;
        this.To = to is not null ? (decimal)to : decimal.MaxValue;
        this.RangeLimitsInclusion = limitsInclusion;
    }
    public string TokenName { get; }
	public decimal From { get; }
	public decimal To { get; }
	public RangeLimitsInclusion RangeLimitsInclusion { get; }

	internal override void Visit(IQueryVisitor builder) => builder.Visit(this);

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
		if (obj is not DecimalRangeQuery other)
		{
			return false;
		}
		return string.Equals(this.TokenName, other.TokenName, StringComparison.InvariantCultureIgnoreCase)
			&& this.From == other.From
			&& this.To == other.To
			&& this.RangeLimitsInclusion == other.RangeLimitsInclusion;
	}
	private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
}
