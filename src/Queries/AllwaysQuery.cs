/*
 * A query node with no data: all instances are equal to each other, share one hash drawn at random
 * once per process, and dispatch themselves to a visitor.
 */
namespace Cyriren.Search.Queries;

public sealed class AllwaysQuery : Query
{
	public AllwaysQuery() { }
	internal static readonly AllwaysQuery Instance = new AllwaysQuery();
	internal override void Visit(IQueryVisitor builder) => builder.Visit(this);

	public override int GetHashCode() 
		=> _hashBase;
	
	public override bool Equals(object? obj)
	{
		if (obj is not Queries.AllwaysQuery)
		{
			return false;
		}
		return true;
	}
	private static readonly int _hashBase = Guid.NewGuid().GetHashCode();


}
