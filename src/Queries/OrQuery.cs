/*
 * Disjunction of subqueries whose equality ignores subquery order but counts repeats.
 */
using System;
using System.Collections.Generic;

namespace Cyriren.Search.Queries;

public sealed class OrQuery : GroupQuery
{
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();

    public OrQuery(params Query[] queries) : base(queries) { }
    public OrQuery(IEnumerable<Query> queries) : base(queries) { }

    public override GroupOperator Operator { get { return GroupOperator.Or; } }

    /// <summary>
    /// XOR makes the hash independent of order, matching Equals; a subquery that appears twice
    /// cancels itself out of the hash.
    /// </summary>
    public override int GetHashCode()
    {
        var result = _hashBase;
        foreach (var query in Queries)
            result = result ^ query.GetHashCode();

        return result;
    }

    public override bool Equals(object? obj)
    {
        var o = obj as OrQuery;
        if (o == null)
            return false;

        if (this.Queries.Count != o.Queries.Count)
            return false;

        // Removing one match per subquery from a copy counts duplicates: (a, a, b) and (a, b, b)
        // have equal counts yet are not equal.
        var otherQueries = new List<Query>(o.Queries);
        foreach (var query in this.Queries)
        {
            if (!otherQueries.Remove(query))
                return false;
        }

        return true;
    }
}
