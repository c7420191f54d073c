using Cyriren.Search.Api;

namespace Cyriren.Search;

/// <summary>
/// Represents a document entry with tokens grouped by token definition name.
/// </summary>
internal class DocumentEntry : IDocument
{
    /// <summary>
    /// Lazily builds the token dictionary from the document payload.
    /// </summary>
    private readonly Lazy<Dictionary<string, ITokensList>> _tokens;

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentEntry"/> class.
    /// </summary>
    /// <param name="document">
    /// Document payload returned by the API client.
    /// </param>
    /// <param name="tokenNames">
    /// Token names requested for this document.
    /// </param>
    public DocumentEntry
        (
        Api.Document document,
        IReadOnlyList<string> tokenNames
        )
    {
        DocumentId = document.Id;
        CreationDate = document.LastUpdateTime;

        // The dictionary is built on first access and ignores case, so "Title" and "title" find
        // the same list. ToDictionary throws on two groups whose names differ only in case.
        _tokens = new Lazy<Dictionary<string, ITokensList>>
            (
            () => document
            .Tokens
            .ToTokensEntriesList()
            .ToDictionary
            (
            x => x.TokenDefinitionName,
            StringComparer.OrdinalIgnoreCase
            )
            );

        RequestedTokenNames = tokenNames;
    }

    /// <summary>
    /// Gets the document identifier.
    /// </summary>
    public Guid DocumentId { get; }

    /// <summary>
    /// Gets the document last update or creation timestamp.
    /// </summary>
    public DateTime CreationDate { get; }

    /// <summary>
    /// Gets the token names requested for this document.
    /// </summary>
    public IReadOnlyList<string> RequestedTokenNames { get; }

    /// <summary>
    /// Gets the first token value for the specified token definition.
    /// </summary>
    /// <param name="tokenName">
    /// Case-insensitive token definition name.
    /// </param>
    /// <returns>
    /// The first token value when the token exists; otherwise <c>null</c>.
    /// </returns>
    public IToken? GetSingleToken(string tokenName)
    {
        _tokens.Value.TryGetValue(tokenName.ToLowerInvariant(), out ITokensList? tokens);

        if (tokens == null)
        {
            return null;
        }
        else if (tokens.Count == 0)
        {
            return null;
        }
        else
        {
            return tokens[0];
        }
    }

    /// <summary>
    /// Gets all token values for the specified token definition.
    /// </summary>
    /// <param name="tokenName">
    /// Case-insensitive token definition name.
    /// </param>
    /// <returns>
    /// All token values when the token exists; otherwise an empty list.
    /// </returns>
    public IReadOnlyList<IToken> GetTokensList(string tokenName)
    {
        _tokens.Value.TryGetValue(tokenName.ToLowerInvariant(), out ITokensList? tokens);

        // A missing name returns a shared empty array, never null.
        return (IReadOnlyList<IToken>?)tokens ?? _emptyTokensArray;
    }

    /// <summary>
    /// Equality and hashing use DocumentId only, so entries with different tokens or requested
    /// names count as equal.
    /// </summary>
    public override int GetHashCode()
    {
        return DocumentId.GetHashCode();
    }

    public override bool Equals(object? obj)
    {
        return
            obj is DocumentEntry other
            &&
            DocumentId.Equals(other.DocumentId);
    }

    private static readonly IToken[] _emptyTokensArray = [];
}
