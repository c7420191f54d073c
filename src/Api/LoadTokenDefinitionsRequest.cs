/*
 * Asks for token definitions, optionally limited to one named index.
 */
namespace Cyriren.Search.Api
{
    public class LoadTokenDefinitionsRequest
    {
        public string? IndexName { get; init; } = null;
    }
}
