/*
 * Query node carrying only a token name. It dispatches to IQueryVisitor, and
 * StringToExpressionBuilder writes it as the encoded name followed by '?', which QueryParser reads
 * back into this type.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class HasTokensQuery : Query
{
    /// <summary>
    /// Random per process, so hash values differ between runs.
    /// </summary>
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public HasTokensQuery(string tokenName) { this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName)); }

    public string TokenName { get; }

    /// <summary>
    /// Hash covers only the name, hashed as the case-insensitive Equals compares it.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName);

    public override bool Equals(object? obj)
    {
        var o = obj as HasTokensQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase);
    }
}
