/*
 * Records how the index's provider will be created and turns that into options once a service
 * provider exists. Each Use method stores a factory and returns the builder; a later call replaces
 * an earlier one. Build runs the stored factory and throws when none was set.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Cyriren.Search
{
	public class SearchIndexOptionsBuilder
	{
		private Func<IServiceProvider, Api.ISearchEngineProvider>? _buildProvider;
		public IServiceCollection Services { get; }

		internal SearchIndexOptionsBuilder(IServiceCollection services)
		{
			Services = services;
		}

		public SearchIndexOptionsBuilder UseProvider<T>()
			where T : Api.ISearchEngineProvider
		{
			_buildProvider = serviceProvider => serviceProvider.GetRequiredService<T>();
			return this;
		}
		public SearchIndexOptionsBuilder UseHttpProvider(string indexRoute)
		{
			// The HttpClient comes through a delegate, so it is resolved from the container
			// whenever the provider invokes it, not when Build runs.
			_buildProvider = serviceProvider => new Api.HttpSearchEngineProvider(() => serviceProvider.GetRequiredService<HttpClient>(), indexRoute);
			return this;
		}

		public SearchIndexOptionsBuilder UseHttpProvider(string indexRoute, Func<IServiceProvider, HttpClient> createHttpClient)
		{
			_buildProvider = serviceProvider => new Api.HttpSearchEngineProvider(() => createHttpClient(serviceProvider), indexRoute);
			return this;
		}
        internal SearchIndexOptions<T> Build<T>(IServiceProvider serviceProvider)
            where T : SearchIndex
        {
			if (_buildProvider == null)
			{
                throw new Exception("Не указан провайдер");
            }

            return new SearchIndexOptions<T>
			{
				Provider = _buildProvider.Invoke(serviceProvider)
			};
        }
	}
}
