// Plain stand-in for Kendo UI for ASP.NET MVC (Kendo.Mvc), written from its callers: ToDataSourceResult filters,
// sorts and pages a list (members read by name) or a DataTable (by column) as the grid's request asks.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        /// <summary>Filters, sorts and pages the items (a list or a query) and counts those that pass the filters.</summary>
        public static DataSourceResult ToDataSourceResult(this IEnumerable enumerable, DataSourceRequest request)
        {
            Type elementType = ElementType(enumerable.GetType());
            MemberReader reader = new ObjectMemberReader(elementType);
            int total;
            List<object> page = Apply(enumerable.Cast<object>(), request, reader, out total);

            IList data = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (object item in page)
            {
                data.Add(item);
            }
            return new DataSourceResult { Data = data, Total = total };
        }

        /// <summary>
        /// Filters, sorts and pages the table's rows by column name; each row of the page is given as a
        /// column-name/value dictionary (DBNull as null) so that it serialises as a plain object.
        /// </summary>
        public static DataSourceResult ToDataSourceResult(this DataTable dataTable, DataSourceRequest request)
        {
            MemberReader reader = new DataRowReader(dataTable);
            int total;
            List<object> page = Apply(dataTable.Select().Cast<object>(), request, reader, out total);

            List<Dictionary<string, object>> data = new List<Dictionary<string, object>>();
            foreach (DataRow row in page)
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (DataColumn column in dataTable.Columns)
                {
                    object value = row[column];
                    values[column.ColumnName] = value == DBNull.Value ? null : value;
                }
                data.Add(values);
            }
            return new DataSourceResult { Data = data, Total = total };
        }

        /// <summary>
        /// Every step here runs in memory on items that are already enumerated: Where filters them
        /// as objects, ToList counts them, and then they are sorted and paged. Kendo's own
        /// ToDataSourceResult, given an IQueryable, builds expression trees so that the query
        /// provider, such as Entity Framework, does the filtering, counting, sorting and paging.
        /// Kendo's version also groups and aggregates when the request asks for it, and this stub
        /// never does.
        /// </summary>
        private static List<object> Apply(IEnumerable<object> items, DataSourceRequest request, MemberReader reader, out int total)
        {
            if (request == null)
            {
                request = new DataSourceRequest();
            }

            IEnumerable<object> query = items;
            if (request.Filters != null)
            {
                foreach (IFilterDescriptor filter in request.Filters)
                {
                    IFilterDescriptor current = filter;
                    query = query.Where(item => Matches(current, item, reader));
                }
            }
            List<object> filtered = query.ToList();
            total = filtered.Count;

            IEnumerable<object> sorted = filtered;
            if (request.Sorts != null && request.Sorts.Count > 0)
            {
                IOrderedEnumerable<object> ordered = null;
                foreach (SortDescriptor sort in request.Sorts)
                {
                    string member = sort.Member;
                    Func<object, object> key = item => reader.Read(item, member);
                    bool descending = sort.SortDirection == ListSortDirection.Descending;
                    if (ordered == null)
                    {
                        ordered = descending ? filtered.OrderByDescending(key, ValueComparer.Instance) : filtered.OrderBy(key, ValueComparer.Instance);
                    }
                    else
                    {
                        ordered = descending ? ordered.ThenByDescending(key, ValueComparer.Instance) : ordered.ThenBy(key, ValueComparer.Instance);
                    }
                }
                sorted = ordered;
            }

            if (request.PageSize > 0)
            {
                int pageNumber = request.Page < 1 ? 1 : request.Page;
                sorted = sorted.Skip((pageNumber - 1) * request.PageSize).Take(request.PageSize);
            }
            return sorted.ToList();
        }

        private static bool Matches(IFilterDescriptor filter, object item, MemberReader reader)
        {
            CompositeFilterDescriptor composite = filter as CompositeFilterDescriptor;
            if (composite != null)
            {
                if (composite.LogicalOperator == FilterCompositionLogicalOperator.Or)
                {
                    return composite.FilterDescriptors.Any(f => Matches(f, item, reader));
                }
                return composite.FilterDescriptors.All(f => Matches(f, item, reader));
            }

            FilterDescriptor condition = (FilterDescriptor)filter;
            object value = reader.Read(item, condition.Member);
            Type memberType = reader.MemberType(item, condition.Member) ?? (value == null ? typeof(object) : value.GetType());
            string text = value == null ? null : ToText(value);

            switch (condition.Operator)
            {
                case FilterOperator.IsNull:
                    return value == null;
                case FilterOperator.IsNotNull:
                    return value != null;
                case FilterOperator.IsEmpty:
                    return text != null && text.Length == 0;
                case FilterOperator.IsNotEmpty:
                    return !(text != null && text.Length == 0);
                case FilterOperator.IsNullOrEmpty:
                    return string.IsNullOrEmpty(text);
                case FilterOperator.IsNotNullOrEmpty:
                    return !string.IsNullOrEmpty(text);
                case FilterOperator.StartsWith:
                case FilterOperator.EndsWith:
                case FilterOperator.Contains:
                case FilterOperator.DoesNotContain:
                    return MatchesText(condition.Operator, text ?? "", condition.Value == null ? "" : ToText(condition.Value));
            }

            object target;
            if (!TryConvert(condition.Value, memberType, out target))
            {
                // A value that cannot be read as the member's type equals nothing.
                return condition.Operator == FilterOperator.IsNotEqualTo;
            }
            if (value == null || target == null)
            {
                bool bothNull = value == null && target == null;
                switch (condition.Operator)
                {
                    case FilterOperator.IsEqualTo:
                        return bothNull;
                    case FilterOperator.IsNotEqualTo:
                        return !bothNull;
                    default:
                        return false;
                }
            }

            int compared = ValueComparer.Instance.Compare(value, target);
            switch (condition.Operator)
            {
                case FilterOperator.IsEqualTo:
                    return compared == 0;
                case FilterOperator.IsNotEqualTo:
                    return compared != 0;
                case FilterOperator.IsLessThan:
                    return compared < 0;
                case FilterOperator.IsLessThanOrEqualTo:
                    return compared <= 0;
                case FilterOperator.IsGreaterThan:
                    return compared > 0;
                case FilterOperator.IsGreaterThanOrEqualTo:
                    return compared >= 0;
                default:
                    return false;
            }
        }

        private static bool MatchesText(FilterOperator filterOperator, string text, string search)
        {
            switch (filterOperator)
            {
                case FilterOperator.StartsWith:
                    return text.StartsWith(search, StringComparison.CurrentCultureIgnoreCase);
                case FilterOperator.EndsWith:
                    return text.EndsWith(search, StringComparison.CurrentCultureIgnoreCase);
                case FilterOperator.Contains:
                    return text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0;
                default:
                    return text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) < 0;
            }
        }

        private static string ToText(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Reads the filter's value as the member's type (null stays null).</summary>
        private static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null)
            {
                return true;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object) || type.IsInstanceOfType(value))
            {
                return true;
            }
            try
            {
                string text = value as string;
                if (type == typeof(string))
                {
                    result = ToText(value);
                }
                else if (type.IsEnum)
                {
                    result = text != null ? Enum.Parse(type, text, true) : Enum.ToObject(type, Convert.ChangeType(value, Enum.GetUnderlyingType(type), CultureInfo.InvariantCulture));
                }
                else if (type == typeof(Guid))
                {
                    result = new Guid(ToText(value));
                }
                else if (type == typeof(TimeSpan))
                {
                    result = TimeSpan.Parse(ToText(value), CultureInfo.InvariantCulture);
                }
                else if (type == typeof(DateTime) && text != null)
                {
                    result = DateTime.Parse(text, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (InvalidCastException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static Type ElementType(Type sequenceType)
        {
            if (sequenceType.IsArray)
            {
                return sequenceType.GetElementType();
            }
            foreach (Type face in new[] { sequenceType }.Concat(sequenceType.GetInterfaces()))
            {
                if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                {
                    return face.GetGenericArguments()[0];
                }
            }
            return typeof(object);
        }

        /// <summary>Orders values as the grid expects: nulls first, text without regard to case.</summary>
        private class ValueComparer : IComparer<object>
        {
            internal static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }
                string xText = x as string;
                string yText = y as string;
                if (xText != null && yText != null)
                {
                    return StringComparer.CurrentCultureIgnoreCase.Compare(xText, yText);
                }
                if (x.GetType() != y.GetType() && IsNumber(x) && IsNumber(y))
                {
                    return Convert.ToDecimal(x, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(y, CultureInfo.InvariantCulture));
                }
                try
                {
                    return Comparer.Default.Compare(x, y);
                }
                catch (ArgumentException)
                {
                    return StringComparer.CurrentCultureIgnoreCase.Compare(ToText(x), ToText(y));
                }
            }

            private static bool IsNumber(object value)
            {
                switch (Type.GetTypeCode(value.GetType()))
                {
                    case TypeCode.Byte:
                    case TypeCode.SByte:
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                    case TypeCode.Single:
                    case TypeCode.Double:
                    case TypeCode.Decimal:
                        return true;
                    default:
                        return false;
                }
            }
        }

        private abstract class MemberReader
        {
            /// <summary>The member's value (null for a missing or DBNull value).</summary>
            internal abstract object Read(object item, string member);

            /// <summary>The member's declared type, or null where only the value tells it.</summary>
            internal abstract Type MemberType(object item, string member);
        }

        /// <summary>Reads a public property or field by name; "A.B" reads B of A.</summary>
        private class ObjectMemberReader : MemberReader
        {
            private static readonly ConcurrentDictionary<Tuple<Type, string>, MemberInfo> Members = new ConcurrentDictionary<Tuple<Type, string>, MemberInfo>();
            private readonly Type elementType;

            internal ObjectMemberReader(Type elementType)
            {
                this.elementType = elementType;
            }

            internal override object Read(object item, string member)
            {
                object current = item;
                foreach (string name in member.Split('.'))
                {
                    if (current == null)
                    {
                        return null;
                    }
                    MemberInfo info = Find(current.GetType(), name);
                    PropertyInfo property = info as PropertyInfo;
                    current = property != null ? property.GetValue(current, null) : ((FieldInfo)info).GetValue(current);
                }
                return current == DBNull.Value ? null : current;
            }

            internal override Type MemberType(object item, string member)
            {
                Type type = elementType == typeof(object) && item != null ? item.GetType() : elementType;
                foreach (string name in member.Split('.'))
                {
                    MemberInfo info = Find(type, name);
                    PropertyInfo property = info as PropertyInfo;
                    type = property != null ? property.PropertyType : ((FieldInfo)info).FieldType;
                }
                return type == typeof(object) ? null : type;
            }

            private static MemberInfo Find(Type type, string name)
            {
                return Members.GetOrAdd(Tuple.Create(type, name), key =>
                {
                    const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                    MemberInfo info = (MemberInfo)key.Item1.GetProperty(key.Item2, flags) ?? key.Item1.GetField(key.Item2, flags);
                    if (info == null)
                    {
                        info = (MemberInfo)key.Item1.GetProperty(key.Item2, flags | BindingFlags.IgnoreCase) ?? key.Item1.GetField(key.Item2, flags | BindingFlags.IgnoreCase);
                    }
                    if (info == null)
                    {
                        throw new ArgumentException("No property or field '" + key.Item2 + "' on " + key.Item1.FullName + ".");
                    }
                    return info;
                });
            }
        }

        /// <summary>Reads a DataRow's column by name.</summary>
        private class DataRowReader : MemberReader
        {
            private readonly DataTable table;

            internal DataRowReader(DataTable table)
            {
                this.table = table;
            }

            internal override object Read(object item, string member)
            {
                object value = ((DataRow)item)[Column(member)];
                return value == DBNull.Value ? null : value;
            }

            internal override Type MemberType(object item, string member)
            {
                Type type = Column(member).DataType;
                return type == typeof(object) ? null : type;
            }

            private DataColumn Column(string member)
            {
                DataColumn column = table.Columns[member];
                if (column == null)
                {
                    throw new ArgumentException("No column '" + member + "' in table " + table.TableName + ".");
                }
                return column;
            }
        }
    }
}
