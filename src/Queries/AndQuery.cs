/*
 * Combines child queries under the And operator, with equality that ignores child order.
 */
namespace Cyriren.Search.Queries;

public sealed class AndQuery : GroupQuery
{
    public AndQuery(params Query[] queries)
        : base(queries) { }

    public AndQuery(IEnumerable<Query> queries)
        :base(queries) { }

    public override GroupOperator Operator => GroupOperator.And;

    public override int GetHashCode()
    {
        var hash = _hashBase;
        foreach (var q in Queries)
        {
            // XOR makes the hash independent of child order, matching Equals, so And(a, b) and
            // And(b, a) hash alike.
            hash = hash ^ q.GetHashCode();
        }
        return hash;
    }
    public override bool Equals(object? obj)
    {
        if(obj is not AndQuery otherGroup)
        {
            return false;
        }
        if(Queries.Count != otherGroup.Queries.Count)
        {
            return false;
        }

		// Removing each match from a copy pairs children one to one, so order is ignored but every
		// child must find a partner.
		var otherQueries = new List<Query>(otherGroup.Queries);
        foreach(var q in Queries)
        {
            if(otherQueries.Remove(q) is false)
            {
                return false;
            }
        }
        return true;
	}
    private static readonly int _hashBase = Guid.NewGuid().GetHashCode();
}
