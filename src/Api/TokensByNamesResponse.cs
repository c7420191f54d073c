namespace Cyriren.Search.Api
{
    /// <summary>
    /// Tokens returned for the requested token names.
    /// </summary>
    public class TokensByNamesResponse
    {
        public string[] TokenNames { get; init; } = null!;
        public Token[] Tokens { get; init; } = null!;
    }
}
