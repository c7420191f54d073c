using System.Collections.Generic;

namespace Cyriren.Search
{
    /// <summary>
    ///  Предоставляет метаданные токенов - их имена и человеческое описание.
    /// </summary>
    public interface ITokenDefinition
    {
        /// <summary>
        /// Имя токена
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Человеческое описание, сложный случай
        /// </summary>
        string DisplayName { get; }
    }


    /// <summary>
    /// Предоставляет метаданные токенов - их имена и человеческое описание.
    /// </summary>
    public interface ITokenDefinitionList : IReadOnlyList<ITokenDefinition>
    {
        /// <summary>
        /// Indexer that finds a definition by token name, alongside the positional indexer
        /// inherited from IReadOnlyList.
        /// </summary>
        ITokenDefinition this[string name] { get; }
    }
}
