/*
 * Token metadata on the wire: internal name and display name.
 */
namespace Cyriren.Search.Api
{
    public class TokenDefinition
    {
        public string Name { get; init; } = null!;
        public string DisplayName { get; init; } = null!;
    }
}
