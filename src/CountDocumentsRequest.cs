/*
 * Carries an optional filter query for a document count request.
 */
namespace Cyriren.Search;

public class CountDocumentsRequest
{
    public Query? FilterQuery { get; set; }
}
