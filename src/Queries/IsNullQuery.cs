using System;
namespace Cyriren.Search.Queries;

/// <summary>
/// Serialized as "name==null", and the parser maps that literal back to this type.
/// </summary>
public sealed class IsNullQuery : Query
{
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    public IsNullQuery(string tokenName) { this.TokenName = tokenName ?? throw new ArgumentNullException(nameof(tokenName)); }

    public string TokenName { get; }

    /// <summary>
    /// The name is hashed as Equals compares it, so equal queries per Equals get equal hashes.
    /// </summary>
    public override int GetHashCode() => _hashBase ^ StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.TokenName);

    public override bool Equals(object? obj)
    {
        var o = obj as IsNullQuery;
        if (o == null)
            return false;

        return string.Equals(TokenName, o.TokenName, StringComparison.InvariantCultureIgnoreCase);
    }
}
