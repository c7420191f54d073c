using System.Collections.Generic;

namespace Cyriren.Search
{
    /// <summary>
    /// Предоставляет списки токенов по имени
    /// </summary>
    public interface ITokensList : IReadOnlyList<IToken>
    {
        /// <summary>
        /// Names the token definition that every token in this list belongs to.
        /// </summary>
        string TokenDefinitionName { get; }
    }
}
