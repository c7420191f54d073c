/*
 * Tokens found by a token search; an empty array by default.
 */
using System;

namespace Cyriren.Search.Api
{
    public class SearchTokensResponse
    {
        public Token[] Tokens { get; init; } = Array.Empty<Token>();
    }
}
