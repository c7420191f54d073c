/*
 * List of token definitions returned for the requested index.
 */
namespace Cyriren.Search.Api
{
    public class LoadTokenDefinitionsResponse
    {
        public TokenDefinition[] TokenDefinitions { get; init; } = null!;
    }
}
