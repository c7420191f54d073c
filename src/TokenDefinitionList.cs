/*
 * A read-only list of token definitions over the given list, addressable by position or by name.
 */
using System.Collections;

namespace Cyriren.Search;

internal class TokenDefinitionList(List<ITokenDefinition> tokenDefinitions) : ITokenDefinitionList
{
	/// <summary>
	/// Finds the first definition whose name matches ignoring case under the invariant culture;
	/// returns null if none matches.
	/// </summary>
	public ITokenDefinition? this[string name] 
		=> tokenDefinitions.FirstOrDefault(x =>  x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));

	public ITokenDefinition this[int index] 
		=> tokenDefinitions[index];

	public int Count => tokenDefinitions.Count;

	public IEnumerator<ITokenDefinition> GetEnumerator() => tokenDefinitions.GetEnumerator();
	IEnumerator IEnumerable.GetEnumerator() => tokenDefinitions.GetEnumerator();
}
