using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Cyriren.Search
{
    /// <summary>
    /// Index-level view for consumers. Here, count returns a plain int and token lookups return
    /// typed lists instead of raw responses.
    /// </summary>
    public interface ISearchIndex
    {
        /// <summary>
        /// Имя индекса
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Возвращает перечень элементов TokenDefinition для загруженных данных
        /// </summary>
        Task<ITokenDefinitionList> LoadTokenDefinitions(CancellationToken cancellationToken = default);

        /// <summary>
        /// Возвращает список загруженных документов по запросу LoadDocumentsRequest
        /// </summary>
        Task<IReadOnlyList<IDocument>> LoadDocuments(LoadDocumentsRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Поиск документов по параметрам поискового запроса SearchDocumentsRequest
        /// </summary>
        Task<IReadOnlyList<IDocument>> SearchDocuments(SearchDocumentsRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Подсчет документов по параметрам поискового запроса CountDocumentsRequest
        /// </summary>
        Task<int> CountDocuments(CountDocumentsRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Выдает все токены по имени
        /// </summary>
        Task<ITokensList> GetTokensByName(GetTokensByNameRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Вовращает списки всех токенов по именам (0-ой элемент списка - список токенов GetTokensBynames(0)...
        /// </summary>
        Task<IReadOnlyList<ITokensList>> GetTokensByNames(GetTokensByNamesRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Возвращает токены из документов в соотвествии с параметрами запроса SearchTokensRequest
        /// </summary>
        Task<IReadOnlyList<ITokensList>> SearchTokens(SearchTokensRequest request, CancellationToken cancellationToken = default);
    }
}
