using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Cyriren.Search;

namespace Cyriren;

/// <summary>
/// Registration helpers for search indexes.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class CyrirenSearchExtensionMethods
{
    /// <summary>
    /// Registers a strongly typed search index and its options.
    /// </summary>
    /// <typeparam name="T">
    /// Strongly typed search index to register.
    /// </typeparam>
    /// <param name="services">
    /// Service collection used by the application.
    /// </param>
    /// <param name="options">
    /// Optional search index configuration.
    /// </param>
    /// <returns>
    /// The same service collection so registrations can be chained.
    /// </returns>
    public static IServiceCollection AddSearchIndex<T>(
        this IServiceCollection services,
        Action<SearchIndexOptionsBuilder>? options)
        where T : SearchIndex
    {
        SearchIndexOptionsBuilder searchIndexOptionsBuilder = new(services);

        // The builder is configured before anything is registered, so options can add their own
        // services to the same collection.
        options?.Invoke(searchIndexOptionsBuilder);

        services.AddSingleton<T>();
        // Build<T> runs once, the first time the options singleton is resolved, not during
        // registration.
        services.AddSingleton(searchIndexOptionsBuilder.Build<T>);

        return services;
    }
}
