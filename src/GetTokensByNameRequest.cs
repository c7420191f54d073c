namespace Cyriren.Search;

/// <summary>
/// Represents a request to page token values for a token definition.
/// </summary>
public class GetTokensByNameRequest
{
    /// <summary>
    /// Gets or sets the zero-based token value offset.
    /// </summary>
    public int StartIndex { get; set; }

    /// <summary>
    /// Gets or sets the maximum number of token values to return.
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// Gets or sets the token field used for sorting.
    /// </summary>
    public TokenSortField SortField { get; set; }

    /// <summary>
    /// Gets or sets the sort direction.
    /// </summary>
    public SortDirection SortDirection { get; set; }

    /// <summary>
    /// Gets or sets the token definition name to inspect.
    /// </summary>
    public string TokenName { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets an optional filter query used to restrict documents.
    /// </summary>
    public Query? DocumentsFilter { get; set; }
}
