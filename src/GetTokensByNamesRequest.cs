namespace Cyriren.Search;

/// <summary>
/// Asks for up to CountPerTokenName distinct values for each name in TokensNames, optionally within
/// documents that match DocumentsFilter.
/// </summary>
public class GetTokensByNamesRequest
{
    /// <summary>
    /// Gets or sets the maximum number of distinct token values to return for each token name.
    /// </summary>
    public int CountPerTokenName { get; set; }

    /// <summary>
    /// Gets or sets an optional filter query used to restrict documents.
    /// </summary>
    public Query? DocumentsFilter { get; set; }

    /// <summary>Gets or sets the token definition names to inspect.</summary>
    public string[] TokensNames { get; set; } = [];
}
