/*
 * A read-only list of tokens belonging to one token definition name.
 */
using System.Collections;

namespace Cyriren.Search;

internal class TokensEntriesList : ITokensList
{
	private readonly List<IToken> _items;
	internal TokensEntriesList(List<IToken> items, string tokenDefinitionName)
	{
		// A null list becomes empty; otherwise the caller's list object itself is kept, not a
		// copy.
		_items = items ?? [];
		TokenDefinitionName = tokenDefinitionName;
	}

	public string TokenDefinitionName { get; }
	public IToken this[int index] => _items[index];
    public int Count => _items.Count;
    public IEnumerator<IToken> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

}
