/*
 * Query node wrapping one operand to negate; equality and hashing defer entirely to that operand.
 */
using System;
namespace Cyriren.Search.Queries;

public sealed class NotQuery : Query
{
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
    internal override void Visit(IQueryVisitor builder) { builder.Visit(this); }

    /// <summary>
    /// A null operand, which BuildQuery in QueryParser can produce, is swapped for
    /// Query.AllwaysQuery rather than stored.
    /// </summary>
    public NotQuery(Query? query) { this.Query = query ?? Query.AllwaysQuery; }

    public Query Query { get; }

    public override int GetHashCode() => _hashBase ^ this.Query.GetHashCode();

    public override bool Equals(object? obj)
    {
        var o = obj as NotQuery;

        if (o == null)
            return false;

        return this.Query.Equals(o.Query);
    }
}
