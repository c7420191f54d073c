/*
 * Serializes a Query tree into the text form QueryParser reads back. Each Visit overload appends
 * one node to a shared StringBuilder, with group and not nodes recursing into children through
 * Query.Visit, and Result returns the text so far. Encode escapes syntax characters in names and
 * string values as bracketed character codes, and Decode, called by QueryParser, reverses it.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyriren.Search.Queries;

internal class StringToExpressionBuilder : IQueryVisitor
{
    private readonly StringBuilder _builder = new StringBuilder();

    /// <summary>
    /// Each character QueryParser treats as syntax, plus '[' and ']' themselves, maps to its
    /// decimal code in brackets, so '=' becomes "[61]". Escaping '[' lets Decode treat every '[' as
    /// the start of a code.
    /// </summary>
    private static readonly Dictionary<char, string> _replaceMap = new Dictionary<char, string>()
    {
        { '(',  $"[{(byte)'('}]" },
        { ')',  $"[{(byte)')'}]" },
        { '[',  $"[{(byte)'['}]" },
        { ']',  $"[{(byte)']'}]" },
        { '&',  $"[{(byte)'&'}]" },
        { '|',  $"[{(byte)'|'}]" },
        { '<',  $"[{(byte)'<'}]" },
        { '>',  $"[{(byte)'>'}]" },
        { '=',  $"[{(byte)'='}]" },
        { '!',  $"[{(byte)'!'}]" },
        { '?',  $"[{(byte)'?'}]" },
        { '#',  $"[{(byte)'#'}]" },
        { '~',  $"[{(byte)'~'}]" },
        { '%',  $"[{(byte)'%'}]" },
        { '\'', $"[{(byte)'\''}]" }
    };

    /// <summary>
    /// Characters outside the map, spaces and letters included, pass through unchanged: "a=b"
    /// encodes to "a[61]b".
    /// </summary>
    public static string Encode(string text)
    {
        var reader = new StringReader(text);
        var builder = new StringBuilder();
        while (reader.Peek() != -1)
        {
            char current = (char)reader.Read();
            if (_replaceMap.ContainsKey(current))
            { builder.Append(_replaceMap[current]); }
            else
            { builder.Append(current); }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Reads the digits after each '[' up to ']' or the end and appends the char with that code.
    /// Bracketed text that is not a number from 0 to 255 makes byte.Parse throw.
    /// </summary>
    public static string Decode(string text)
    {
        var reader = new StringReader(text);
        var builder = new StringBuilder();
        while (reader.Peek() != -1)
        {
            char current = (char)reader.Read();
            if (current == '[')
            {
                var val = string.Empty;
                while (reader.Peek() != ']' && reader.Peek() != -1)
                    val += (char)reader.Read();

                reader.Read(); //Пропускаем ]
                var intVal = byte.Parse(val);
                builder.Append((char)intVal);
                continue;
            }
            else
            { builder.Append(current); }
        }

        return builder.ToString();
    }

    /// <summary>
    /// The builder is never cleared, so visiting a second tree with the same instance appends to
    /// the first.
    /// </summary>
    public string Result { get { return _builder.ToString(); } }

    /// <summary>
    /// Always brackets the group, so the precedence-free parser keeps it together; three or more
    /// subqueries come back paired from the right, e.g. (a&amp;b&amp;c) as a&amp;(b&amp;c).
    /// </summary>
    public void Visit(GroupQuery query)
    {
        _builder.Append('(');
        var isFirst = true;
        foreach (var subquery in query.Queries)
        {
            if (isFirst)
            { isFirst = false; }
            else
            { _builder.Append(query.Operator == GroupOperator.And ? '&' : '|'); }

            subquery.Visit(this);
        }

        _builder.Append(')');
    }

    public void Visit(NotQuery query)
    {
        _builder.Append('!');
        // A group already brings its own brackets. Any other operand gets them so the parser's
        // rule for '!' before '(' negates only this operand, not the rest.
        var needBrackets = !(query.Query is GroupQuery);
        if (needBrackets)
            _builder.Append('(');
        
        query.Query.Visit(this);

        if (needBrackets)
            _builder.Append(')');
    }

    public void Visit(HasTokenQuery query)
    {
        // Names are always encoded, so separators inside a name cannot confuse the parser.
        _builder.Append(Encode(query.TokenName));
        _builder.Append('#');
        _builder.Append(query.TokenId);
    }

    public void Visit(HasTokensQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        _builder.Append('?');
    }

    public void Visit(ContainsTextQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        // Matches the offsets ParseContainsQuery uses: '%', an opening quote, the encoded pattern,
        // a closing quote.
        _builder.Append('%');
        _builder.Append('\'');
        _builder.Append(Encode(query.Pattern));
        _builder.Append('\'');
    }

    /// <summary>
    /// Writes '&lt;=' on each included side; LeftIncludedRightExcluded, for instance, gives
    /// 'from&lt;=name&lt;to'. The format keeps whole seconds, so sub-second parts are lost on the
    /// round trip.
    /// </summary>
    public void Visit(DateTimeRangeQuery query)
    {
        _builder.Append(query.From.ToString("yyyy-MM-dd HH:mm:ss"));
        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Excluded || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftExcludedRightIncluded)
            _builder.Append('<');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Included || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftIncludedRightExcluded)
            _builder.Append("<=");

        _builder.Append(Encode(query.TokenName));
        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Excluded || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftIncludedRightExcluded)
            _builder.Append('<');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Included || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftExcludedRightIncluded)
            _builder.Append("<=");

        _builder.Append(query.To.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>
    /// Same layout as the date range; open sides appear as the long extremes set by the
    /// NumberRangeQuery constructor.
    /// </summary>
    public void Visit(NumberRangeQuery query)
    {
        _builder.Append(query.From);
        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Excluded || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftExcludedRightIncluded)
            _builder.Append('<');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Included || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftIncludedRightExcluded)
            _builder.Append("<=");

        _builder.Append(Encode(query.TokenName));
        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Excluded || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftIncludedRightExcluded)
            _builder.Append('<');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Included || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftExcludedRightIncluded)
            _builder.Append("<=");

        _builder.Append(query.To);
    }

    /// <summary>
    /// Appended unquoted, which ParseEqualsQuery tries as a Guid before a long.
    /// </summary>
    public void Visit(GuidEqualsQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        _builder.Append("==");
        _builder.Append(query.Value);
    }

    public void Visit(NumberEqualsQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        _builder.Append("==");
        _builder.Append(query.Value);
    }

    /// <summary>
    /// Quoting sends the value down the string branch, so even "null" or digits stay a
    /// StringEqualsQuery.
    /// </summary>
    public void Visit(StringEqualsQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        _builder.Append("==");
        _builder.Append('\'');
        _builder.Append(Encode(query.Value));
        _builder.Append('\'');
    }

    public void Visit(DateTimeEqualsQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        _builder.Append("==");
        _builder.Append(query.Value.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    public void Visit(DecimalEqualsQuery query)
    {
        //"Sum==1534.3m"

        _builder.Append(Encode(query.TokenName));
        _builder.Append("==");
        _builder.Append(query.Value);
        // The suffix keeps a whole decimal such as 5 from being read back as a NumberEqualsQuery.
        _builder.Append('m');
    }

    /// <summary>
    /// Both bounds get 'm'; the parser picks the type from the left bound and strips each suffix
    /// separately.
    /// </summary>
    public void Visit(DecimalRangeQuery query)
    {
        _builder.Append(query.From);
        _builder.Append('m');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Excluded || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftExcludedRightIncluded)
            _builder.Append('<');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Included || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftIncludedRightExcluded)
            _builder.Append("<=");

        _builder.Append(Encode(query.TokenName));
        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Excluded || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftIncludedRightExcluded)
            _builder.Append('<');

        if (query.RangeLimitsInclusion == RangeLimitsInclusion.Included || query.RangeLimitsInclusion == RangeLimitsInclusion.LeftExcludedRightIncluded)
            _builder.Append("<=");

        _builder.Append(query.To);
        _builder.Append('m');
    }

    public void Visit(IsNullQuery query)
    {
        // The unquoted keyword, distinct from a quoted string value.
        _builder.Append(Encode(query.TokenName));
        _builder.Append("==");
        _builder.Append("null");
    }

    public void Visit(AllwaysQuery query)
    {
        // The literal ParseLiteralPart turns back into AllwaysQuery.Instance.
        _builder.Append("true");
    }

    public void Visit(VariableQuery query)
    {
        _builder.Append(Encode(query.TokenName));
        _builder.Append("~");
        _builder.Append(Encode(query.Variable));
    }
}
