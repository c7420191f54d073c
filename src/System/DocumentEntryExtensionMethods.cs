/*
 * Typed readers over an IDocument's tokens. Single readers use the first token from GetSingleToken
 * and give null when it or the needed field is absent; list readers use GetTokensList, where plain
 * variants drop tokens lacking the field and Nullable variants keep one slot per token. Dates
 * derive from DateTimeValue, booleans and enums from NumberValue.
 */
using System.ComponentModel;
using Cyriren.Search;

namespace System;

/// <summary>
/// Living in the System namespace puts these readers in scope wherever System is imported.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public static class DocumentEntryExtensionMethods
{
    /// <summary>
    /// Only the first token of the name is read; later ones are ignored.
    /// </summary>
    public static string? GetTokenStringValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.StringValue;
    /// <summary>
    /// Tokens with a null StringValue are skipped, so the result may be shorter than the token
    /// list.
    /// </summary>
    public static IReadOnlyList<string> GetTokenStringValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Where(x => x.StringValue is not null)
            .Select(x => x.StringValue!)
            .ToArray() ?? [];
    public static Guid? GetTokenGuidValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.GuidValue;
    /// <summary>
    /// Example: GuidValues [a, null, b] give [a, b] here but [a, null, b] from the Nullable
    /// variant.
    /// </summary>
    public static IReadOnlyList<Guid> GetTokenGuidValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Where(x => x.GuidValue.HasValue)
            .Select(x => x.GuidValue!.Value)
            .ToArray() ?? [];
    /// <summary>
    /// Index i of the result matches the i-th token of the name.
    /// </summary>
    public static IReadOnlyList<Guid?> GetTokenNullableGuidValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Select(x => x.GuidValue)
            .ToArray() ?? [];
    public static long? GetTokenNumberValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.NumberValue;
    public static IReadOnlyList<long> GetTokenNumberValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Where(x => x.NumberValue.HasValue)
            .Select(x => x.NumberValue!.Value)
            .ToArray() ?? [];
    public static IReadOnlyList<long?> GetTokenNullableNumberValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Select(x => x.NumberValue)
            .ToArray() ?? [];
    public static decimal? GetTokenDecimalValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.DecimalValue;
    public static IReadOnlyList<decimal> GetTokenDecimalValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Where(x => x.DecimalValue.HasValue)
            .Select(x => x.DecimalValue!.Value)
            .ToArray() ?? [];
    public static IReadOnlyList<decimal?> GetTokenNullableDecimalValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Select(x => x.DecimalValue)
            .ToArray() ?? [];
    public static DateTime? GetTokenDateTimeValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.DateTimeValue;
    public static IReadOnlyList<DateTime> GetTokenDateTimeValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Where(x => x.DateTimeValue.HasValue)
            .Select(x => x.DateTimeValue!.Value)
            .ToArray() ?? [];
    public static IReadOnlyList<DateTime?> GetTokenNullableDateTimeValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Select(x => x.DateTimeValue)
            .ToArray() ?? [];
    /// <summary>
    /// The date part of the first token's DateTimeValue is kept and its time of day discarded.
    /// </summary>
    public static DateOnly? GetTokenDateOnlyValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.DateTimeValue is DateTime x
            ? DateOnly.FromDateTime(x)
            : null;
    /// <summary>
    /// Tokens without DateTimeValue are dropped; the rest keep only their calendar date.
    /// </summary>
    public static IReadOnlyList<DateOnly> GetTokenDateOnlyValues(this IDocument self, string tokenName)
    {
        IReadOnlyList<IToken>? tokenValues = self.GetTokensList(tokenName);

        // GetTokensList is called without a null check here; DocumentEntry returns an
        // empty array rather than null.
        return tokenValues.Count == 0
            ? []
            : tokenValues
            .Where(x => x.DateTimeValue.HasValue)
            .Select(x => DateOnly.FromDateTime(x.DateTimeValue!.Value))
            .ToArray();
    }
    /// <summary>
    /// One entry per token, null where DateTimeValue is missing, so length equals the token count.
    /// </summary>
    public static IReadOnlyList<DateOnly?> GetTokenNullableDateOnlyValues(this IDocument self, string tokenName)
    {
        IReadOnlyList<IToken>? tokenValues = self.GetTokensList(tokenName);

        return tokenValues.Count == 0
            ? []
            : tokenValues
            .Select(x => x.DateTimeValue is DateTime y
                ? DateOnly.FromDateTime(y)
                : (DateOnly?)null)
            .ToArray();
    }
    /// <summary>
    /// Only a NumberValue of exactly 1 reads as true; 0, 2 or -1 read as false, and a missing
    /// number gives null.
    /// </summary>
    public static bool? GetTokenBooleanValue(this IDocument self, string tokenName)
        => self.GetSingleToken(tokenName)?.NumberValue is long x
            ? x == 1
            : null;
    /// <summary>
    /// Example: numbers [1, null, 0] become [true, false].
    /// </summary>
    public static IReadOnlyList<bool> GetTokenBooleanValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Where(x => x.NumberValue.HasValue)
            .Select(x => x.NumberValue!.Value == 1)
            .ToArray() ?? [];
    /// <summary>
    /// Example: numbers [1, null, 0] become [true, null, false].
    /// </summary>
    public static IReadOnlyList<bool?> GetTokenNullableBooleanValues(this IDocument self, string tokenName)
        => self.GetTokensList(tokenName)?
            .Select(x => x.NumberValue is long y
                ? y == 1
                : (bool?)null)
            .ToArray() ?? [];
    /// <summary>
    /// The number is cast to int and boxed before unboxing as ENUM, which works for enums backed by
    /// int; a byte- or long-backed enum fails that unboxing cast.
    /// </summary>
    public static ENUM? GetTokenEnumValue<ENUM>(this IDocument self, string tokenName)
        where ENUM : Enum
        => self.GetSingleToken(tokenName)?.NumberValue is long x
            ? (ENUM)(object)(int)x
            : default;
    /// <summary>
    /// Tokens without NumberValue are skipped; the rest pass through the same int-and-unbox cast as
    /// GetTokenEnumValue.
    /// </summary>
    public static IReadOnlyList<ENUM> GetTokenEnumValues<ENUM>(this IDocument self, string tokenName)
        where ENUM : Enum
        => self.GetTokensList(tokenName)?
            .Where(x => x.NumberValue.HasValue)
            .Select(x => (ENUM)(object)(int)x.NumberValue!.Value)
            .ToArray() ?? [];
}
