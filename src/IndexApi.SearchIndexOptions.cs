/*
 * Holds the provider a SearchIndex sends requests to; the generic form ties options to an index
 * type.
 */
namespace Cyriren.Search
{
	public abstract class SearchIndexOptions
	{
		internal SearchIndexOptions()
		{
		}

		public Api.ISearchEngineProvider Provider { get; init; } = null!;
	}

	public class SearchIndexOptions<T> : SearchIndexOptions
		where T : SearchIndex
	{
		public SearchIndexOptions()
		{
		}
	}
}
