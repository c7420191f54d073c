/*
 * Query node requiring a token with the given name and numeric id. It dispatches itself to
 * IQueryVisitor and compares by case-insensitive name plus exact id, so two nodes differing only
 * in name case are equal.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class HasTokenQuery : Query
{
    /// <summary>
    /// Each query type gets its own random seed per process, so hashes are not comparable across
    /// runs.
    /// </summary>
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public HasTokenQuery(string tokenName, long tokenId)
    {
        this.TokenId = tokenId;
        this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName));
    }

    public string TokenName { get; }
    public long TokenId { get; }

    /// <summary>
    /// The name is hashed as Equals compares it, so names differing only in case hash alike.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName) ^ this.TokenId.GetHashCode();

    public override bool Equals(object? obj)
    {
        var o = obj as HasTokenQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase) && TokenId == o.TokenId;
    }
}
