/*
 * A query node that matches a token name to one exact date-time. A DateOnly input is stored as
 * midnight at the start of that day. The name compares case-insensitively.
 */
namespace Cyriren.Search.Queries;

public sealed class DateTimeEqualsQuery : Query
{
    public DateTimeEqualsQuery(string tokenName, DateTime value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        this.Value = value;
    }
    public DateTimeEqualsQuery(string tokenName, DateOnly value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // The DateOnly becomes 00:00 of that day with Unspecified kind, so it equals a DateTime
        // query for that same midnight.
        this.Value = value.ToDateTime(TimeOnly.MinValue, DateTimeKind.Unspecified);
    }
    public string TokenName { get; }
    public DateTime Value { get; }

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
        if (obj is not DateTimeEqualsQuery other)
        {
            return false;
        }
        // DateTime == compares ticks only, so equal instants of different Kind count as equal.
        return string.Equals(this.TokenName, other.TokenName, StringComparison.InvariantCultureIgnoreCase)
            && this.Value == other.Value;
    }
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
}
