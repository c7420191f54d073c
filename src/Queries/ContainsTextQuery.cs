/*
 * A query node that pairs a token name with a text pattern. Equality and hashing treat both
 * strings case-insensitively under the invariant culture. The query dispatches itself to a
 * visitor.
 */
namespace Cyriren.Search.Queries;

public sealed class ContainsTextQuery : Query
{
    public ContainsTextQuery(string tokenName, string pattern) 
    {
        // Both values are required: a null name or pattern throws, while empty strings are
        // accepted.
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        this.Pattern = pattern ?? throw new ArgumentNullException(nameof(pattern));
    }
    public string TokenName { get; }
    public string Pattern { get; }

    internal override void Visit(IQueryVisitor builder) => builder.Visit(this);

    /// <summary>
    /// Seeded per process. Name and pattern are hashed as Equals compares them, so case variants
    /// land on the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        return 
			_hashBase ^
			StringComparer.InvariantCultureIgnoreCase.GetHashCode(TokenName) ^
			StringComparer.InvariantCultureIgnoreCase.GetHashCode(Pattern);

    }
    public override bool Equals(object? obj)
    {
        if (obj is not ContainsTextQuery other)
        {
            return false;
        }
        // For example, ("Title", "ab") equals ("title", "AB").
        return string.Equals(this.TokenName, other.TokenName, StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(this.Pattern, other.Pattern, StringComparison.InvariantCultureIgnoreCase);
    }
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
}
