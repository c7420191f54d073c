/*
 * Turns the text form written by StringToExpressionBuilder back into a Query tree. Parse cuts the
 * input into operator and literal parts. TransformToPolishNotation then reorders them so each
 * operator precedes its operands. BuildQuery consumes that list recursively through one enumerator
 * passed by ref. ParseLiteralPart picks each literal's query type by the separator it holds and
 * decodes escaped names and values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Cyriren.Search.Queries;

internal static class QueryParser
{
    private class QueryPart
    {
        /// <summary>
        /// Single-character operators; any other character starts or continues a literal, so
        /// literal text cannot hold these characters unescaped.
        /// </summary>
        private static readonly Dictionary<char, QueryPartType> _map = new Dictionary<char, QueryPartType>()
        {
            {'(', QueryPartType.OpenQuery},
            {')', QueryPartType.CloseQuery},
            {'!', QueryPartType.Not},
            {'&', QueryPartType.And},
            {'|', QueryPartType.Or}
        };

        public QueryPartType Type { get; }
        public string Text { get; } = string.Empty;

        public QueryPart(StringReader reader)
        {
            var symbol = reader.Read();
            if (symbol == -1)
            {
                Type = QueryPartType.ExpressionEnd;
                return;
            }

            var @char = (char)symbol;
            if (_map.ContainsKey(@char))
            {
                Type = _map[@char];
                return;
            }

            // A literal runs until the next operator character or the end, so 'x==5&y?' yields the
            // literal 'x==5' and leaves '&' for the next part.
            string text = "" + @char;
            while (reader.Peek() != -1 && !_map.ContainsKey((char)reader.Peek()))
                text += (char)reader.Read();

            Type = QueryPartType.Literal;
            Text = text.Trim();
        }

        public override string ToString()
        {
            switch (Type)
            {
                case QueryPartType.And: return "&";
                case QueryPartType.Or: return "|";
                case QueryPartType.Not: return "!";
                case QueryPartType.OpenQuery: return "(";
                case QueryPartType.CloseQuery: return ")";
                case QueryPartType.Literal: return Text;
                case QueryPartType.ExpressionEnd: return ".";
                default: return base.ToString() ?? "";
            }
        }
    }

    private enum QueryPartType
    { OpenQuery, CloseQuery, Not, And, Or, Literal, ExpressionEnd }

    /// <summary>
    /// Null, empty or whitespace-only input gives null; otherwise the result is the tree built from
    /// the first complete expression in prefix order.
    /// </summary>
    public static Query? Parse(string queryExpression)
    {
        if (string.IsNullOrWhiteSpace(queryExpression))
            return null;

        var parts = new List<QueryPart>();
        var reader = new StringReader(queryExpression);
        QueryPart part;
        do
        {
            part = new QueryPart(reader);

            // Whitespace around operators trims to empty literals, as with the space in ') & ('.
            // They are dropped because ParseLiteralPart throws on empty text.
            if (part.Type == QueryPartType.Literal && string.IsNullOrEmpty(part.Text))
                continue;

            parts.Add(part);
        }
        while (part.Type != QueryPartType.ExpressionEnd);

        var list = TransformToPolishNotation(parts);

        // List enumerators are structs, so it is passed by ref to let every recursive BuildQuery
        // call advance the same position.
        var enumerator = list.GetEnumerator();
        enumerator.MoveNext();
        return BuildQuery(ref enumerator);
    }

    /// <summary>
    /// Shunting-yard pass with no precedence: literals go to the queue, operators and '(' wait on a
    /// stack, ')' flushes back to its '(', and the end marker matches no case. For '(a&amp;b)|c'
    /// the queue is a b &amp; c |, returned reversed as | c &amp; b a.
    /// </summary>
    private static List<QueryPart> TransformToPolishNotation(List<QueryPart> parts)
    {
        var queue = new Queue<QueryPart>();
        var stack = new Stack<QueryPart>();
        for (int i = 0; parts.Count > i; i++)
        {
            var part = parts[i];
            switch (part.Type)
            {
                case QueryPartType.Literal:
                    queue.Enqueue(part);
                    break;

                // All operators share one stack level, so unbracketed chains group from the right:
                // 'a&b|c' becomes a&(b|c).
                case QueryPartType.OpenQuery:
                case QueryPartType.Not:
                case QueryPartType.And:
                case QueryPartType.Or:
                    stack.Push(part);
                    break;

                case QueryPartType.CloseQuery:
                    while (stack.Peek().Type != QueryPartType.OpenQuery)
                        queue.Enqueue(stack.Pop());
                    stack.Pop();
                    {
                        // A '!' directly before the bracket applies to that group only, so
                        // '!(a)&b' negates just a, while an unbracketed '!a&b' ends as Not(And(a,
                        // b)).
                        if (stack.Count > 0 && stack.Peek().Type == QueryPartType.Not)
                            queue.Enqueue(stack.Pop());
                    }
                    break;
            }
        }

        while (stack.Count > 0)
            queue.Enqueue(stack.Pop());

        return queue.Reverse().ToList();
    }

    /// <summary>
    /// Consumes one subtree starting at Current and leaves the enumerator just past it. Any other
    /// part type, such as an unmatched '(' flushed from the stack, yields null.
    /// </summary>
    private static Query? BuildQuery(ref List<QueryPart>.Enumerator parts)
    {
        if (parts.Current.Type == QueryPartType.Literal)
        {
            var res = ParseLiteralPart(parts.Current.Text);
            parts.MoveNext();
            return res;
        }

        if (parts.Current.Type == QueryPartType.Not)
        {
            parts.MoveNext();
            return new NotQuery(BuildQuery(ref parts));
        }

        if (parts.Current.Type == QueryPartType.And)
        {
            parts.MoveNext();
            // The list was reversed, so the right operand comes first; reading q2 before q1
            // restores the written order in AndQuery(q1, q2).
            var q2 = BuildQuery(ref parts);
            var q1 = BuildQuery(ref parts);
            return new AndQuery(q1, q2);
        }

        if (parts.Current.Type == QueryPartType.Or)
        {
            parts.MoveNext();
            var q2 = BuildQuery(ref parts);
            var q1 = BuildQuery(ref parts);
            return new OrQuery(q1, q2);
        }

        return null;
    }

    /// <summary>
    /// Separators are tested in a fixed order. Encode escapes all of them inside names and values,
    /// so only the builder's own separator appears raw. 'true' must match exactly, case included.
    /// </summary>
    private static Query ParseLiteralPart(string partText)
    {
        if (partText == "true")
            return AllwaysQuery.Instance;

        if (partText.Contains('~'))
            return ParseVariableQuery(partText);

        if (partText.Contains('#'))
            return ParseHasTokenQuery(partText);

        if (partText.Contains('?'))
            return ParseHasTokensQuery(partText);

        if (partText.Contains("=="))
            return ParseEqualsQuery(partText);

        if (partText.Contains('%'))
            return ParseContainsQuery(partText);

        if (partText.Contains('<'))
            return ParseRangeQuery(partText);

        throw new ArgumentException("Неизвестный запрос " + partText);
    }

    /// <summary>
    /// 'name#id': the name before the first '#' is decoded, and the rest must parse as a long or
    /// long.Parse throws.
    /// </summary>
    private static Query ParseHasTokenQuery(string expression)
    {
        var index = expression.IndexOf('#');
        var name = StringToExpressionBuilder.Decode(expression.Substring(0, index));
        var id = long.Parse(StringToExpressionBuilder.Decode(expression.Substring(index + 1, expression.Length - index - 1)));
        
        return new HasTokenQuery(name, id);
    }

    private static Query ParseVariableQuery(string expression)
    {
        var index = expression.IndexOf('~');
        var name = StringToExpressionBuilder.Decode(expression.Substring(0, index));
        var variable = StringToExpressionBuilder.Decode(expression.Substring(index + 1, expression.Length - index - 1));

        return new VariableQuery(name, variable);
    }

    private static Query ParseHasTokensQuery(string expression)
    {
        var index = expression.IndexOf('?');
        var name = StringToExpressionBuilder.Decode(expression.Substring(0, index));
        return new HasTokensQuery(name);
    }

    private static Query ParseContainsQuery(string expression)
    {
        var index = expression.IndexOf('%');
        var name = StringToExpressionBuilder.Decode(expression.Substring(0, index));
        // index + 2 skips '%' and the opening quote, and length - index - 3 drops those plus the
        // closing quote. For "a%'xy'", index is 1 and Substring(3, 2) gives "xy".
        string pattern = StringToExpressionBuilder.Decode(expression.Substring(index + 2, expression.Length - index - 3));       
        return new ContainsTextQuery(name, pattern);
    }

    /// <summary>
    /// The value's form picks the type, tried in order: quoted text, the null keyword, Guid, long,
    /// DateTime, then decimal. So '5' becomes a number, and only text no earlier parser accepts
    /// reaches the decimal step.
    /// </summary>
    private static Query ParseEqualsQuery(string expression)
    {
        var index = expression.IndexOf("==");
        var name = StringToExpressionBuilder.Decode(expression.Substring(0, index));
        string val = expression.Substring(index + 2, expression.Length - index - 2);
        if (val.StartsWith("'"))
        {
            // Drops the first and last characters, the quotes, so "'ab'" becomes "ab"; escaped
            // quotes inside survive because decoding comes after.
            val = val.Substring(1, val.Length - 1 - 1);
            val = StringToExpressionBuilder.Decode(val);
            return new StringEqualsQuery(name, val);
        }
        else if (val == "null")
        {
            // Only the unquoted keyword means null; a quoted 'null' was already taken as a string
            // above.
            return new IsNullQuery(name);
        }
        else if (Guid.TryParse(val, out Guid guid))
        {
            return new GuidEqualsQuery(name, guid);
        }
        else if (long.TryParse(val, out long numValue))
        {
            return new NumberEqualsQuery(name, numValue);
        }
        else if (DateTime.TryParse(val, out DateTime dateTime))
        {
            return new DateTimeEqualsQuery(name, dateTime);
        }
        else
        {
            // The trailing 'm' that StringToExpressionBuilder adds to decimals is stripped, so
            // '1534.3m' parses as 1534.3.
            if (val[val.Length - 1] == 'm')
                val = val.Substring(0, val.Length - 1);

            if (decimal.TryParse(val, out decimal dec))
            {
                return new DecimalEqualsQuery(name, dec);
            }
        }

        throw new ArgumentException("Неизвестное выражение " + expression);
    }

    /// <summary>
    /// Splitting 'left&lt;name&lt;right' on '&lt;' must give three pieces, and Encode escapes
    /// '&lt;' in names. A leading '=' on the middle or last piece marks that bound included:
    /// '1&lt;=x&lt;5' gives '1', '=x', '5', which is LeftIncludedRightExcluded.
    /// </summary>
    private static Query ParseRangeQuery(string expression)
    {
        var parts = expression.Split(["<"], StringSplitOptions.None);
        if (parts.Length != 3)
            throw new ArgumentException("Неизвестное выражение " + expression);

        var limit = RangeLimitsInclusion.Excluded;
        if (parts[1].StartsWith("=") && parts[2].StartsWith("="))
        {
            parts[1] = parts[1].Substring(1);
            parts[2] = parts[2].Substring(1);
            limit = RangeLimitsInclusion.Included;
        }
        else if (parts[1].StartsWith("="))
        {
            limit = RangeLimitsInclusion.LeftIncludedRightExcluded;
            parts[1] = parts[1].Substring(1);
        }
        else if (parts[2].StartsWith("="))
        {
            limit = RangeLimitsInclusion.LeftExcludedRightIncluded;
            parts[2] = parts[2].Substring(1);
        }

        var leftValue = parts[0];
        var tokenName = StringToExpressionBuilder.Decode(parts[1]);
        var rightValue = parts[2];

        // The left bound alone decides the type. The right bound is parsed as the same type, and
        // its Parse throws if it does not fit.
        if (DateTime.TryParse(leftValue, out _))
        {
            return new DateTimeRangeQuery(tokenName,
                DateTime.Parse(leftValue),
                DateTime.Parse(rightValue), limit);
        }
        else if (long.TryParse(leftValue, out _))
        {
            return new NumberRangeQuery(tokenName, long.Parse(leftValue), long.Parse(rightValue), limit);
        }
        else
        {
            if (leftValue[leftValue.Length - 1] == 'm')
                leftValue = leftValue.Substring(0, leftValue.Length - 1);

            if (rightValue[rightValue.Length - 1] == 'm')
                rightValue = rightValue.Substring(0, rightValue.Length - 1);

            if (decimal.TryParse(leftValue, out _))
            {
                return new DecimalRangeQuery(tokenName, decimal.Parse(leftValue), decimal.Parse(rightValue), limit);
            }
        }

        throw new ArgumentException("Неизвестное выражение " + expression);
    }
}
