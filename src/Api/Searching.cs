/*
 * API data shapes: a count request naming an index with an optional query expression, its integer
 * count reply, and a document holding tokens.
 */
using System;

namespace Cyriren.Search.Api;

public class CountDocumentsRequest
{
    public string IndexName { get; set; } = string.Empty;
    public string? QueryExpression { get; set; }
}

public class CountDocumentsResponse
{
    public int DocumentsCount { get; set; }
}

public class Document
{
    public Guid Id { get; init; }
    public Token[] Tokens { get; init; } = [];
    public DateTime LastUpdateTime { get; init; }
}
