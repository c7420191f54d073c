/*
 * A query node that matches a token name to one exact decimal value. Double and float inputs are
 * converted to decimal on construction. The name compares case-insensitively.
 */
namespace Cyriren.Search.Queries;

public sealed class DecimalEqualsQuery : Query
{
	public DecimalEqualsQuery(string tokenName, decimal value)
	{
		this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
		this.Value = value;
	}
    public DecimalEqualsQuery(string tokenName, double value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // The explicit conversion throws OverflowException for NaN, infinity or values outside
        // decimal's range.
        this.Value = (decimal)value;
    }
    public DecimalEqualsQuery(string tokenName, float value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        this.Value = (decimal)value;
    }
    public string TokenName { get; }
	public decimal Value { get; }

	internal override void Visit(IQueryVisitor builder) => builder.Visit(this);

	public override int GetHashCode()
	{
		return 
			_hashBase ^
			StringComparer.InvariantCultureIgnoreCase.GetHashCode(TokenName) ^
			Value.GetHashCode();
	}

	public override bool Equals(object? obj)
	{
		if (obj is not DecimalEqualsQuery other)
		{
			return false;
		}
		// Decimal == ignores trailing zeros, so 1.0 and 1.00 give equal queries, and their hashes
		// agree as well.
		return string.Equals(this.TokenName, other.TokenName, StringComparison.InvariantCultureIgnoreCase)
			&& this.Value == other.Value;
	}
	private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
}
