/*
 * Query node binding a token name to a named variable. QueryParser builds it from 'name~variable',
 * and both strings are compared and hashed without regard to case.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class VariableQuery : Query
{
    /// <summary>
    /// Random per process, so hashes change between runs.
    /// </summary>
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public VariableQuery(string tokenName, string variable)
    {
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
        // Both strings are required; a null variable throws just as a null name does.
        this.Variable = variable ?? throw new ArgumentNullException(nameof(variable));
    }

    public string TokenName { get; }
    public string Variable { get; }

    /// <summary>
    /// Hashing both strings case-insensitively keeps equal queries per Equals hashing alike, e.g.
    /// variables 'X' and 'x'.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName) ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.Variable);

    public override bool Equals(object? obj)
    {
        var o = obj as VariableQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase)
            && string.Equals(Variable, o.Variable, StringComparison.InvariantCultureIgnoreCase);
    }
}
