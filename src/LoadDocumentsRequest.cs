/*
 * Lists document identifiers to load and token names to return.
 */
namespace Cyriren.Search;

public class LoadDocumentsRequest
{
    public Guid[] DocumentsIds { get; init; }
    public string[] TokensToReturn { get; init; }
}
