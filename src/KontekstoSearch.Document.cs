/*
 * Read-only view of a document: its id, its creation date, the requested token names, and lookup
 * of one token or a list of tokens by name.
 */
using System;
using System.Collections.Generic;

namespace Cyriren.Search
{
    public interface IDocument
    {
        Guid DocumentId { get; }

        DateTime CreationDate { get; }

        IReadOnlyList<string> RequestedTokenNames { get; }

        IToken GetSingleToken(string tokenName);

        IReadOnlyList<IToken> GetTokensList(string tokenName);
    }
}
