using System;

namespace Cyriren.Search.Api
{
    /// <summary>
    /// Requests documents by their ids from one index.
    /// </summary>
    public class LoadDocumentsRequest
    {
        public string? IndexName { get; init; } = null;
        /// <summary>
        /// Ids are sent as given, and a null array is sent as JSON null.
        /// </summary>
        public Guid[]? DocumentsIds { get; init; } = null;

        /// <summary>
        /// Токены, которые будут возвращены для документов, null - все токены
        /// </summary>
        public string[]? TokenNamesToReturn { get; init; } = null;
    }
}
