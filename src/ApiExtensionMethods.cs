/*
 * Groups API tokens by name into lists ordered by each name's first appearance; null input yields
 * an empty result.
 */
using Cyriren.Search.Api;

namespace Cyriren.Search;

internal static class ApiExtensionMethods
{
    public static List<ITokensList> ToTokensEntriesList
        (
        this IEnumerable<Token>? self
        )
    {
        self ??= [];

        List<ITokensList> result = [];

        Dictionary<string, List<IToken>> tokensLists = new();

        foreach (Token item in self)
        {
            // The factory adds the new list to result, so later tokens of the same name fill that
            // listed entry.
            List<IToken> tokenValues = tokensLists.GetOrAdd
                (
                item.Name,
                key =>
                {
                    List<IToken> list = [];

                    TokensEntriesList tokensEntriesList = new(list, key);

                    result.Add(tokensEntriesList);

                    return list;
                }
                );

            tokenValues.Add(new TokenEntry(item));
        }

        return result;
    }
}
