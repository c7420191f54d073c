/*
 * Query node matching a named token against a Guid value. Visit passes it to the visitor's Guid
 * overload. Equals and GetHashCode give value equality with a case-insensitive token name, which
 * OrQuery's Equals relies on when it matches subqueries.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class GuidEqualsQuery : Query
{
    /// <summary>
    /// Seeded randomly once per process, so hash codes change between runs and must not be stored.
    /// </summary>
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public GuidEqualsQuery(string tokenName, Guid value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        this.Value = value;
    }

    public string TokenName { get; }
    public Guid Value { get; }

    /// <summary>
    /// Hashing the name as Equals compares it keeps the hash consistent with Equals below.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName) ^ this.Value.GetHashCode();

    public override bool Equals(object? obj)
    {
        var o = obj as GuidEqualsQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase) && Value == o.Value;
    }
}
