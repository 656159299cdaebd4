// Plain stand-in for Kendo UI for ASP.NET MVC (Kendo.Mvc), written from its callers: the sort and filter
// descriptors a grid sends with its read request ("sort" and "filter" values), and their parsers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Kendo.Mvc
{
    /// <summary>One sort of the grid: the member (column) and its direction.</summary>
    public class SortDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection SortDirection { get; set; }

        /// <summary>Reads the grid's sort value, e.g. "EmployeeCode-asc~LeaveDate-desc".</summary>
        internal static List<SortDescriptor> ParseList(string value)
        {
            List<SortDescriptor> list = new List<SortDescriptor>();
            if (string.IsNullOrWhiteSpace(value))
            {
                return list;
            }
            foreach (string part in value.Split('~'))
            {
                if (part.Trim().Length == 0)
                {
                    continue;
                }
                string member = part.Trim();
                ListSortDirection direction = ListSortDirection.Ascending;
                int dash = member.LastIndexOf('-');
                if (dash > 0)
                {
                    string dir = member.Substring(dash + 1).ToLowerInvariant();
                    if (dir == "asc" || dir == "desc")
                    {
                        direction = dir == "desc" ? ListSortDirection.Descending : ListSortDirection.Ascending;
                        member = member.Substring(0, dash);
                    }
                }
                list.Add(new SortDescriptor { Member = member, SortDirection = direction });
            }
            return list;
        }
    }

    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty,
        IsNullOrEmpty,
        IsNotNullOrEmpty
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    /// <summary>A filter of the grid: a single condition or a group of them.</summary>
    public interface IFilterDescriptor
    {
    }

    /// <summary>One condition: member, operator and value, e.g. EmployeeName~contains~'ram'.</summary>
    public class FilterDescriptor : IFilterDescriptor
    {
        /// <summary>
        /// Here IFilterDescriptor declares nothing and this class only holds three values; in Kendo
        /// the interface declares CreateFilterExpression, which each descriptor implements to build
        /// its own LINQ condition, and in this stub the matching is done by QueryableExtensions
        /// instead.
        /// </summary>
        public string Member { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }
    }

    /// <summary>Conditions joined by and/or, e.g. (A~eq~1~or~A~eq~2).</summary>
    public class CompositeFilterDescriptor : IFilterDescriptor
    {
        public CompositeFilterDescriptor()
        {
            FilterDescriptors = new List<IFilterDescriptor>();
        }

        public FilterCompositionLogicalOperator LogicalOperator { get; set; }
        public IList<IFilterDescriptor> FilterDescriptors { get; private set; }
    }

    /// <summary>
    /// Reads the grid's filter value: conditions "Member~operator~value" joined by "~and~"/"~or~", grouped with
    /// parentheses. Values are 'text' (a quote doubled inside), datetime'yyyy-MM-ddTHH-mm-ss', numbers,
    /// true/false and null.
    /// </summary>
    internal class FilterParser
    {
        private readonly List<string> tokens = new List<string>();
        private int position;

        private static readonly Dictionary<string, FilterOperator> Operators = new Dictionary<string, FilterOperator>(StringComparer.OrdinalIgnoreCase)
        {
            { "eq", FilterOperator.IsEqualTo },
            { "neq", FilterOperator.IsNotEqualTo },
            { "lt", FilterOperator.IsLessThan },
            { "lte", FilterOperator.IsLessThanOrEqualTo },
            { "gt", FilterOperator.IsGreaterThan },
            { "gte", FilterOperator.IsGreaterThanOrEqualTo },
            { "startswith", FilterOperator.StartsWith },
            { "endswith", FilterOperator.EndsWith },
            { "contains", FilterOperator.Contains },
            { "substringof", FilterOperator.Contains },
            { "doesnotcontain", FilterOperator.DoesNotContain },
            { "notsubstringof", FilterOperator.DoesNotContain },
            { "isnull", FilterOperator.IsNull },
            { "isnotnull", FilterOperator.IsNotNull },
            { "isempty", FilterOperator.IsEmpty },
            { "isnotempty", FilterOperator.IsNotEmpty },
            { "isnullorempty", FilterOperator.IsNullOrEmpty },
            { "isnotnullorempty", FilterOperator.IsNotNullOrEmpty }
        };

        internal static List<IFilterDescriptor> ParseList(string value)
        {
            List<IFilterDescriptor> list = new List<IFilterDescriptor>();
            if (string.IsNullOrWhiteSpace(value))
            {
                return list;
            }
            FilterParser parser = new FilterParser(value);
            IFilterDescriptor filter = parser.ParseOr();
            if (parser.position < parser.tokens.Count)
            {
                throw new FormatException("Unexpected '" + parser.tokens[parser.position] + "' in filter: " + value);
            }
            list.Add(filter);
            return list;
        }

        private FilterParser(string text)
        {
            // Tokens: "(", ")", quoted values (kept with their prefix and quotes) and the words between "~".
            StringBuilder current = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (c == '\'')
                {
                    current.Append(c);
                    i++;
                    while (i < text.Length)
                    {
                        if (text[i] == '\'')
                        {
                            if (i + 1 < text.Length && text[i + 1] == '\'')
                            {
                                current.Append("''");
                                i += 2;
                                continue;
                            }
                            break;
                        }
                        current.Append(text[i]);
                        i++;
                    }
                    current.Append('\'');
                    i++;
                }
                else if (c == '~' || c == '(' || c == ')')
                {
                    if (current.Length > 0)
                    {
                        tokens.Add(current.ToString());
                        current.Clear();
                    }
                    if (c != '~')
                    {
                        tokens.Add(c.ToString());
                    }
                    i++;
                }
                else
                {
                    current.Append(c);
                    i++;
                }
            }
            if (current.Length > 0)
            {
                tokens.Add(current.ToString());
            }
        }

        private string Peek()
        {
            return position < tokens.Count ? tokens[position] : null;
        }

        private string Next()
        {
            if (position >= tokens.Count)
            {
                throw new FormatException("The filter ends too early.");
            }
            return tokens[position++];
        }

        private IFilterDescriptor ParseOr()
        {
            return ParseJoined(FilterCompositionLogicalOperator.Or, "or", ParseAnd);
        }

        private IFilterDescriptor ParseAnd()
        {
            return ParseJoined(FilterCompositionLogicalOperator.And, "and", ParsePrimary);
        }

        private IFilterDescriptor ParseJoined(FilterCompositionLogicalOperator logicalOperator, string word, Func<IFilterDescriptor> parsePart)
        {
            IFilterDescriptor first = parsePart();
            if (!string.Equals(Peek(), word, StringComparison.OrdinalIgnoreCase))
            {
                return first;
            }
            CompositeFilterDescriptor composite = new CompositeFilterDescriptor { LogicalOperator = logicalOperator };
            composite.FilterDescriptors.Add(first);
            while (string.Equals(Peek(), word, StringComparison.OrdinalIgnoreCase))
            {
                position++;
                composite.FilterDescriptors.Add(parsePart());
            }
            return composite;
        }

        private IFilterDescriptor ParsePrimary()
        {
            string token = Next();
            if (token == "(")
            {
                IFilterDescriptor inner = ParseOr();
                if (Next() != ")")
                {
                    throw new FormatException("A ')' is missing in the filter.");
                }
                return inner;
            }
            FilterDescriptor filter = new FilterDescriptor { Member = token };
            string op = Next();
            FilterOperator filterOperator;
            if (!Operators.TryGetValue(op, out filterOperator))
            {
                throw new FormatException("Unknown filter operator '" + op + "'.");
            }
            filter.Operator = filterOperator;
            string next = Peek();
            if (next != null && next != ")" && !IsJoinWord(next))
            {
                filter.Value = ParseValue(Next());
            }
            return filter;
        }

        private static bool IsJoinWord(string token)
        {
            return string.Equals(token, "and", StringComparison.OrdinalIgnoreCase) || string.Equals(token, "or", StringComparison.OrdinalIgnoreCase);
        }

        private static object ParseValue(string token)
        {
            int quote = token.IndexOf('\'');
            if (quote >= 0 && token.EndsWith("'") && token.Length - quote >= 2)
            {
                string prefix = token.Substring(0, quote).ToLowerInvariant();
                string text = token.Substring(quote + 1, token.Length - quote - 2).Replace("''", "'");
                if (prefix == "datetime" || prefix == "datetimeoffset")
                {
                    DateTime date;
                    if (DateTime.TryParseExact(text, new[] { "yyyy-MM-ddTHH-mm-ss", "yyyy-MM-ddTHH-mm-ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd" },
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        return date;
                    }
                    return DateTime.Parse(text, CultureInfo.InvariantCulture);
                }
                return text;
            }
            if (token == "null" || token == "undefined")
            {
                return null;
            }
            if (token == "true" || token == "false")
            {
                return token == "true";
            }
            decimal number;
            if (decimal.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            return token;
        }
    }
}
