/*
 * A read-only view over one provider token that exposes its id, name, typed values and statistic.
 */
namespace Cyriren.Search;

internal class TokenEntry(Api.Token token) : IToken
{
    public long Id => token.Id;
    public long ValueId => token.ValueId;
    public string Name => token.Name;
    public Guid? GuidValue => token.GuidValue;
    public long? NumberValue => token.NumberValue;
    public DateTime? DateTimeValue => token.DateTimeValue;
    public decimal? DecimalValue => token.DecimalValue;
    public string? StringValue => token.StringValue;
    public int Statistic => token.Statistics;

	/// <summary>
	/// Appends only the values that are present, in a fixed order, then always the statistic; name
	/// "size", Number 5 and Statistic 3 give "size Number='5' Statistic='3'". Values are formatted
	/// with the current culture.
	/// </summary>
	public override string ToString()
	{
		var sb = new System.Text.StringBuilder();
		sb.Append(Name);
		if(GuidValue.HasValue)
		{
			sb.Append($" Guid='{GuidValue.Value}'");
        }
        if (NumberValue.HasValue)
        {
            sb.Append($" Number='{NumberValue.Value}'");
        }
		if(DecimalValue.HasValue)
		{
            sb.Append($" Decimal='{DecimalValue.Value}'");
        }
		if(DateTimeValue.HasValue)
		{
			sb.Append($" DateTime='{DateTimeValue.Value}'");
        }
		if(StringValue != null)
		{
            sb.Append($" String='{StringValue}'");
        }
        sb.Append($" Statistic='{Statistic}'");
        return sb.ToString();
	}

}
