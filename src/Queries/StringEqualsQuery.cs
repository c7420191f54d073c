/*
 * Query node matching a named token against a string value; QueryParser builds it from a literal
 * whose value after '==' is quoted.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class StringEqualsQuery : Query
{
    /// <summary>
    /// Random per process, so hashes differ between runs.
    /// </summary>
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public StringEqualsQuery(string tokenName, string value)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // A null value is rejected; a null check is expressed with IsNullQuery instead.
        this.Value = value ?? throw new ArgumentNullException(nameof(value));
    }

    public string TokenName { get; }
    public string Value { get; }

    /// <summary>
    /// The value is hashed case-insensitively too, matching Equals, so values 'Abc' and 'abc' make
    /// equal queries.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.Value);

    public override bool Equals(object? obj)
    {
        var o = obj as StringEqualsQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(Value, o.Value, StringComparison.InvariantCultureIgnoreCase);
    }
}
