/*
 * A read-only view passing name and display name through from a provider definition.
 */
namespace Cyriren.Search;

internal class TokenDefinitionEntry(Api.TokenDefinition definition) : ITokenDefinition
{
    public string Name => definition.Name;
    public string DisplayName => definition.DisplayName;

}
