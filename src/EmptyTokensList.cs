/*
 * Token list with a name but no entries: zero count, empty enumeration.
 */
using System.Collections;

namespace Cyriren.Search;

internal class EmptyTokensList : ITokensList
{
    public EmptyTokensList(string name)
    {
        TokenDefinitionName = name;
    }
    /// <summary>
    /// With no entries every index, zero included, is out of range.
    /// </summary>
    public IToken this[int index] => throw new IndexOutOfRangeException();
    public string TokenDefinitionName { get; }
    public int Count => 0;
    public IEnumerator<IToken> GetEnumerator()
    {
        yield break;
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        yield break;
    }
}
