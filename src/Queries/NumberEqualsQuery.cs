/*
 * Query node matching a named token against an exact 64-bit integer. QueryParser produces it from
 * an unquoted 'name==value' whose value is not a Guid but parses as long, and equality ignores
 * name case.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class NumberEqualsQuery : Query
{
    /// <summary>
    /// Per-process random seed, so hash values are not stable across runs.
    /// </summary>
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public NumberEqualsQuery(string tokenName, long value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        this.Value = value;
    }

    public string TokenName { get; }
    public long Value { get; }

    /// <summary>
    /// Hashing the name as Equals compares it keeps the hash in line with the name comparison.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName) ^ this.Value.GetHashCode();

    public override bool Equals(object? obj)
    {
        var o = obj as NumberEqualsQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase) && Value == o.Value;
    }
}
