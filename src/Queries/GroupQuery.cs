/*
 * Base for queries that combine child queries under one operator. The children are fixed at
 * construction once nulls, duplicates and same-operator nesting are removed. Visitors see any
 * group through one shared overload.
 */
using System.Collections.ObjectModel;

namespace Cyriren.Search.Queries;

public abstract class GroupQuery : Query
{
    internal GroupQuery(IEnumerable<Query> queries)
    {
        this.Queries = new ReadOnlyCollection<Query>(
            Optimize(queries));
    }
    /// <summary>
    /// Runs inside the base constructor and reads the abstract Operator, so a derived Operator must
    /// not depend on fields set in the derived constructor.
    /// </summary>
    private List<Query> Optimize(IEnumerable<Query> queries)
    {
        if (queries is null)
        {
            queries = Enumerable.Empty<Query>();
        }
        var result = new List<Query>();
        foreach (var q in queries)
        {
            if (q is not null)
            {
                // A nested group with the same operator is merged in, while one with another
                // operator stays a single child; And(a, And(b, a), null) becomes [a, b].
                if (q is GroupQuery groupQuery && this.Operator == groupQuery.Operator)
                {
                    foreach (var item in groupQuery.Queries)
                    {
                        if (result.Contains(item) == false)
                        {
                            result.Add(item);
                        }
                    }
                }
                else
                {
                    if (result.Contains(q) == false)
                    {
                        result.Add(q);
                    }
                }
            }
        }
        return result;
    }
    public abstract GroupOperator Operator { get; }
    public IReadOnlyList<Query> Queries { get; }
    internal sealed override void Visit(IQueryVisitor builder) => builder.Visit(this);
}
