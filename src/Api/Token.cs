/*
 * Token as carried on the wire: its ids, its name, one nullable field per value kind, and its
 * Statistics count.
 */
using System;

namespace Cyriren.Search.Api
{
    public class Token
    {
        public long Id { get; init; }
        public long ValueId { get; init; }
        public string Name { get; init; } = null!;
        public Guid? GuidValue { get; init; }
        public long? NumberValue { get; init; }
        public DateTime? DateTimeValue { get; init; }
        public decimal? DecimalValue { get; init; }
        public string? StringValue { get; init; }
        public int Statistics { get; init; }
    }
}
